/*
 * A modal login window that also acts as the credentials provider for client forms authentication.
 * GetCredentials shows the window and blocks until OK or Cancel sets DialogResult. It then returns
 * the entered user name, password and remember-me flag, or throws if the window was not accepted.
 * On first load the fields are prefilled from a cached user name and encrypted password in the
 * application settings. The sign-up and forgot-password links take their addresses from settings
 * and open in the default browser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.ServiceModel;
using System.Web.ClientServices.Providers;

using log4net;
using System.Reflection;
using System.Diagnostics;

using Alvavel.Libs.Utilities;

namespace AlnoRa.View
{
    /// <summary>
    /// Interaction logic for the login window
    /// </summary>
    public partial class Login : Window,IClientFormsAuthenticationCredentialsProvider
    {
        #region Constructor
        public Login()
        {
            InitializeComponent();
            // The empty credentials object serves only as the user name box's data context.
            // GetCredentials builds a fresh object from the controls instead of returning this
            // one.
            this.cred = new ClientFormsAuthenticationCredentials("", "", false);
            username_Textbox.DataContext = cred;
            this.Loaded += new RoutedEventHandler(Login_Loaded);

            //Register link
            this.RegisterAccount.NavigateUri = new Uri(Properties.Settings.Default.SignUpLink);
            this.ForgotPassword.NavigateUri = new Uri(Properties.Settings.Default.ForgotPasswordLink);

        }
        #endregion Constructor
        #region IClientFormsAuthenticationCredentialsProvider Properties and Methods

        /// <summary>
        /// Holds the binding source created in the constructor.
        /// </summary>
        ClientFormsAuthenticationCredentials cred;

        /// <summary>
        /// Load Login windows event
        /// Fill in Username and Password fields with cache value if found
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Login_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cached values are used only when both the user name and the protected password
                // are non-blank; otherwise both fields are cleared.
                if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.CacheUserName) && !string.IsNullOrWhiteSpace(Properties.Settings.Default.CacheProtectedPassword))
                {
                    this.username_Textbox.Text = Properties.Settings.Default.CacheUserName;
                    // Decrypts the stored password with SymmetricEncryption using fixed
                    // passphrase, salt, hash, iteration, vector and key-size arguments. Despite
                    // the variable name, the result is the plain password placed in the box.
                    string cipherText = SymmetricEncryption.Decrypt(Properties.Settings.Default.CacheProtectedPassword, "<passphrase>", "<salt>", "SHA1", 2, "<init-vector-16>", 256);
                    this.password_Textbox.Password = cipherText;
                    // Remember me is ticked again, so the next accepted login reports that the
                    // cache should be kept.
                    this.rememberMe_CheckBox.IsChecked = true;
                }
                else
                {
                    this.username_Textbox.Text = "";
                    this.password_Textbox.Password = "";
                }

                // Selecting all the text and focusing the box means typing replaces the prefilled
                // name.
                username_Textbox.SelectAll();
                username_Textbox.Focus();
            }
            catch
            {
                //Do nothing
            }
            finally
            {
                // Runs even when decryption or prefill fails, so the prefill happens only on the
                // first Loaded event. Removing a new delegate works because delegates compare
                // equal by target and method.
                this.Loaded -= new RoutedEventHandler(Login_Loaded);
            }
        }

        /// <summary>
        /// OK button - Assign true to dialogresult
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // On a window opened with ShowDialog, setting DialogResult closes it. Otherwise
                // WPF throws, and the error is logged.
                this.DialogResult = true;
            }
            catch (Exception Ex)
            {
                log.Error("Login OK button Click error", Ex);
            }

        }

        /// <summary>
        /// Cancel button - Assign false to dialogresult
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = false;
            }
            catch (Exception Ex)
            {
                log.Error("Login Cancel button Click error", Ex);
            }

        }
        /// <summary>
        /// Obtain credentials from textboxes and return them
        /// </summary>
        /// <returns>ClientFormsAuthenticationCredentials</returns>
        public ClientFormsAuthenticationCredentials GetCredentials()
        {
            // ShowDialog returns true only when OK set DialogResult to true. Cancel, or closing
            // the window any other way, gives false or null.
            if (this.ShowDialog() == true) //Always return because modal dialog
            {
                return new ClientFormsAuthenticationCredentials(username_Textbox.Text, password_Textbox.Password
                     , rememberMe_CheckBox.IsChecked.GetValueOrDefault(false));
            }
            else
            {
                // Callers must treat this exception as the user declining to log in.
                throw new Exception("Cancel clicked");
            }
        }
        #endregion IClientFormsAuthenticationCredentialsProvider Properties and Methods
        private void password_PasswordChanged(object sender, RoutedEventArgs e)
        {

        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // OK stays disabled until both fields hold something other than spaces; for example, a
            // password of "  " keeps it off.
            e.CanExecute = (username_Textbox.Text.Trim().Length > 0 && password_Textbox.Password.Trim().Length > 0);
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }

        private void ForgotPassword_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Handled is set only after the browser launches, so the hyperlink does not also
                // try to navigate inside the window. A launch failure is shown to the user and
                // logged.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                e.Handled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to execute your request.", "Internal exception", MessageBoxButton.OK, MessageBoxImage.Stop);
                log.Error("Login Hyperlink button Click error", ex);
            }


        }
        private void RegisterAccount_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {

                // Same shell launch as the forgot-password link, with the same handling on
                // failure.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                e.Handled = true;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to execute your request.", "Internal exception", MessageBoxButton.OK, MessageBoxImage.Stop);
                log.Error("Login Hyperlink button Click error", ex);
            }
        }
        #region Logging

        /// <summary>
        /// Logger named after this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Logging
    }
}
