using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Alvavel.Libs.Utilities;
using System.IO;

namespace LorveVio.SharedComponent.ViewModel.Converters
{
    /// <summary>
    /// This converter turns a path or URI into an image: an existing local file is read from disk,
    /// any other URI is loaded directly, and a missing file or an invalid value yields the placeholder image from the Resources directory
    /// </summary>
    public sealed class ImageConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            try
            {
                string path = (string)value;
                // A null, relative or malformed path throws here and falls into the catch, which
                // returns the placeholder image.
                Uri source = new Uri(path);
                if (source.IsFile)
                {
                    if (File.Exists(path))
                        return GuiUtilities.StreamToBitmap(path);
                    else
                        return new BitmapImage(new Uri("pack://application:,,,/Resources/icons/NoImageAvailable.png"));
                }
                // Non-file URIs such as http or pack are passed to BitmapImage without any
                // existence check.
                return new BitmapImage(source);
            }
            catch
            {
                return new BitmapImage(new Uri("pack://application:,,,/Resources/icons/NoImageAvailable.png"));
            }
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
