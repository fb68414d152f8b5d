/*
 * Code-behind for the main ribbon window, which hands most of its work to a MainWindowViewModel.
 * When the DataContext is set, the window caches the view model and restores the recent-document
 * list and quick access toolbar from the application-data folder. It also binds the Open command
 * and passes itself to the view model. On Loaded it hosts a new AxControl2, gives it and the two
 * browsers to the view model, then runs FinalInitialize and the update check; on Closed it saves
 * both lists again. Button and stereo-mode handlers forward to the view model, and three stereo
 * modes are gated by a license check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using AxQuavoTro;
using System.IO;
using BelreRel.ViewModel;
using LorveVio.SharedComponent;
using System.Reflection;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using log4net;

namespace BelreRel.View
{
    /// <summary>
    /// Interaction logic for BelreRelWindow.xaml
    /// </summary>
    public partial class BelreRelWindow
    {
        const string eepqat = "belrerelqat.xml";
        const string eeprecentdoc = "recentdocument_expplayer.xml";
        /// <summary>
        /// Starts at -1, and nothing in this class changes it.
        /// </summary>
        public int eondownloadappid = -1;
        private MainWindowViewModel _MainWindowViewModel;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public bool portalopenscenemode = false;
        public BelreRelWindow()
        {
            // If InitializeComponent throws, the error is only logged and DataContextChanged is
            // never subscribed, so the view model field stays unset.
            try
            {
                InitializeComponent();
                this.DataContextChanged +=LorveVioWindow_DataContextChanged;
            }
            catch(Exception e)
            {
                log.Error("ERROR", e);
            }
        }

        private void Ribbon_FileDropped(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only the first file of a multi-file drop is opened.
                _MainWindowViewModel.OpenFileFromFilename(filenames[0]);
            }
        }

        /// <summary>
        /// Every handler below that touches _MainWindowViewModel relies on this having run first
        /// with a MainWindowViewModel as the new value.
        /// </summary>
        void LorveVioWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _MainWindowViewModel = e.NewValue as MainWindowViewModel;
            // The recent-document list is filled from disk before it is handed to the view model.
            LoadRecentDocument();
            _MainWindowViewModel.RecentDocuments = recentDocManager;

            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, FileOpenCommand_Execute));

            _MainWindowViewModel.PassingView(this);
            LoadQuickAccessToolbar();
        }

        void LoadQuickAccessToolbar()
        {
            // Any failure, including a corrupt file, is logged at debug level and ignored, so the
            // toolbar keeps its current items.
            try
            {
                string qatfile = System.IO.Path.Combine(App.GetCurrentApplicationData(), eepqat);
                if(System.IO.File.Exists(qatfile))
                {
                    StreamReader sr = new StreamReader(qatfile);
                    string content = sr.ReadToEnd();
                    sr.Close();
                    this.ribbon.DeserializeQuickAccessToolBarItems(content);
                }
            }
            catch (Exception e)
            {
                log.Debug("Exception when loading quick access toolbar state", e);
            }
        }

        void SaveQuickAccessToolbar()
        {
            try
            {
                string workspace = this.ribbon.SerializeQuickAccessToolBarItems();

                string qatfile = System.IO.Path.Combine(App.GetCurrentApplicationData(), eepqat);

                // The file is overwritten each time; WriteLine adds a trailing newline after the
                // serialized layout.
                StreamWriter writer = new StreamWriter(qatfile);
                writer.WriteLine(workspace);
                writer.Close();
            }
            catch (Exception ex  )
            {
                log.Debug("Exception occurred when saving qat layout", ex);
            }
        }

        void LoadRecentDocument()
        {
            string recendocfile  = System.IO.Path.Combine(App.GetCurrentApplicationData(), eeprecentdoc);
            if (System.IO.File.Exists(recendocfile))
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, the XmlDocument does not fetch external entities or DTDs
                // referenced by the file.
                doc.XmlResolver = null;
                // There is no catch here, so a read or parse error propagates out of the
                // DataContextChanged handler.
                doc.Load(recendocfile);
                recentDocManager.Deserialize(doc.OuterXml);
            }
        }

        void SaveRecentDocument()
        {
            string recendocfile = System.IO.Path.Combine(App.GetCurrentApplicationData(), eeprecentdoc);
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            string content = recentDocManager.Serialize();

            //load string to doc
            doc.LoadXml(content);
            //save to file
            doc.Save(recendocfile);
        }

        /// <summary>
        /// The control is placed in its host before it is passed to the view model. FinalInitialize
        /// runs only after the control and both browsers have been initialised, and the update
        /// check starts last.
        /// </summary>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            AxControl2 talmeZoControl = new AxControl2();
            eonhostwindow.Child = talmeZoControl;
            // PassingView is also called when the DataContext changes, so the view model receives
            // the window twice.
            _MainWindowViewModel.PassingView(this);
            _MainWindowViewModel.InitializeTalmeZo(talmeZoControl);
            _MainWindowViewModel.InitializeHiddenBrowser(hiddenbrowser);

            _MainWindowViewModel.InitializeEXPWebBrowser(storebrowser);

            _MainWindowViewModel.FinalInitialize();

            _MainWindowViewModel.StartAutoUpdateCheck();
        }

        public void talmeZoControl_OnStereoStartComplete(object sender, System.EventArgs e)
        {
            // Removing the handler means one subscription refreshes the window only once.
            var axctrl = sender as AxControl2;
            if(axctrl != null)
                axctrl.OnStartComplete -= talmeZoControl_OnStereoStartComplete;

            log.Debug("Refresh the UI to fix the Black screen problem");
            //to prevent black screen in DX9 (the 3D rendering) when initalize stereo mode
            this.InvalidateVisual();
            // Switching the state away and back forces a new layout and redraw while leaving the
            // window where it was, for example Normal to Maximized to Normal. A minimized window
            // takes the else branch and ends up maximized.
            if (this.WindowState == WindowState.Normal)
            {
                this.WindowState = WindowState.Maximized;
                this.WindowState = WindowState.Normal;
            }
            else
            {
                this.WindowState = WindowState.Normal;
                this.WindowState = WindowState.Maximized;
            }
        }

        private void FileOpenCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            _MainWindowViewModel.FileOpenCommand_Execute(sender, e);
        }

        private void RibbonWindow_Closed(object sender, EventArgs e)
        {
            SaveRecentDocument();
            SaveQuickAccessToolbar();
            // Clearing the child removes the hosted control from the window after both lists have
            // been saved.
            eonhostwindow.Child = null;
        }

        private void LoadViewPoint(object sender, ActiproSoftware.Windows.ObjectItemRoutedEventArgs e)
        {
            _MainWindowViewModel.LoadViewpointCommandExecute(null);
        }

        /// <summary>
        /// Commands are assigned when each button loads, so every one of these handlers assumes the
        /// sender is a Button and that the view model is already set.
        /// </summary>
        private void ApplicationHelpButton_Loaded(object sender, RoutedEventArgs e)
        {
            var appbutton = sender as System.Windows.Controls.Button;
            appbutton.Command = _MainWindowViewModel.ShowAppHelpCommand;
        }

        private void ActivateLicenseButton_Loaded(object sender, RoutedEventArgs e)
        {
            var appbutton = sender as System.Windows.Controls.Button;
            appbutton.Command = _MainWindowViewModel.ActivateLicenseCommand;
        }

        private void AppInfoButton_Loaded(object sender, RoutedEventArgs e)
        {
            var appbutton = sender as System.Windows.Controls.Button;
            appbutton.Command = _MainWindowViewModel.ViewAppInfoCommand;
        }

        private void DeleteAppButton_Loaded(object sender, RoutedEventArgs e)
        {
            var appbutton = sender as System.Windows.Controls.Button;
            appbutton.Command = _MainWindowViewModel.DeleteAppCommand;
        }

        private void RunAppButton_Loaded(object sender, RoutedEventArgs e)
        {
            var appbutton = sender as System.Windows.Controls.Button;
            appbutton.Command = _MainWindowViewModel.RunAppCommand;
        }

        private void UpdateAppButton_Loaded(object sender, RoutedEventArgs e)
        {
            var appbutton = sender as System.Windows.Controls.Button;
            appbutton.Command = _MainWindowViewModel.UpdateAppCommand;
        }

        /// <summary>
        /// GotFocus is a bubbling routed event, so focus on any element inside the tab also
        /// triggers store navigation.
        /// </summary>
        private void TabItem_GotFocus(object sender, RoutedEventArgs e)
        {
            _MainWindowViewModel.NavigateStorePage();
        }

        private void RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Shell execution opens the link with the system's default handler for the URI.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }
        
        /// <summary>
        /// Quad-buffer and no-stereo switching skip the license check; interleave, above/below and
        /// left/right go through it.
        /// </summary>
        private void QuadbufferModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.QUADBUFFER);
        }

        private void EnableAboveBelowSetting()
        {
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.ABOVEBELOW);
        }

        private void EnableLefRightSetting()
        {
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.LEFTRIGHT);
        }

        void SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode mode)
        {
            _MainWindowViewModel.ChangeStereoMode(mode);
        }

        /// <summary>
        /// Only the APPLICATION and SCENE running modes are checked; any other running mode passes.
        /// </summary>
        private bool LicenseChecked()
        {
            if (_MainWindowViewModel.CurrentRunningMode == RunningMode.APPLICATION)
            {
                if (!_MainWindowViewModel.CanRunEonAppinStereo())
                {
                    return false;
                }
            }
            if (_MainWindowViewModel.CurrentRunningMode == RunningMode.SCENE)
            {
                if (!_MainWindowViewModel.CanRunEonSceneStereo())
                {
                    return false;
                }
            }
            return true;
        }

        private void InterleaveModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            if (LicenseChecked())
            {
                SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.INTERLEAVE);
            }
        }

        private void AboveBelowModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            if (LicenseChecked())
            {
                EnableAboveBelowSetting();
            }
        }

        private void LeftRightModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            if (LicenseChecked())
            {
                EnableLefRightSetting();
            }
        }

        private void NoStereoModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.NOTSTEREO);
        }

        
    }
}
