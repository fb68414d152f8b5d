/*
 * Binding converter that picks a search icon from the State of a SearchStateViewModel. SEARCHING
 * maps to Searching.gif. Every other state, a null value, or a value of another type maps to
 * Search.png. Each call builds a new ImageSource from a pack URI, and no image is cached between
 * calls.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace AlnoRa.ViewModel.Converters
{
    public sealed class SearchStatusToIconConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource imageSource;
            // The `as` cast gives null for any other type, which is handled below instead of
            // throwing.
            SearchStateViewModel searchState = value as SearchStateViewModel;
            if (searchState != null)
            {
                // ERROR, IDLE, FINISH and default all load the same Search.png, so only SEARCHING
                // changes the icon.
                switch (searchState.State)
                {
                    case OnlineSearchState.ERROR:
                        imageSource =
                                new ImageSourceConverter().ConvertFrom(String.Format("pack://application:,,,/{0}",
                                  "../Resources/icons/Search.png")) as ImageSource;
                        break;
                    case OnlineSearchState.IDLE:
                        imageSource =
                                new ImageSourceConverter().ConvertFrom(String.Format("pack://application:,,,/{0}",
                                  "../Resources/icons/Search.png")) as ImageSource;
                        break;
                    // The only branch that loads a different resource.
                    case OnlineSearchState.SEARCHING:
                        imageSource =
                              new ImageSourceConverter().ConvertFrom(String.Format("pack://application:,,,/{0}",
                                "../Resources/icons/Searching.gif")) as ImageSource;
                        break;
                    case OnlineSearchState.FINISH:
                        imageSource =
                                new ImageSourceConverter().ConvertFrom(String.Format("pack://application:,,,/{0}",
                                  "../Resources/icons/Search.png")) as ImageSource;
                        break;
                    // Covers any state value not listed above.
                    default:
                        imageSource =
                               new ImageSourceConverter().ConvertFrom(String.Format("pack://application:,,,/{0}",
                                 "../Resources/icons/Search.png")) as ImageSource;
                        break;
                }
            }
            else
            {
                // Null or a non-SearchStateViewModel value falls back to the idle icon.
                imageSource =
                                new ImageSourceConverter().ConvertFrom(String.Format("pack://application:,,,/{0}",
                                  "../Resources/icons/Search.png")) as ImageSource;
            }

            // If ConvertFrom returns something that is not an ImageSource, `as` gives null and the
            // binding gets no image.
            return imageSource;
        }

        /// <summary>
        /// One-way only; any attempt to write back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
