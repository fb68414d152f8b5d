/*
 * Labels come from a switch over the status. targetType, parameter and culture are ignored, so the
 * text is the same fixed English in every culture.
 */
using System;
using System.Windows.Data;
using BelreRel.Model;

namespace BelreRel.ViewModel.Converter
{
    /// <summary>
    /// One-way converter from MelroNoStatus to the status label shown in the UI. Converting back is
    /// not supported.
    /// </summary>
    public sealed class MelroNoStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing cast: a value that is not an MelroNoStatus throws here instead of reaching
            // the "Invalid" branch.
            MelroNoStatus status = (MelroNoStatus)value;

            // Eleven statuses have labels, and several internal names differ from their text:
            // LICENSEACTIVATIONSUCCESS shows as "Registered" and COMPLETE as "Installed".
            switch (status)
            {
                case MelroNoStatus.COMPLETE:
                    return "Installed";
                case MelroNoStatus.DOWNLOADFAILED:
                    return "Download Failed";
                case MelroNoStatus.DOWNLOADUPDATEFAILED:
                    return "Update Failed";
                case MelroNoStatus.DOWNLOADING:
                    return "Downloading";
                case MelroNoStatus.INITIALIZING:
                    return "Initializing";
                case MelroNoStatus.LICENSEACTIVATIONFAILED:
                    return "Registration Failed";
                case MelroNoStatus.LICENSEACTIVATIONSUCCESS:
                    return "Registered";
                case MelroNoStatus.REGISTERING:
                    return "Registering";
                case MelroNoStatus.TRIALLICENSEACTIVATIONFAILED:
                    return "Trial Registration Failed";
                case MelroNoStatus.TRIALLICENSEACTIVATIONSUCCESS:
                    return "Trial Registered";
                case MelroNoStatus.NEWVERSIONAVAILABLE:
                    return "New Version Available";
                // Reached for any value with no case above, such as an integer cast to
                // MelroNoStatus that names no listed member.
                default:
                    return "Invalid";
            }
        }

        /// <summary>
        /// A TwoWay or OneWayToSource binding that pushes a label back to its source lands here and
        /// throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
