/*
 * Binding converter between a JSON token and a double, in both directions.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;

namespace AlnoRa.ViewModel.Converters
{
    public sealed class JTokenToDouble : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses Newtonsoft's explicit JToken-to-double conversion, so a token that cannot
            // convert makes the cast throw.
            return (double)(value as JToken);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Newtonsoft.Json.Linq.JValue((double)value);
        }
        #endregion
    }
}
