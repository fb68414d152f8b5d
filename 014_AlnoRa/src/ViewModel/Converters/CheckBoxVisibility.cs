/*
 * WPF binding converter that shows a checkbox only when the bound JSON token is a boolean. It
 * writes the visibility back as a boolean JValue.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Windows.Data;

namespace AlnoRa.ViewModel.Converters
{
    public sealed class CheckBoxVisibility : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // If the value is not a JToken, `as` gives null and reading Type throws; the catch
                // turns that into Collapsed.
                if ((value as JToken).Type == JTokenType.Boolean)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
            catch{
                return System.Windows.Visibility.Collapsed;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Visible converts to true; Collapsed or Hidden converts to false.
            return new Newtonsoft.Json.Linq.JValue((System.Windows.Visibility)value == System.Windows.Visibility.Visible);
        }
        #endregion
    }
}
