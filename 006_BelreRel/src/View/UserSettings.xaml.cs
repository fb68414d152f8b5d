/*
 * Lets the user edit the start-up update check setting: the checkbox is loaded from settings and
 * written back only on OK.
 */
using System.Windows;
using System.Windows.Controls;
using CylaDor.ExperienceServices;

namespace BelreRel.View
{
    /// <summary>
    /// Interaction logic for UserSettings.xaml
    /// </summary>
    public partial class UserSettings : Window
    {
        public UserSettings()
        {
            InitializeComponent();            
            checkBoxShowProductUpdateNotificationStartUp.IsChecked = Properties.Settings.Default.CheckForUpdateStartUp;                       
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate checkbox (null IsChecked) counts as true. Save persists the value,
            // and closing the window without OK keeps the old setting.
            Properties.Settings.Default.CheckForUpdateStartUp = checkBoxShowProductUpdateNotificationStartUp.IsChecked.HasValue ? checkBoxShowProductUpdateNotificationStartUp.IsChecked.Value : true;
            Properties.Settings.Default.Save();
            this.Close();
        }
    }
}
