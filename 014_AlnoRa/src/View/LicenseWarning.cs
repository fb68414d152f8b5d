/*
 * License-expiry warning window. The caller sets _numDaysWarning before loading, and Window_Loaded
 * builds a message that contains two links. One link opens the store URL from settings. The other
 * reveals a product-key field and an Activate button and hides OK. A successful activation sets a
 * flag that the caller reads through IsNewActivation after the window closes.
 */
using AlnoRa.Controller;
using CylaDor.ExperienceServices;
using System;
using System.Windows;
using System.Windows.Documents;

namespace AlnoRa.View
{
    public partial class LicenseWarning : Window
    {
        /// <summary>
        /// Read only once, in Window_Loaded; a value set after loading does not change the text.
        /// </summary>
        public int _numDaysWarning = 0;
        private bool _activated = false;
        /// <summary>
        /// True only after ActivateProductKey returns without throwing. Closing through OK leaves
        /// it false.
        /// </summary>
        public bool IsNewActivation
        {
            get { return _activated; }
        }

        public LicenseWarning()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //fill in days left until the license expires
            TextBlockMessage.Inlines.Clear();
            // With _numDaysWarning = 3, the text reads "You have 3 days left of your AlnoRa
            // license."
            TextBlockMessage.Inlines.Add("You have " + this._numDaysWarning + " days left of your AlnoRa license.");

            //fill in store url
            Hyperlink gotostore = new Hyperlink();
            gotostore.Click += new RoutedEventHandler(hyperLinkstore_Click);
            gotostore.Inlines.Add("Renew now ");
            TextBlockMessage.Inlines.Add(gotostore);

            TextBlockMessage.Inlines.Add(" or");
            Hyperlink actLicense = new Hyperlink();
            actLicense.Click += new RoutedEventHandler(hyperlinkactivate_Click);
            actLicense.Inlines.Add(" Activate a new license.");
            TextBlockMessage.Inlines.Add(actLicense);
        }

        /// <summary>
        /// The activation controls are hidden until this link is clicked, and OK is hidden so the
        /// window cannot be dismissed with that button.
        /// </summary>
        private void hyperlinkactivate_Click(object sender, RoutedEventArgs e)
        {
            this.labelLicenseKey.Visibility = System.Windows.Visibility.Visible;
            this.textLicenseKey.Visibility = System.Windows.Visibility.Visible;
            this.buttonActivate.Visibility = System.Windows.Visibility.Visible;

            this.buttonOK.Visibility = System.Windows.Visibility.Hidden;
        }

        private void hyperLinkstore_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Properties.Settings.Default.EONStoreURL) { UseShellExecute = true });
        }

        private void buttonActivate_Click(object sender, RoutedEventArgs e)
        {
            string productkey = this.textLicenseKey.Text;
            try
            {
                // The key is sent as typed, with no trimming or empty check. Any exception skips
                // the success steps below.
                EEPortalServices.ActivateProductKey(productkey, CreatorUserProfile.Instance.UserID);

                _activated = true;
                MessageBox.Show("Activation successful!", "License Activated");
                this.Close();

            }
            catch (Exception ex)
            {
                // On failure the window stays open with the key field still visible, so the user
                // can correct the key and retry.
                MessageBox.Show(ex.Message, "License Activation Error",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);

            }
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
