/*
 * Two-way binding converter between enum values and their description strings, with the lookup
 * itself done by Enumerations. Convert passes the value as Enum, which is null when it is not one,
 * to GetEnumDescription. ConvertBack searches the target enum's description list for a match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using LorveVio.SharedComponent.Quiz.Models;

namespace LorveVio.SharedComponent.Quiz.Converters
{
    [ValueConversion(typeof(Enum), typeof(String))]
    public class EnumToDescriptionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Enumerations.GetEnumDescription(value as Enum);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A Nullable<T> target is unwrapped to T, so nullable enum properties resolve against
            // the enum's own values.
            Type EnumType = (targetType.IsGenericType && (targetType.GetGenericTypeDefinition() == typeof(Nullable<>)) ? Nullable.GetUnderlyingType(targetType) : targetType);
            IList EnumValues = Enumerations.ToList(EnumType);

            // Each entry is read as an enum and description pair, and the first whose text equals
            // value.ToString() gives its key; null or unmatched input falls through to return
            // null.
            foreach (KeyValuePair<Enum, string> enumValue in EnumValues)
            {
                if (value != null && enumValue.Value == value.ToString())
                    return enumValue.Key;
            }

            return null;
        }

        #endregion
    }
}
