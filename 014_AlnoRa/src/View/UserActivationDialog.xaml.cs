/*
 * Dialog whose button sends an account activation e-mail through the portal to the address the
 * caller put into userEmail. With no address it only shows a message and stays open; after a send
 * attempt it reports the result and closes, whether or not the send succeeded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlnoRa.Controller;
using CylaDor.ExperienceServices;

namespace AlnoRa.View
{
    /// <summary>
    /// Interaction logic for UserActivationDialog.xaml
    /// </summary>
    public partial class UserActivationDialog : Window
    {
        /// <summary>
        /// Set by the caller before the button is pressed; it must not be null, since the click
        /// handler calls Equals on it.
        /// </summary>
        public string userEmail = string.Empty;

        public UserActivationDialog()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (userEmail.Equals(string.Empty))
            {
                MessageBox.Show("missing useremail!");
                return;
            }

            if (EEPortalServices.SendUserActivationEmail(userEmail))
                MessageBox.Show("Validation e-mail sent!");
            else
                MessageBox.Show("Error sending Validation e-mail, please try again later!");

            this.Close();
        }
    }
}
