/*
 * A login window that signs the user in either with a user name and password or through a web
 * sign-in page shown in an embedded browser window. Password login packs the fields into an
 * AuthenticationToken and runs ExperiencePlayerUserProfile.Instance.Authenticate on a reusable
 * BackgroundWorker, off the UI thread. Its completion handler, raised back on the UI thread, hides
 * the loading sign and either closes the window or reports bad credentials. Web sign-in watches
 * the browser's URL for a "?finalid=" marker and passes the id that follows to
 * AuthenticateSocialNetwork on a separate worker. When loaded, the window prefills cached
 * credentials.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Controls;
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Diagnostics;
using log4net;
using System.Reflection;
using BelreRel.Model;
using Alvavel.Libs.Utilities;

namespace BelreRel
{
    /// <summary>
    /// Interaction logic for LoginDialog.xaml
    /// </summary>
    public partial class LoginDialog : Window
    {
        #region PrivateNetworkSearch
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Groups the three inputs into one object because RunWorkerAsync passes a single argument
        /// to DoWork.
        /// </summary>
        private class AuthenticationToken
        {
            public string UserName;
            public string Password;
            public bool IsRememberMe;
        }
        #endregion PrivateNetworkSearch

        /// <summary>
        /// One worker serves every click. LoginButton_Click disables LoginBt until completion
        /// because BackgroundWorker throws if RunWorkerAsync is called while it is still busy.
        /// </summary>
        private BackgroundWorker loginworker;

        #region ConstructorDestructor
        public LoginDialog()
        {

            InitializeComponent();

            Loaded += new RoutedEventHandler(LoginDialog_Loaded);

            loginworker = new BackgroundWorker();
            loginworker.DoWork += new DoWorkEventHandler(loginworker_DoWork);
            loginworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(loginworker_RunWorkerCompleted);
            loginworker.WorkerSupportsCancellation = true;
        }
        #endregion ConstructorDestructor

        private void LoginDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Fields are prefilled only when both the cached name and the stored password are
            // non-blank. Checking remember-me keeps the cache choice on the next login unless the
            // user clears it.
            if ((!string.IsNullOrWhiteSpace(Properties.Settings.Default.CacheUserName))
                && (!string.IsNullOrWhiteSpace(Properties.Settings.Default.CacheProtectedPassword)))
            {
                this.UserNameTxt.Text = Properties.Settings.Default.CacheUserName;
                this.PasswordBoxTxt.Password = SymmetricEncryption.Decrypt(Properties.Settings.Default.CacheProtectedPassword,
                    "PASSPHRASE_PLACEHOLDER",
                    "SALT_PLACEHOLDER",
                    "SHA1",
                    2, // DerivationIterations
                    "IV_PLACEHOLDER16", // initialization vector (or IV)
                    256);

                this.IsRememberMeChkBox.IsChecked = true;
            }
        }

        /// <summary>
        /// Runs on the UI thread, so the controls can be updated here. LoginBt is re-enabled first
        /// on every path. An exception is only logged and shows the user nothing. A false result
        /// shows the warning unless the profile reports it has already shown its own message.
        /// </summary>
        private void loginworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.LoginBt.IsEnabled = true;
            if (e.Error != null)
            {
                this.LoadingSign.Visibility = Visibility.Collapsed;
                log.Error("Exception when logging in", e.Error);
                return;
            }

            this.LoadingSign.Visibility = Visibility.Collapsed;
            bool result = (bool)e.Result;
            if (result)
            {
                this.Close();
            }
            else
            {
                if (!ExperiencePlayerUserProfile.Instance.IsErrorMessageShown)
                {
                    MessageBox.Show("Invalid user name or password!", "Authentication error", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread, so it reads only the token it was given and touches no
        /// controls. The bool it stores is what the completion handler casts.
        /// </summary>
        private void loginworker_DoWork(object sender, DoWorkEventArgs e)
        {
            AuthenticationToken authToken = e.Argument as AuthenticationToken;
            e.Result = ExperiencePlayerUserProfile.Instance.Authenticate(authToken.UserName, authToken.Password, authToken.IsRememberMe);
        }

        /// <summary>
        /// Opens the clicked link in the default browser through the shell, rather than inside this
        /// window.
        /// </summary>
        private void RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }

        #region ButtonClick
        private void LoginButton_Click(object sender, ExecuteRoutedEventArgs e)
        {
            this.LoginBt.IsEnabled = false;

            AuthenticationToken authToken = new AuthenticationToken();
            authToken.UserName = this.UserNameTxt.Text;
            authToken.Password = this.PasswordBoxTxt.Password;
            // An indeterminate (null) check box state counts as not remembering the credentials.
            authToken.IsRememberMe = this.IsRememberMeChkBox.IsChecked.HasValue ? this.IsRememberMeChkBox.IsChecked.Value : false;

            this.loginworker.RunWorkerAsync(authToken);
            this.LoadingSign.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Each provider button differs only in the sign-in page path appended to the configured
        /// web URL. All four share SocialMediaLogin.
        /// </summary>
        private void Facebookbt_Click(object sender, ExecuteRoutedEventArgs e)
        {
            string callbackUrl = Properties.Settings.Default.AlvavelExpWebUrl + "/Login/facebook-login.aspx?firstrequest=true";
            this.SocialMediaLogin(callbackUrl);
        }
        private void Googlebt_Click(object sender, ExecuteRoutedEventArgs e)
        {
            string callbackUrl = Properties.Settings.Default.AlvavelExpWebUrl + "/Login/google-login.aspx?firstrequest=true";
            
            this.SocialMediaLogin(callbackUrl);
        }
        private void Linkedinbt_Click(object sender, ExecuteRoutedEventArgs e)
        {
            string callbackUrl = Properties.Settings.Default.AlvavelExpWebUrl + "/Login/linkedin-login.aspx?firstrequest=true";

            this.SocialMediaLogin(callbackUrl);
        }
        private void Twitterbt_Click(object sender, ExecuteRoutedEventArgs e)
        {
            string callbackUrl = Properties.Settings.Default.AlvavelExpWebUrl + "/Login/twitter-login.aspx?firstrequest=true";

            this.SocialMediaLogin(callbackUrl);
        }

        /// <summary>
        /// PropertyChanged fires for any property, so the URL is re-checked each time. The
        /// alreadyDoneID flag makes only the first URL containing "?finalid=" start authentication.
        /// The id is the text after the nine-character marker, up to the first '+'. For example,
        /// "…?finalid=abc+xyz" gives "abc". The browser window closes after its next page load
        /// completes. The loading sign shown here is hidden only by SocialNetworkLogin's completion
        /// handler.
        /// </summary>
        private void SocialMediaLogin(string callbackUrl)
        {
            this.LoadingSign.Visibility = Visibility.Visible;
            bool alreadyDoneID = false;
            LorveVio.SharedComponent.View.BrowserWindow login = new LorveVio.SharedComponent.View.BrowserWindow();
            LorveVio.SharedComponent.ViewModel.BrowserWindowViewModel loginVM = new LorveVio.SharedComponent.ViewModel.BrowserWindowViewModel(login);
            loginVM.URLString = callbackUrl;
            loginVM.IsEditMode = false;
            login.Owner = this;


            loginVM.PropertyChanged += (sender, e) =>
            {
                string urlstring = loginVM.URLString;
                int i = urlstring.IndexOf("?finalid=");
                if (i != -1 && alreadyDoneID == false)
                {
                    loginVM.BrowserControl.LoadCompleted += (sender2, e2) =>
                    {
                        login.Close();
                    };

                    string[] data = urlstring.Substring(i + 9).Split('+');
                    alreadyDoneID = true;
                    
                    SocialNetworkLogin(data[0]);

                }
            };
            loginVM.RequestClose += login.Close;

            login.DataContext = loginVM;
            login.Show();
        }
        /// <summary>
        /// A fresh worker is created for each call. A result of 1 closes the dialog. Any other
        /// value leaves it open with no message, and an exception is only logged.
        /// </summary>
        private void SocialNetworkLogin(string ID)
        {
            BackgroundWorker bgworker = new BackgroundWorker();
            bgworker.DoWork += (object sender, DoWorkEventArgs e) =>
            {
                string tempid = (e.Argument as string);
                e.Result = ExperiencePlayerUserProfile.Instance.AuthenticateSocialNetwork(tempid);
            };
            bgworker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
            {
                this.LoadingSign.Visibility = Visibility.Collapsed;
                if (e.Error != null)
                {
                    log.Error("Exception during authentication", e.Error);

                    return;
                }
                int result = (int)e.Result;
                if (result == 1)
                {
                    this.Close();

                    return;
                }

            };
            bgworker.WorkerSupportsCancellation = true;
            bgworker.RunWorkerAsync(ID);
        }
        #endregion ButtonClick
    }
}
