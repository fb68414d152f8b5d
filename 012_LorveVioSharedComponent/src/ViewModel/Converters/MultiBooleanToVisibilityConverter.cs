/*
 * Multi-value converter that ANDs its bound values, each cast to bool, into Visible or Collapsed;
 * inside a process named devenv it returns true instead.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Diagnostics;

namespace LorveVio.SharedComponent.ViewModel.Converters
{
    public class MultiBooleanToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (IsDesignMode)
            {
                return true;
            }
            // Index 0 is read without a length check, so an empty array or any non-bool entry
            // throws.
            bool ret = (bool)value[0];
            for (int i = 1; i < value.Length; i++)
            {
                ret = ret && (bool)value[i]; 
            }
            return ret ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static bool IsDesignMode = (Process.GetCurrentProcess().ProcessName == "devenv") ? true : false;
    }
}
