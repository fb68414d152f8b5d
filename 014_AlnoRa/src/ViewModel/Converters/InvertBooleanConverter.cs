/*
 * Two-way binding converter that negates a boolean in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AlnoRa.ViewModel.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InvertBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, 
            CultureInfo culture)
        {
            // The unboxing cast throws on null or on any non-bool value; there is no fallback.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return !(bool)value;
        }

        #endregion
    }
}
