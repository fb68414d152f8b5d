/*
 * Window that takes an activation key and asks the supplied EonApplication to activate its license
 * for the current user profile's ID. The outcome goes into the public LicenseActivated field,
 * which the caller can read after the window closes.
 */
using BelreRel.Model;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace BelreRel.View {
    /// <summary>
    /// ActivateLicense
    /// </summary>
    public partial class ActivateLicense : System.Windows.Window {
        /// <summary>
        /// Stays false if the user exits, or if activation reports failure.
        /// </summary>
        public bool LicenseActivated = false;

        private EonApplication eonapplication;
        public ActivateLicense(EonApplication app)
        {
            InitializeComponent();
            eonapplication = app;
        }

        private void buttonExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void buttonActivate_Click(object sender, RoutedEventArgs e)
        {
            // An empty key keeps the window open so the user can retry; every other path below
            // closes it.
            if (textBoxActivationKey.Text.Length == 0)
            {
                MessageBox.Show("Please input valid activation key!");
                return;
            }
            LicenseActivated = eonapplication.ManualActivateLicense(textBoxActivationKey.Text.ToString(), ExperiencePlayerUserProfile.Instance.UserID); 
            if (LicenseActivated == false)
                MessageBox.Show("Error occurred when activating license!", "License Activation Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            // Closes after any attempt, whether it succeeded or not, so failure is shown only by
            // the warning box and the false flag.
            Close();
        }
    }
}
