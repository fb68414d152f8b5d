/*
 * Wraps a WPF WebBrowser pointed at a site whose base address comes from settings, and turns page
 * activity into application events. The constructor hooks the browser's LoadCompleted, Navigating
 * and Navigated events. The Navigate helpers build addresses under the base URL and send them
 * through NavigateTo. Navigating intercepts download-success addresses, reads their query and
 * raises a content or scene download event instead of loading the page. LoadCompleted raises
 * ContentPurchased on the cart success page, and schedules SessionExpired with a growing delay
 * when a page under the base URL lacks the expected title marker.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Threading;
using AlnoRa.Properties;
using System.Timers;
using System.Windows;
using System.Reflection;
using System.Windows.Navigation;
using mshtml;

namespace AlnoRa.Controller
{
    class EonWebController
    {
        #region members

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger
        (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
        #region event handling

        public event ContentPurchasedHandler ContentPurchased;
        public event DownloadContentRequestedHandler DownloadContentRequested;
        public event DownloadSceneRequestedHandler DownloadSceneRequested;
        public event SessionExpiredHandler SessionExpired;
        #endregion

        /// <summary>
        /// Counts suspected expired-session loads in a row and sets the next timer delay; it goes
        /// back to 0 on any load that is not the success page, an error page or a suspected expiry.
        /// </summary>
        private int _retryno;
        private System.Windows.Controls.WebBrowser _webcontrol;
        private void _webcontrol_LoadCompleted(object sender, NavigationEventArgs e)
        {
            string uri = Settings.Default.EonExpWebUrl;
            uri += @"/Cart/Success.aspx";
            // The success test is a whole-address match that ignores case, so the same page with a
            // query string or fragment does not raise ContentPurchased.
            if (e.Uri != null && e.Uri.AbsoluteUri.Equals(uri, StringComparison.InvariantCultureIgnoreCase))
            {
                if (ContentPurchased != null)
                    ContentPurchased();

            }
            else
            {
                mshtml.HTMLDocument doc = (mshtml.HTMLDocument)_webcontrol.Document;


                // A title containing this text is treated as the browser's own error page, and the
                // control steps back one entry in its history.
                if (doc != null && doc.title.Contains("cannot display the webpage"))
                {
                    _webcontrol.GoBack();
                }
                else if (doc != null && !doc.title.Contains("*Creator* ") && e.Uri.AbsoluteUri.StartsWith(Settings.Default.EonExpWebUrl, StringComparison.InvariantCultureIgnoreCase))
                {
                    //session expired
                    log.Info("Session Expired!");
                    // System.Timers.Timer raises Elapsed on a thread-pool thread here, because no
                    // SynchronizingObject is set, so SessionExpired handlers run off the UI
                    // thread.
                    System.Timers.Timer t = new System.Timers.Timer();
                    t.Elapsed += new ElapsedEventHandler((sender1, e1) =>
                        {
                            if (SessionExpired != null)
                                SessionExpired();
                        }
                        );
                    // The delay grows by one second per retry: 10 ms at retry 0, 1010 ms at retry
                    // 1, 2010 ms at retry 2.
                    t.Interval = (_retryno * 1000 + 10);
                    // Fires once per detection; each detection creates its own timer.
                    t.AutoReset = false;
                    t.Start();
                    _retryno++;
                }
                else
                    _retryno = 0;

            }

        }

        /// <summary>
        /// Sets Silent on the ActiveX browser behind the WPF control through reflection. It returns
        /// without effect if that private field is absent or not yet filled, which is the case
        /// before the first navigation.
        /// </summary>
        public void SuppressScriptErrors(System.Windows.Controls.WebBrowser wb, bool Hide)
        {

            FieldInfo fiComWebBrowser = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2",
                                          BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null) return;
            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null) return;
            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });

        }

        public EonWebController(System.Windows.Controls.WebBrowser _wc)
        {
            this._webcontrol = _wc;
            this._webcontrol.LoadCompleted += new LoadCompletedEventHandler(_webcontrol_LoadCompleted);
            this._webcontrol.Navigating += new NavigatingCancelEventHandler(_webcontrol_Navigating);
            this._webcontrol.Navigated += new NavigatedEventHandler(_webcontrol_Navigated);
        }

        /// <summary>
        /// Silent is applied again after every navigation.
        /// </summary>
        void _webcontrol_Navigated(object sender, NavigationEventArgs e)
        {
            //hide javascript error when navigate to the next page
            SuppressScriptErrors(_webcontrol, true);
        }

        /// <summary>
        /// Download-success addresses are matched by prefix, so any query string still matches. The
        /// page is cancelled and the current page is reloaded. Addresses that match neither prefix
        /// keep the Cancel value they arrived with.
        /// </summary>
        void _webcontrol_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            string downloadpage = Settings.Default.EonExpWebUrl + @"/Creator/CreatorDownloadSuccess.aspx";
            if (e.Uri.AbsoluteUri.StartsWith(downloadpage, StringComparison.InvariantCultureIgnoreCase))
            {
                ProcessDownloadRequest(e.Uri.AbsoluteUri);

                e.Cancel = true;
            }
            else if (e.Uri.AbsoluteUri.StartsWith("javascript:"))
            {
                //not cancel here
                e.Cancel = false;
            }
           

            if (e.Cancel)
                _webcontrol.Refresh();

        }

        /// <summary>
        /// Splits the query on '&amp;' and '='. For "?cid=1196&amp;ft=eop" this gives contentid
        /// 1196 and filetype "eop", and DownloadContentRequested(1196) is raised. Key names match
        /// case-sensitively, and a later duplicate key overwrites an earlier one.
        /// </summary>
        private void ProcessDownloadRequest(string url)
        {
            //url format .../Creator/CreatorDownloadSuccess.aspx?cid=1196&ft=eop

            int contentid=-1;
            string filetype = string.Empty;

            string requestpart = url.IndexOf('?') >= 0 ? url.Split('?')[1] : string.Empty;
            var queryParts= requestpart.Split('&');
            foreach(string part in queryParts)
            {
                var keyValue = part.Split('=');
                if (string.Compare(keyValue[0], "cid") == 0)
                    int.TryParse(keyValue[1], out contentid);
                if (string.Compare(keyValue[0], "ft") == 0)
                    filetype = keyValue[1];
            }

            if (contentid != -1)
            {
                // The file type is compared ignoring case, so "EOS" also counts; any other type
                // raises nothing.
                if (string.Compare(filetype, "eop", true) == 0)
                {
                    if (DownloadContentRequested != null)
                        DownloadContentRequested(contentid);
                }

                if (string.Compare(filetype, "eos", true) == 0)
                {
                    if (DownloadSceneRequested != null)
                        DownloadSceneRequested(contentid);
                }

            }       
         

        }

      
        /// <summary>
        /// cruact=1 stays in the query. A null username or password is sent as an empty value.
        /// </summary>
        public void NavigateHomePage(string username, string password)
        {
            string url = Settings.Default.EonExpWebUrl;
            url += "/Login/CreatorLogin.aspx?cruact=1";
            // The credentials go in a form-encoded POST body, not in the address.
            string form = "cruid=" + Uri.EscapeDataString(username ?? string.Empty) + "&crpwd=" + Uri.EscapeDataString(password ?? string.Empty);
            Uri u = new Uri(url, UriKind.RelativeOrAbsolute);

            this.NavigateTo(u, System.Text.Encoding.UTF8.GetBytes(form));
        }

        public void NavigateHomePageSocialNetwork(string socialNetworkID)
        {
            string url = Settings.Default.EonExpWebUrl;
            // Sends the escaped social network id as a GET query.
            url += "/Login/CreatorLogin.aspx?cruid=lala&crpwd=lala&cruact=1&issocialnetwork=" + Uri.EscapeDataString(socialNetworkID ?? string.Empty);
            Uri u = new Uri(url, UriKind.RelativeOrAbsolute);
            this.NavigateTo(u);
        }

        public void LogOutHomePage(string username)
        {
            string url = Settings.Default.EonExpWebUrl;
            // cruact=2 with the escaped username is sent as a GET.
            url += "/Login/CreatorLogin.aspx?cruid=" + Uri.EscapeDataString(username ?? string.Empty) + "&cruact=2";
            Uri u = new Uri(url, UriKind.RelativeOrAbsolute);
            this.NavigateTo(u);
        }

        internal void NavigateUserProfile()
        {
            string url = Settings.Default.EonExpWebUrl + "/User/UserProfile.aspx";
            Uri u = new Uri(url, UriKind.RelativeOrAbsolute);
            this.NavigateTo(u);
        }

        /// <summary>
        /// Sends a GET when postData is null, and otherwise a form-encoded POST. Exceptions are
        /// logged and swallowed, so callers receive no failure signal.
        /// </summary>
        private void NavigateTo(Uri uri, byte[] postData = null)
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
            catch (Exception ex)
            {
                log.Error("Fail to navigate to " + uri.AbsolutePath, ex);
            }
        }


        internal void NavigateContentDetailPage(int contentId)
        {
            // The id is appended as a decimal number in the cid query value.
            string url = Settings.Default.EonExpWebUrl + @"/eon-models/details.aspx?cid=" + contentId;
            Uri u = new Uri(url, UriKind.RelativeOrAbsolute);
            this.NavigateTo(u);
        }

        #region event handler

        /// <summary>
        /// Delegate types for the four events; handlers take no arguments or the content id parsed
        /// from the query.
        /// </summary>
        public delegate void ContentPurchasedHandler();
        public delegate void DownloadContentRequestedHandler(int contentID);

        public delegate void DownloadSceneRequestedHandler(int contentID);

        public delegate void SessionExpiredHandler();

        #endregion

    }
}
