/*
 * Binding converter that turns a SceneObject into a BitmapImage from its thumbnail URL. Relative
 * names resolve under the configured thumbnails folder, and any failure falls back to a bundled
 * placeholder image.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using AlnoRa.Model;
using LorveVio.Control.ContentRepository;
using System.IO;

namespace AlnoRa.ViewModel.Converters
{
    public sealed class SceneObjectToThumbnailConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                SceneObject sobj =  (SceneObject)value;

                string imagePath = sobj.ThumbnailURL;
                if( !(imagePath.StartsWith("http") || imagePath.StartsWith("pack://") || imagePath.StartsWith(Configurations.ThumbnailsPath)))
                {
                    imagePath = Path.Combine(Configurations.ThumbnailsPath, imagePath);
                }

                 Uri uri = new Uri(imagePath);
                
                return new BitmapImage(uri);
            }
            catch
            {
                // Reached for a value that is not a SceneObject, a null URL, or a string that is
                // not a valid absolute URI.
                return new BitmapImage(new Uri(String.Format("pack://application:,,,/{0}",
                                  "../Resources/icons/NoImageAvailable.png")));
            }
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; any attempt to write back throws.
            throw new NotSupportedException();
        }
        #endregion
    }
}
