using System;
using System.Globalization;
using System.Windows.Data;

namespace LorveVio.SharedComponent.Quiz.Converters
{
    /// <summary>
    /// Shows an answer's credit as the "Correct" check: any positive credit is correct; checking
    /// gives full credit (1.0), unchecking none (0.0).
    /// </summary>
    [ValueConversion(typeof(double?), typeof(bool))]
    public class CreditToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double? credit = value as double?;
            return credit.HasValue && credit.Value > 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool && (bool)value) ? 1.0 : 0.0;
        }
    }
}
