using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace LorveVio.SharedComponent.Quiz.Models
{
    /// <summary>
    /// Display texts of enumeration values, taken from their [Description] or else their name.
    /// </summary>
    public static class Enumerations
    {
        public static string GetEnumDescription(Enum value)
        {
            if (value == null)
                return string.Empty;

            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field != null)
            {
                DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributes.Length > 0)
                    return attributes[0].Description;
            }
            return value.ToString();
        }

        /// <summary>
        /// Every value of the enumeration paired with its display text.
        /// </summary>
        public static IList ToList(Type type)
        {
            ArrayList list = new ArrayList();
            foreach (Enum value in Enum.GetValues(type))
                list.Add(new KeyValuePair<Enum, string>(value, GetEnumDescription(value)));
            return list;
        }
    }
}
