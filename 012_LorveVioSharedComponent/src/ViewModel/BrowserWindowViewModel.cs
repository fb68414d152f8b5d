/*
 * View model for a window that hosts a WPF WebBrowser, exposing back, forward, go and completed
 * commands, an address string, history flags and a status message for binding. The constructor
 * attaches handlers to the view's browser control: Navigated copies the history flags and the
 * reached address back into the properties, and LoadCompleted resets the status. Assigning
 * URLString starts navigation only after Initilize has set the init flag, so addresses assigned
 * earlier are just stored until Initilize navigates to them. Closing is signalled to the owner
 * through RequestClose.
 */
using System;
using LorveVio.SharedComponent.View;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;

namespace LorveVio.SharedComponent.ViewModel
{
    public class BrowserWindowViewModel : LorveVioViewModelBase
    {
        private BrowserWindow _MainView;
        private WebBrowser _browsercontrol;
        /// <summary>
        /// Controls whether assigning URLString navigates; it stays false until Initilize runs.
        /// </summary>
        private bool _IsInit = false;

        public WebBrowser BrowserControl
        { get { return _browsercontrol; } }

        /// <summary>
        /// Reads the control's non-public ActiveX field by reflection and sets its Silent property
        /// to Hide. When the field is absent or the object is not yet created, nothing changes,
        /// which is why this is called on every Navigated event, once the live browser object
        /// exists.
        /// </summary>
        public void SuppressScriptErrors(WebBrowser wb, bool Hide)
        {
            System.Reflection.FieldInfo fi = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            if (fi != null)
            {
                object browser = fi.GetValue(wb);
                if (browser != null)
                    browser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, browser, new object[] { Hide });
            }
        }

        /// <summary>
        /// The view's webcontrol must already exist, because the handlers are attached to it here.
        /// </summary>
        public BrowserWindowViewModel(BrowserWindow view)
        {
            _MainView = view;
            _browsercontrol = _MainView.webcontrol;
            _StatusMessage = "Ready";

            BackCommand = new DelegateCommand<object>(this.BackCommandExecute);
            ForwardCommand = new DelegateCommand<object>(this.ForwardCommandExecute);
            GoCommand = new DelegateCommand<object>(this.GoCommandExecute);
            CompletedCommand = new DelegateCommand<object>(this.CompletedCommandExecute);

            // Runs on every navigation. It copies the history flags before the toolbar state is
            // refreshed, and updates URLString here without starting another navigation.
            _browsercontrol.Navigated += (sender, e) =>
                                         {
                                             var browser = sender as System.Windows.Controls.WebBrowser;
                                             BrowserCanGoBack = browser.CanGoBack;
                                             BrowserCanGoForward = browser.CanGoForward;
                                             SuppressScriptErrors(_browsercontrol, true);
                                             // Navigation from URLString is switched off while
                                             // the address the browser just reached is stored.
                                             bool wasInit = _IsInit;
                                             _IsInit = false;
                                             URLString = e.Uri.AbsoluteUri;
                                             _IsInit = wasInit;
                                             CommandManager.InvalidateRequerySuggested();
                                             StatusMessage = "Downloading ...";
                                             // For addresses under this prefix, a script is
                                             // injected into the page head that stores a
                                             // player-type preference in localStorage. A second
                                             // injected script then reloads the page with
                                             // history.go(0).
                                             if (URLString.StartsWith("http://www.qwiki.com/q/"))
                                             {
                                                 dynamic _Document = this._browsercontrol.Document;
                                                 // Stops when the document has no head collection,
                                                 // since both scripts need an element to be appended
                                                 // to.
                                                 if (_Document.GetElementsByTagName("head") is DBNull)
                                                     return;
                                                 var _head = _Document.GetElementsByTagName("head")[0];

                                                 var _refreshscript = _Document.CreateElement("script");
                                                 _refreshscript.text = @"function switchToHTML5Player() { try { if (localStorage.getItem('qwiki-player-type') == 'html5') { return false; } localStorage.setItem('qwiki-player-type', 'html5'); return true; } catch (e) { return false; } }";
                                                 _head.appendChild(_refreshscript);
                                                 // The injected function returns true only when it
                                                 // changed the stored preference, and false when the
                                                 // preference was already set or storage threw.
                                                 bool switchedToHtml5 = (bool)this._browsercontrol.InvokeScript("switchToHTML5Player");

                                                 _refreshscript = _Document.CreateElement("script");
                                                 _refreshscript.text = @"function refreshQwikiPage() { history.go(0); }";
                                                 _head.appendChild(_refreshscript);
                                                 this._browsercontrol.InvokeScript("refreshQwikiPage");
                                             }
                                         };
            // Status goes back to Ready once the page finishes loading, after Navigated set it to
            // downloading.
            _browsercontrol.LoadCompleted += (sender, e) =>
            {
                StatusMessage = "Ready";
            };

        }

