/*
 * Turns a DownloadingStatus in a WPF binding into an icon: Convert picks a path under
 * Resources/icons by status, builds a pack application URI and loads it with ImageSourceConverter.
 * ConvertBack refuses to convert, so only one-way bindings work.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using AlnoRa.Model;
using System.Windows.Media;

namespace AlnoRa.ViewModel.Converters
{
    public sealed class DownloadStatusToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed DownloadingStatus; a null or a value of another type makes
            // this unboxing throw.
            DownloadingStatus status  = (DownloadingStatus)value;
            switch (status)
            {
                case DownloadingStatus.Finished:
                    // Each call builds a new converter and image source from the pack URI;
                    // Finished alone gets Finished.png.
                    return new ImageSourceConverter().ConvertFrom(string.Format("pack://application:,,,/{0}", "../Resources/icons/Finished.png")) as ImageSource;
                case DownloadingStatus.Queuing:
                    // Queuing, Downloading and None all map to Start.png, while Pause and Failed
                    // share Pause.png.
                    return new ImageSourceConverter().ConvertFrom(string.Format("pack://application:,,,/{0}", "../Resources/icons/Start.png")) as ImageSource;
                case DownloadingStatus.Pause:
                    return new ImageSourceConverter().ConvertFrom(string.Format("pack://application:,,,/{0}", "../Resources/icons/Pause.png")) as ImageSource;
                case DownloadingStatus.Downloading:
                    return new ImageSourceConverter().ConvertFrom(string.Format("pack://application:,,,/{0}", "../Resources/icons/Start.png")) as ImageSource;
                case DownloadingStatus.Failed:
                    return new ImageSourceConverter().ConvertFrom(string.Format("pack://application:,,,/{0}", "../Resources/icons/Pause.png")) as ImageSource;
                case DownloadingStatus.None:
                    return new ImageSourceConverter().ConvertFrom(string.Format("pack://application:,,,/{0}", "../Resources/icons/Start.png")) as ImageSource;
                default:
                    break;
            }
            // Statuses outside the listed cases reach this line and also get Start.png.
            return new ImageSourceConverter().ConvertFrom(string.Format("pack://application:,,,/{0}", "../Resources/icons/Start.png")) as ImageSource; ;


        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        
    }
}
