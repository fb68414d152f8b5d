/*
 * Formats a duration by its largest nonzero unit among days, hours and minutes, falling back to
 * seconds.
 */
using System;
using System.Windows.Data;

namespace BelreRel.ViewModel.Converter
{
    public sealed class TimeSpanToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            TimeSpan span = (TimeSpan)value;

            // Days use TotalDays with one decimal, so 36 h gives "1.5 days". The other units
            // truncate: 2 h 50 min gives "2 hours" and 90 s gives "1 minutes". A negative span
            // passes no test and shows as seconds, so -2 h gives "-7200 seconds".
            if (span.Days > 0)
            {
                return span.TotalDays.ToString("0.0") + " days";
            }
            if (span.Hours > 0)
            {
                return ((int)span.TotalHours).ToString() + " hours";
            }
            if (span.Minutes > 0)
            {
                return ((int)span.TotalMinutes).ToString() + " minutes";
            }
            return ((int)span.TotalSeconds).ToString() + " seconds";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