        /// <summary>
        /// Switches URLString into navigating mode, then loads whatever address is already stored;
        /// later assignments to URLString navigate immediately.
        /// </summary>
        public void Initilize()
        {
            _IsInit = true;
            GoCommandExecute(null);
        }



        private string _URLString;

        public string URLString
        {
            get { return _URLString; }
            set
            {
                if (_URLString == null || _URLString.CompareTo(value) != 0)
                {
                    _URLString = value;
                    if (!_URLString.StartsWith(@"http://") && !_URLString.StartsWith(@"https://") && !_URLString.StartsWith(@"javascript:"))
                        _URLString = @"http://" + _URLString;

                    OnPropertyChanged("URLString");
                    if (_IsInit) GoCommandExecute(null);
                }
            }
        }

        private string _StatusMessage;

        public string StatusMessage
        {
            get { return _StatusMessage; }
            set { _StatusMessage = value; OnPropertyChanged("StatusMessage"); }
        }

        private bool _BrowserCanGoBack;

        public bool BrowserCanGoBack
        {
            get { return _BrowserCanGoBack; }
            set { _BrowserCanGoBack = value; OnPropertyChanged("BrowserCanGoBack"); }
        }

        private bool _BrowserCanGoForward;

        public bool BrowserCanGoForward
        {
            get { return _BrowserCanGoForward; }
            set { _BrowserCanGoForward = value; OnPropertyChanged("BrowserCanGoForward"); }
        }

        /// <summary>
        /// Setting this flag raises no change notification, unlike the other bound properties.
        /// </summary>
        private bool _IsAddressBarLock = true;
        public bool IsAddressBarLock
        {
            get { return _IsAddressBarLock; }
            set { _IsAddressBarLock = value; }
        }

        public ICommand BackCommand { get; internal set; }

        protected void BackCommandExecute(object obj)
        {
            _browsercontrol.GoBack();
        }


        public ICommand ForwardCommand { get; internal set; }

        protected void ForwardCommandExecute(object obj)
        {
            _browsercontrol.GoForward();
        }


        public ICommand GoCommand { get; internal set; }

        private bool _IsEditMode = true; 
        public bool IsEditMode
        {
            get { return _IsEditMode; }
            set { _IsEditMode = value; OnPropertyChanged("IsEditMode"); }
        }

        /// <summary>
        /// Starts navigation directly, without going through GoCommand.
        /// </summary>
        public void Navigate()
        {
            GoCommandExecute(null);
        }

        protected void GoCommandExecute(object obj)
        {
            try
            {
                string url = this._URLString;
                if (!url.StartsWith(@"http://") && !url.StartsWith(@"https://"))
                    url = @"http://" + url;
                _browsercontrol.Navigate(url);
            }
            catch
            {
                System.Windows.MessageBox.Show("Unable to navigate to " + _URLString, "Navigation Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }

        }

        public ICommand CompletedCommand { get; internal set; }

        /// <summary>
        /// Raises RequestClose only when a handler is subscribed; the owner decides how the window
        /// closes.
        /// </summary>
        protected void CompletedCommandExecute(object obj)
        {
            if (RequestClose != null) RequestClose();
        }

        public event Action RequestClose;
    }
}
