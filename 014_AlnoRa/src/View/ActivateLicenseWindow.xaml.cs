/*
 * Sends the typed license key and the current user's ID to the portal activation call. Success
 * sets autoLog and closes the window; any exception is shown as a warning and leaves it open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CylaDor.ExperienceServices;
using AlnoRa.Controller;

namespace AlnoRa.View
{
    /// <summary>
    /// Interaction logic for ActivateLicenseWindow.xaml
    /// </summary>
    public partial class ActivateLicenseWindow : Window
    {
        /// <summary>
        /// Stays false until activation returns without throwing, and can be read after the window
        /// closes.
        /// </summary>
        public bool autoLog = false;
        public ActivateLicenseWindow() {
            InitializeComponent();
        }

        private void button_activatekey_Click(object sender, RoutedEventArgs e) {
            string product_key = licenseTextBox.Text;

            try {
                EEPortalServices.ActivateProductKey(product_key, CreatorUserProfile.Instance.UserID);
                autoLog = true;
                MessageBox.Show("Activation successful!", "License Activated");
                this.Close();
            } catch (Exception ex) {
                // The window stays open here so the user can correct the key and retry.
                MessageBox.Show(ex.Message, "License Activation Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            } 
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }
    }
}
