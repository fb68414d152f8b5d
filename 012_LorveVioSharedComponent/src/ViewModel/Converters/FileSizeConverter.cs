/*
 * WPF converter that turns a byte count, boxed as a long, into text in the largest 1024-based unit
 * that fits, from Bytes up to GB, with one decimal; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace LorveVio.SharedComponent.ViewModel.Converters
{
    public sealed class FileSizeConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            try
            {
                long size = (long)value;
                if (size < 1024)
                {
                    return value + " Bytes";
                }
                else if (size >= 1024 && size < 1048576)
                {
                    // For 1536 the result is 1536 / 1024 = 1.5, shown as "1.5 KB".
                    double nsize = (((double)size) / 1024);
                    return nsize.ToString("0.0") + " KB";
                }
                else if (size >= 1048576 && size < 1073741824)
                {
                    double nsize = (((double)size) / (1024 * 1024));
                    return nsize.ToString("0.0") + " MB";
                }
                else
                {
                    double nsize = (((double)size) / (1024 * 1024 * 1024));
                    return nsize.ToString("0.0") + " GB";
                }
            }
            catch
            {
                // A value that is not a boxed long, such as an int or null, makes the cast throw,
                // and an empty BitmapImage is returned instead of text.
                return new BitmapImage();
            }
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
