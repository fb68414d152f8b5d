/*
 * One-way converter that turns an array of enum values into an ArrayList of their descriptions in
 * the same order. Any other value, including null, is returned unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Collections;

using LorveVio.SharedComponent.Quiz.Models;

namespace LorveVio.SharedComponent.Quiz.Converters
{
    public class EnumToListConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var EnumValues = value as Array;
            if (EnumValues != null)
            {
                System.Collections.ArrayList transformedList = new System.Collections.ArrayList();
                // Each element is cast to Enum, so the array must hold enum values only.
                foreach (Enum enumValue in EnumValues)
                    transformedList.Add(Enumerations.GetEnumDescription(enumValue));
                return transformedList;
            }
            else
                return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Always throws, so bindings using this converter must be one-way.
            throw new NotSupportedException("This is a one-way value converter. ConvertBack method is not supported.");
        }
        #endregion
    }



}
