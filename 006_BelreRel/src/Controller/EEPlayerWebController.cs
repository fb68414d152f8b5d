/*
 * Watches a WPF WebBrowser showing the player web site and turns some of its navigation into
 * events for the host. Navigating intercepts app-download links, cancels them and raises
 * DownloadApplicationRequested with the parsed id. Navigated silences script error dialogs.
 * LoadCompleted treats a site page without the player title as a lost session and raises
 * SessionExpired after a delay that grows with repeats. _IsLogin ties login, logout and expiry
 * together, so NavigateHomePage posts credentials only while no login is recorded.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Navigation;
using BelreRel.Properties;
using System.Reflection;
using Microsoft.Win32;
using mshtml;
using CylaDor.ExperienceServices;

namespace BelreRel.Controller
{
    class EEPlayerWebController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public delegate void DownloadApplicationRequestedHandler(int ApplicationId);
        public delegate void SessionExpiredHandler();


        public event DownloadApplicationRequestedHandler DownloadApplicationRequested;
        public event SessionExpiredHandler SessionExpired;

        
        /// <summary>
        /// Counts consecutive loads judged as expired; each one lengthens the delay before the next
        /// SessionExpired.
        /// </summary>
        private int _retryno = 0;
        private WebBrowser _webcontrol;
        /// <summary>
        /// Set when credentials are posted and cleared on logout or on detected expiry.
        /// </summary>
        private bool _IsLogin = false;
        void _webcontrol_LoadCompleted(object sender, NavigationEventArgs e)
        {
            HTMLDocument doc = (HTMLDocument)_webcontrol.Document;
            // A load counts as expiry when its URL starts with the site base URL, ignoring case,
            // but the page title lacks the player marker. Any other load resets the count,
            // including pages off the site and loads with no document.
            if (doc != null && !doc.title.Contains("*Experience Player* ") && (e.Uri.AbsoluteUri.StartsWith(Settings.Default.AlvavelExpWebUrl, StringComparison.InvariantCultureIgnoreCase)))
            {_IsLogin = false;
                log.Info("Session Expired!");

                System.Timers.Timer _timerSessionExp = new System.Timers.Timer();



                // System.Timers.Timer raises Elapsed on a thread-pool thread, so SessionExpired
                // handlers run off the UI thread.
                _timerSessionExp.Elapsed += (sender1, e1) =>
                    {
                        if (SessionExpired != null)
                        {
                            SessionExpired();
                        }
                    };
                // The one-shot delay is 1000 ms per earlier expiry plus 10 ms, so it runs 10 ms,
                // then 1010 ms, then 2010 ms.
                _timerSessionExp.Interval = 1000 * _retryno + 10;
                _timerSessionExp.AutoReset = false;
                _timerSessionExp.Start();
                _retryno++;

            }
            else
            _retryno = 0;

        }

        /// <summary>
        /// Reaches the native browser through the WPF control's non-public _axIWebBrowser2 field
        /// and sets its Silent property, which stops script error dialogs when true. It returns
        /// quietly when the field is absent or the native browser is not created yet, so it is
        /// reapplied after each navigation.
        /// </summary>
        public void SuppressScriptErrors(WebBrowser wb,bool Hide)
        {
            FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
                return;
            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
                return;
            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
        }


        public EEPlayerWebController(WebBrowser webBrowser)
        {
            
            _webcontrol = webBrowser;


            _webcontrol.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(_webcontrol_LoadCompleted);

            _webcontrol.Navigating += new NavigatingCancelEventHandler(_webcontrol_Navigating);
            
            _webcontrol.Navigated += new System.Windows.Navigation.NavigatedEventHandler(_webcontrol_Navigated);

        }

        void _webcontrol_Navigated(object sender, NavigationEventArgs e)
        {
            SuppressScriptErrors(_webcontrol, true);
        }

        void _webcontrol_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            String DownloadUrl = Settings.Default.AlvavelExpWebUrl +  "/player/app-download.aspx";

          
            // Matching URLs, compared without case, are parsed and then cancelled, so the browser
            // never loads the download page.
            if (e.Uri.AbsoluteUri.StartsWith(DownloadUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                //download request received
                ProcessDownloadRequest(e.Uri.AbsoluteUri);
                e.Cancel = true;

            }
        }

        /// <summary>
        /// Takes the query as the text between the first '?' and any second one, splits it on
        /// '&amp;' and '=', and reads the pair whose key is exactly "appid", case included. For
        /// "…/app-download.aspx?appid=42&amp;x=1" the event gets 42. Without an appid pair the id
        /// stays -1 and nothing is raised.
        /// </summary>
        private void ProcessDownloadRequest(string url)
        {
            int appid = -1; // unknown
            string query = url.IndexOf('?') >= 0 ? url.Split('?')[1] : string.Empty;
            var pairs = query.Split('&');
            foreach (var item in pairs)
            {
                var keyValue = item.Split('=');
                if (string.Compare(keyValue[0], "appid") == 0)
                {
                    int.TryParse(keyValue[1], out appid);
                }
            }
            if (appid != -1)
            {
                if (DownloadApplicationRequested != null)
                {
                    DownloadApplicationRequested(appid);
                }
            }

        }
        /// <summary>
        ///    Posts user login credentials to the player login page.
        /// </summary>
        public void NavigateHomePage(String username, String password)
        {

            if (_IsLogin == false)
            {

                String URL = Settings.Default.AlvavelExpWebUrl;

                URL = URL + "/Login/playerlogin.aspx?plact=1";
                // Credentials are percent-escaped, with null taken as empty, and sent as a UTF-8
                // form body rather than in the URL.
                String form = "plid=" + Uri.EscapeDataString(username ?? string.Empty) + "&plpwd=" + Uri.EscapeDataString(password ?? string.Empty);
                Uri URI = new Uri(URL , UriKind.RelativeOrAbsolute);
                NavigateTo(URI, System.Text.Encoding.UTF8.GetBytes(form));
                // The flag is set when the request is issued, not when the server accepts it, so
                // later calls do nothing until logout or expiry clears it.
                _IsLogin = true;
            }
           


        }
        /// <summary>
        /// Logs out with a plain GET carrying the escaped user id and plact=2, then clears _IsLogin
        /// without waiting for the reply, so the next NavigateHomePage posts credentials again.
        /// </summary>
        public void LogOutHomePage(String username)
        {
            String URL = Settings.Default.AlvavelExpWebUrl;

            URL = URL + "/Login/PlayerLogin.aspx" + "?plid=" + Uri.EscapeDataString(username ?? string.Empty) + "&plact=2";
            Uri URI = new Uri(URL, UriKind.RelativeOrAbsolute);
            NavigateTo(URI);
            _IsLogin = false;

        }
       

        /// <summary>
        /// All Requests  to Navigate the Webbrowser will finally be routed thorugh this method
        /// </summary>
        private void NavigateTo(Uri uri)
        {
            NavigateTo(uri, null);
        }

        /// <summary>
        /// Data present means a form-encoded POST, otherwise a GET. Browser exceptions are logged
        /// with the path and swallowed, so callers get no failure signal.
        /// </summary>
        private void NavigateTo(Uri uri, byte[] postData)
        {
            try
            {
                log.Debug("Navigate to " + uri.AbsolutePath);
                if (postData == null)
                {
                    _webcontrol.Navigate(uri);
                }
                else
                {
                    _webcontrol.Navigate(uri, null, postData, "Content-Type: application/x-www-form-urlencoded\r\n");
                }
            }
            catch (Exception x)
            {
                log.Error("Fail to navigate to " + uri.AbsolutePath,x);
            }
        }
        
    }

    
}
