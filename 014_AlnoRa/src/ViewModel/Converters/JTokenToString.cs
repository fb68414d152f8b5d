/*
 * Binding converter that shows a JSON token as plain text and parses edited text back into a
 * token.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;

namespace AlnoRa.ViewModel.Converters
{
    public sealed class JTokenToString : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                char[] trimmingChars = { '\r', '\n', '"', '\'' };
                // Null gives an empty string. The trim strips only the leading and trailing quotes
                // and line breaks, so '"abc"\r\n' becomes abc while inner quotes stay.
                return value ==null ? "": (value as JToken).ToString().Trim(trimmingChars);
            }
            catch
            {
                return "";
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            JToken token = null;
            try
            {
                // The text is parsed as JSON. Any parse or cast failure is swallowed and leaves
                // token null, which is what the binding receives.
                token =
                    (JToken)Newtonsoft.Json.JsonConvert.DeserializeObject(value.ToString());
            }
            catch
            {
            }
            return token;
        }
        #endregion
    }
}
