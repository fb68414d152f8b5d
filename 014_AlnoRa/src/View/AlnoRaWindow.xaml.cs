/*
 * Code-behind for the main ribbon window. The constructor fills the interactive-shapes gallery and
 * points the live-support browser at a page under a configured base address. When the DataContext
 * becomes an AlnoRaWindowViewModel, the handler loads recent documents, binds the Open command,
 * hands the view to the view model and restores the quick access toolbar. On Loaded, two ActiveX
 * controls are hosted and handed to the view model, the browsers are initialised, and a Win32
 * message hook forwards window messages to the view model. On close, recent documents and the
 * toolbar layout are written back to the application data folder, and the hosted controls are
 * released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows;
using System.Windows.Controls;
using AlnoRa.ViewModel;
using log4net;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AlnoRa.Utilities;
using System.Windows.Input;
using System.Windows.Data;
using System.Xml;
using System.IO;
using System.Windows.Documents;
using System.Windows.Navigation;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows.Interop;
using AlnoRa.Model;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using TextBox = ActiproSoftware.Windows.Controls.Ribbon.Controls.TextBox;

namespace AlnoRa.View
{
    /// <summary>
    /// Interaction logic for AlnoRaWindow.xaml
    /// </summary>
    public partial class AlnoRaWindow : RibbonWindow
    {
        /// <summary>
        /// Logger named after this class; every exception caught in this window is written at Debug
        /// level and then swallowed.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Set only by the DataContextChanged handler; nearly every other handler calls into it, so
        /// they rely on that handler having run first.
        /// </summary>
        AlnoRaWindowViewModel _CreatorViewModel;
        /// <summary>
        /// Library column width remembered while the library expander is collapsed; 285 pixels is
        /// both the starting value and the fallback when the saved width is unusable.
        /// </summary>
        GridLength _historyWidth = new GridLength(285, GridUnitType.Pixel); //Start with default value 

        /// <summary>
        /// Subscribes to DataContextChanged right after InitializeComponent, so a DataContext set
        /// after construction goes through the view-model setup below.
        /// </summary>
        public AlnoRaWindow()
        {
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(AlnoRaWindow_DataContextChanged);

            #region CREATE INTERACTIVE SHAPE OBJECTS
            // Each of the five gallery entries is a 50x50 Image whose Name is set to the shape
            // name; the picture and that name are all that tell the entries apart.
            Image objSphere = new Image();
            objSphere.Width = 50;
            objSphere.Height = 50;
            // BeginInit/EndInit apply UriSource and the decode sizes as one step; decoding at 50
            // pixels keeps only a thumbnail-sized bitmap in memory rather than the full image.
            BitmapImage shapeBitmap = new BitmapImage();
            shapeBitmap.BeginInit();
            shapeBitmap.UriSource = new Uri(@"..\Resources\Img\InteractiveShapes\Sphere.jpg", UriKind.Relative);
            shapeBitmap.DecodePixelWidth = 50;
            shapeBitmap.DecodePixelHeight = 50;
            shapeBitmap.EndInit();
            objSphere.Source = shapeBitmap;
            objSphere.Name = "Sphere";
            this.InteractiveShapesGallery.Items.Add(objSphere);
            Image objCube = new Image();
            objCube.Width = 50;
            objCube.Height = 50;
            // A new BitmapImage is created for every shape, because a BitmapImage cannot be
            // initialised again after EndInit; only the local variable is reused.
            shapeBitmap = new BitmapImage();
            shapeBitmap.BeginInit();
            shapeBitmap.UriSource = new Uri(@"..\Resources\Img\InteractiveShapes\Cube.jpg", UriKind.Relative);
            shapeBitmap.DecodePixelWidth = 50;
            shapeBitmap.DecodePixelHeight = 50;
            shapeBitmap.EndInit();
            objCube.Source = shapeBitmap;
            objCube.Name = "Cube";
            this.InteractiveShapesGallery.Items.Add(objCube);
            Image objCylinder = new Image();
            objCylinder.Width = 50;
            objCylinder.Height = 50;
            shapeBitmap = new BitmapImage();
            shapeBitmap.BeginInit();
            shapeBitmap.UriSource = new Uri(@"..\Resources\Img\InteractiveShapes\Cylinder.jpg", UriKind.Relative);
            shapeBitmap.DecodePixelWidth = 50;
            shapeBitmap.DecodePixelHeight = 50;
            shapeBitmap.EndInit();
            objCylinder.Source = shapeBitmap;
            objCylinder.Name = "Cylinder";
            this.InteractiveShapesGallery.Items.Add(objCylinder);

            Image objCone = new Image();
            objCone.Width = 50;
            objCone.Height = 50;
            shapeBitmap = new BitmapImage();
            shapeBitmap.BeginInit();
            shapeBitmap.UriSource = new Uri(@"..\Resources\Img\InteractiveShapes\Cone.jpg", UriKind.Relative);
            shapeBitmap.DecodePixelWidth = 50;
            shapeBitmap.DecodePixelHeight = 50;
            shapeBitmap.EndInit();
            // Name is set before Source here, unlike the other entries; the order has no effect.
            objCone.Name = "Cone";
            objCone.Source = shapeBitmap;
            this.InteractiveShapesGallery.Items.Add(objCone);

            Image objHemisphere = new Image();
            objHemisphere.Width = 50;
            objHemisphere.Height = 50;
            shapeBitmap = new BitmapImage();
            shapeBitmap.BeginInit();
            shapeBitmap.UriSource = new Uri(@"..\Resources\Img\InteractiveShapes\Hemisphere.jpg", UriKind.Relative);
            shapeBitmap.DecodePixelWidth = 50;
            shapeBitmap.DecodePixelHeight = 50;
            shapeBitmap.EndInit();
            objHemisphere.Source = shapeBitmap;
            objHemisphere.Name = "Hemisphere";
            this.InteractiveShapesGallery.Items.Add(objHemisphere);
            #endregion

            // A fixed page path is appended to the configured base address; this runs in the
            // constructor, before any view model is attached.
            livesupport.Navigate(AlnoRa.Properties.Settings.Default.EonExpWebUrl + @"/creator/creator-live-support.aspx");
        }

        /// <summary>
        /// Hook callback registered in RibbonWindow_Loaded. Until a view model exists it returns
        /// zero and leaves handled untouched; after that, the view model decides both the return
        /// value and whether the message counts as handled.
        /// </summary>
        public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (this._CreatorViewModel == null)
            {
                return IntPtr.Zero;
            }
            return this._CreatorViewModel.WndProc(hwnd, msg, wParam, lParam, ref handled);
        }

        /// <summary>
        /// Order matters: recentDocManager is filled from disk before it is handed to the view
        /// model. The view is also passed to the view model before the toolbar layout is restored.
        /// </summary>
        void AlnoRaWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The new DataContext is expected to be an AlnoRaWindowViewModel.
            AlnoRaWindowViewModel newViewModel = e.NewValue as AlnoRaWindowViewModel;
            _CreatorViewModel = newViewModel;
            LoadRecentDocument();
            _CreatorViewModel.RecentDocuments = recentDocManager;
            // Routes ApplicationCommands.Open on this window to the view model through
            // FileOpenCommand_Execute.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, FileOpenCommand_Execute));

            _CreatorViewModel.PassingView(this);
            LoadQuickAccessToolbar();
        }

        /// <summary>
        /// Restores the toolbar from creatorqat.xml in the application data folder. If the file is
        /// missing, the ribbon's default toolbar stays; a read or deserialise error is logged only.
        /// </summary>
        private void LoadQuickAccessToolbar()
        {
            try
            {
                string appPath = App.GetCurrentApplicationData();
                string path = System.IO.Path.Combine(appPath, "creatorqat.xml");
                if (File.Exists(path))
                {
                    // The whole file is read into a string because the ribbon's deserialiser takes
                    // the XML as text.
                    StreamReader reader = new StreamReader(path);
                    string xmlStream = reader.ReadToEnd();
                    reader.Close();
                    this.ribbon.DeserializeQuickAccessToolBarItems(xmlStream);
                }
            }
            catch (Exception ex)
            {
                log.Debug("Exception when loading quick access toolbar state", ex);
            }
        }

        /// <summary>
        /// Writes to the same file that LoadQuickAccessToolbar reads. StreamWriter replaces any
        /// existing content, and WriteLine adds a trailing newline. Errors are logged and not
        /// rethrown, so closing carries on.
        /// </summary>
        private void SaveQuickAccessToolbar()
        {
            try
            {
                string serializedQAT = this.ribbon.SerializeQuickAccessToolBarItems();
                string appPath = App.GetCurrentApplicationData();
                string path = System.IO.Path.Combine(appPath, "creatorqat.xml");

                StreamWriter writer = new StreamWriter(path);
                writer.WriteLine(serializedQAT);
                writer.Close();
            }
            catch (Exception ex)
            {
                log.Debug("Exception occurred when saving qat layout", ex);
            }
        }

        /// <summary>
        /// Loads recent.xml only if it exists. The file is parsed by XmlDocument and its OuterXml
        /// is passed on, so recentDocManager receives re-serialised XML rather than the raw file
        /// text.
        /// </summary>
        private void LoadRecentDocument()
        {
            string appPath = App.GetCurrentApplicationData();
            string path=System.IO.Path.Combine(appPath, "recent.xml");
            if (File.Exists(path))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // Errors reading or parsing recent.xml are only logged, and the recent list
                    // is left as it is.
                    xmlDoc.Load(path);
                    this.recentDocManager.Deserialize(xmlDoc.OuterXml);
                }
                catch (Exception ex)
                {
                    log.Debug("Exception when loading recent documents", ex);
                }
            }
        }

        /// <summary>
        /// Unlike the toolbar save, this has no try/catch. An exception while serialising, parsing
        /// or writing leaves RibbonWindow_Closed before SaveQuickAccessToolbar runs.
        /// </summary>
        private void SaveRecentDocument()
        {
            string appPath = App.GetCurrentApplicationData();
            string path = System.IO.Path.Combine(appPath, "recent.xml");
            XmlDocument xmlDoc = new XmlDocument();
            string docList = this.recentDocManager.Serialize();
            // The manager's output must be well-formed XML, since it is parsed with LoadXml before
            // XmlDocument.Save writes it to recent.xml.
            xmlDoc.LoadXml(docList);
            xmlDoc.Save(path);            
        }

        /// <summary>
        /// Passes the routed Open command to the view model with its original sender and arguments.
        /// </summary>
        private void FileOpenCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            _CreatorViewModel.FileOpenCommand_Execute(sender, e);
        }

        /// <summary>
        /// Runs once the window is loaded, so WindowInteropHelper returns a real handle for the
        /// hook. If any step throws, the exception is logged and the later steps are skipped; for
        /// example, a failure creating the video control means the message hook is never added.
        /// </summary>
        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                log.Debug("Start AlnoRa window");
                // Each control is placed in its host before the view model initialises it.
                AxQuavoTro.AxControl2 talmeZoControl = new AxQuavoTro.AxControl2(); //third panel
                this.eonhostwindow.Child = talmeZoControl;

                AxSCREEN2VIDEOLib.AxScreen2Video video = new AxSCREEN2VIDEOLib.AxScreen2Video();
                this.videohostwindow.Child = video;
                this._CreatorViewModel.InitializeVideoControl(video);

                // The engine is initialised in Mono. The start-complete handler then records what
                // was loaded and applies the user's chosen mode.
                this._CreatorViewModel.InitializeTalmeZo(talmeZoControl, LorveVio.SharedComponent.ViewModel.StereoMode.Mono);
                talmeZoControl.OnStartComplete += talmeZoControl_OnStartComplete;
                this._CreatorViewModel.InitializeEXPWebBrowser(eonexpWebBrowser);
                this._CreatorViewModel.InitializeHiddenBrowser(hiddenbrowser);

                // The HwndSource of this window's native handle; AddHook lets WndProc see each
                // message sent to the window.
                var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle); // get source from native handle
                source.AddHook(this.WndProc); 
            }
            catch (Exception ex) 
            {
                log.Debug(ex.ToString());                
            }
        }

        /// <summary>
        /// One-shot handler: it removes itself, records the stereo mode the engine actually started
        /// with, writes the user's chosen mode back into the shared setting, clears the simulation
        /// flag and binds the scene object views. For example, if the engine started in Mono and
        /// the user chose AboveBelow, CurrentLoadedStereoMode becomes Mono and
        /// EonEngineUtils.StereoMode becomes AboveBelow.
        /// </summary>
        public void talmeZoControl_OnStartComplete(object sender, EventArgs e)
        {
            AxQuavoTro.AxControl2 eonxcontrol = sender as AxQuavoTro.AxControl2;
            if (eonxcontrol != null)
            {
                eonxcontrol.OnStartComplete -= talmeZoControl_OnStartComplete;
            }

            // Cache StereoMode property to switch it back and fourth TalmeZo engine
            _CreatorViewModel.CurrentLoadedStereoMode = LorveVio.SharedComponent.Utilities.EonEngineUtils.StereoMode;
            LorveVio.SharedComponent.Utilities.EonEngineUtils.StereoMode = _CreatorViewModel.UserStereoMode;
            _CreatorViewModel.IsStereoSimulation = false;
            // The list and the detail view are both given the same collection view; the detail
            // view gets the collection view itself as its content.
            SceneObjectView.ItemsSource = _CreatorViewModel.SceneObjectCollectionView;
            this.SceneObjectDetailView.Content = _CreatorViewModel.SceneObjectCollectionView; //Default binding            
        }

        /// <summary>
        /// Same steps as talmeZoControl_OnStartComplete, except the simulation flag is set to true
        /// and the window is redrawn afterwards.
        /// </summary>
        public void talmeZoControl_OnStartStereoComplete(object sender, EventArgs e)
        {
            AxQuavoTro.AxControl2 eonxcontrol = sender as AxQuavoTro.AxControl2;
            if (eonxcontrol != null)
            {
                eonxcontrol.OnStartComplete -= talmeZoControl_OnStartStereoComplete;
            }

            _CreatorViewModel.CurrentLoadedStereoMode = LorveVio.SharedComponent.Utilities.EonEngineUtils.StereoMode;
            LorveVio.SharedComponent.Utilities.EonEngineUtils.StereoMode = _CreatorViewModel.UserStereoMode;
            
            _CreatorViewModel.IsStereoSimulation = true;

            SceneObjectView.ItemsSource = _CreatorViewModel.SceneObjectCollectionView;
            this.SceneObjectDetailView.Content = _CreatorViewModel.SceneObjectCollectionView; //Default binding

            log.Debug("Refresh the UI to fix the Black screen problem");
            this.InvalidateVisual();
            // Switching the window state away and straight back forces a full relayout and
            // repaint, including the hosted windows; the window ends in the state it started in.
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                this.WindowState = System.Windows.WindowState.Maximized;
                this.WindowState = System.Windows.WindowState.Normal;
            }
            else
            {
                this.WindowState = System.Windows.WindowState.Normal;
                this.WindowState = System.Windows.WindowState.Maximized;
            }
        }
        

        /// <summary>
        /// The command is read from the view model once, when the button loads; if the view model
        /// later replaces that command property, the button keeps the old one. The other Loaded
        /// handlers below work the same way.
        /// </summary>
        private void AddButton_Loaded(object sender, RoutedEventArgs e)
        {
            Button add = sender as Button;
            add.Command = _CreatorViewModel.AddContentIntoSceneCommand;
        }

        private void AddButtonDownloadedContent_Loaded(object sender, RoutedEventArgs e)
        {
            Button add = sender as Button;
            add.Command = _CreatorViewModel.AddDownloadedContentIntoSceneCommand;
        }

        private void StartDownloadedContent_Loaded(object sender, RoutedEventArgs e)
        {
            Button startButton = sender as Button;
            startButton.Command = _CreatorViewModel.StartDownloadCommand;
        }

        private void StopDownloadedContent_Loaded(object sender, RoutedEventArgs e)
        {
            Button stopButton = sender as Button;
            stopButton.Command = _CreatorViewModel.PauseDownloadCommand;
        }

        private void RemoveBt_Loaded(object sender, RoutedEventArgs e)
        {
            Button remove = sender as Button;
            remove.Command = _CreatorViewModel.RemoveContentFromLocalRepositoryCommand;
        }

        private void AddToDownloadedQueueButton_Loaded(object sender, RoutedEventArgs e)
        {
            Button addtodownloadedqueue = sender as Button;
            addtodownloadedqueue.Command = _CreatorViewModel.AddDefaultContenttoDownloadQueueCommand;
        }

        private void DetailInforBt_Loaded(object sender, RoutedEventArgs e)
        {
            Button detail = sender as Button;
            detail.Command = _CreatorViewModel.ViewContentDetailsAtLocalRepositoryCommand;
        }

        /// <summary>
        /// Hides the delete button when its DataContext is not a SceneObject, or when FrameName
        /// matches one of four fixed names, compared case-insensitively. Only visible buttons get
        /// DeleteCommand. Example: FrameName "videoscreen" makes Compare return 0, so visible is
        /// false and the button is Collapsed.
        /// </summary>
        private void SceneContentDeleteButton_Loaded(object sender, RoutedEventArgs args)
        {
            Button delete = sender as Button;
            if (delete != null)
            {
                bool visible = false;
                SceneObject sceneObject = delete.DataContext as SceneObject;
                if (sceneObject != null)
                {
                    //determine if the scene object is deletable by using its framename
                    visible = (string.Compare(sceneObject.FrameName, "ApplicationScreen", true) != 0 &&
                        string.Compare(sceneObject.FrameName, "VideoScreen", true) != 0 &&
                        string.Compare(sceneObject.FrameName, "SlidesScreen", true) != 0 &&
                        string.Compare(sceneObject.FrameName, "Volume", true) != 0);
                }
                delete.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
                if (visible)
                    delete.Command = _CreatorViewModel.DeleteCommand;
            }
        }

        /// <summary>
        /// State is saved first, then the controls are released. The video control is disposed and
        /// its host emptied; the TalmeZo host is only emptied, with no Dispose call here.
        /// </summary>
        private void RibbonWindow_Closed(object sender, EventArgs e)
        {
            SaveRecentDocument();

            SaveQuickAccessToolbar();

            var video = (this.videohostwindow.Child as AxSCREEN2VIDEOLib.AxScreen2Video);
            if (video != null)
                video.Dispose();
            this.videohostwindow.Child = null;

            this.eonhostwindow.Child = null;
        }

        /// <summary>
        /// These click handlers take no arguments from the event; the view model acts on its own
        /// current job selection.
        /// </summary>
        private void StartClick(object sender, RoutedEventArgs e)
        {
            _CreatorViewModel.StartSelectedJob();
        }

        private void StopClick(object sender, RoutedEventArgs e)
        {
            _CreatorViewModel.StopSelectedJob();
        }

        private void AddClick(object sender, RoutedEventArgs e)
        {
            _CreatorViewModel.AddToViewSelectedJob();
        }

        private void DeleteDownloadItem_Click(object sender, RoutedEventArgs e)
        {
            _CreatorViewModel.DeleteSelectedDownloadJob();
        }

        private void RefreshClick(object sender, RoutedEventArgs e)
        {
            _CreatorViewModel.RefreshDownloadingQueue();
        }

        /// <summary>
        /// Opens the link's absolute URI with the shell's default handler; marking the event
        /// handled stops the in-app navigation.
        /// </summary>
        private void RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }

        /// <summary>
        /// Expands the group that holds the selected scene object, scrolls to it, then reports the
        /// selection to the view model. When the selection is cleared, only the last step runs, and
        /// it passes null.
        /// </summary>
        private void SceneObjectView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {            
            //We will expand the Group to select the prefab (expand the treeview line)
            SceneObject curSelectedItem = this.SceneObjectView.SelectedItem as SceneObject;
            if(curSelectedItem != null)
            {
                List<GroupItem> visualCollection= new List<GroupItem>();
                FindChildren<GroupItem>(this.SceneObjectView, visualCollection);
                string curSelectedGroup = curSelectedItem.LogicalGroup;
                foreach (GroupItem groupItem in visualCollection)
                {
                    //it contains the group header <= GroupItem, not for 'splitter'/ 'space' rows                   
                    // (AlnoRa.Model.SceneObjectCategory + ": SceneObjects").group                                      
                    string gourpHeader = groupItem.ToString();
                        // The group name is everything after the first space of
                        // GroupItem.ToString(). With no space, IndexOf gives -1 and the whole text
                        // is kept. Example: "X: Lights" gives "Lights", which is then matched
                        // case-insensitively against LogicalGroup.
                        gourpHeader = gourpHeader.Substring(gourpHeader.IndexOf(' ') + 1);
                        if (string.Compare(curSelectedGroup, gourpHeader, true) == 0)
                        {                            
                            Expander expander = groupItem.Template.FindName("Expander", groupItem) as Expander;
                            if (expander != null)
                            {                                
                                expander.IsExpanded = true;
                            }

                            // UpdateLayout creates containers for the newly expanded items so that
                            // ScrollIntoView below can reach the selected item. The loop stops at
                            // the first matching group.
                            SceneObjectView.UpdateLayout();
                            break;
                        }
                }

                SceneObjectView.ScrollIntoView(curSelectedItem);
            }

            AlnoRaWindowViewModel viewmodel = this.DataContext as AlnoRaWindowViewModel;
            if (viewmodel != null)
                viewmodel.SelectedObject = curSelectedItem;  
        }

        /// <summary>
        /// Walks visual parents starting at current itself, and returns the first element of type
        /// T, or null once the root is passed.
        /// </summary>
        static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        /// <summary>
        /// Depth-first, pre-order search that includes current itself, so matches are added in
        /// visual-tree order; recursion depth equals the depth of the tree.
        /// </summary>
        static void FindChildren<T>(DependencyObject current, IList<T> children) where T : DependencyObject
        {
            if (current is T)
            {
                children.Add(current as T);
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
            {
                FindChildren(VisualTreeHelper.GetChild(current, i), children);
            }
        }

        private void ViewpointTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox viewPointTextBox = sender as TextBox;
            if (viewPointTextBox != null)
            {
                // UpdateSource pushes the typed text into the bound Viewpoint before the rename
                // command reads it.
                BindingExpression binding = viewPointTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
                binding.UpdateSource();
                // The typed name reaches the engine for the viewpoint whose box it is.
                _CreatorViewModel.SelectedViewpoint = viewPointTextBox.DataContext as LorveVio.SharedComponent.Model.Viewpoint;
                if (_CreatorViewModel.RenameViewpointCommandCanExecute)
                    _CreatorViewModel.RenameViewpointCommand.Execute(null);
            }
        }

        /// <summary>
        /// Accordion behaviour for MyContentList: the expander's Tag holds its category, and every
        /// other group whose name differs (ignoring case) is collapsed. The group just opened keeps
        /// its state because its header matches the Tag.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            Expander expander1 = sender as Expander;
            if (expander1 != null)
            {
                //When we expand one node, we will collapse the others, but sill keep one expanded item.
                string category = expander1.Tag as string;
                List<GroupItem> visualCollection = new List<GroupItem>();
                FindChildren<GroupItem>(MyContentList, visualCollection);
                foreach (GroupItem groupItem in visualCollection)
                {
                    //it contains the group header <= GroupItem, not for 'splitter'/ 'space' rows                   
                    // (AlnoRa.Model.SceneObjectCategory + ": SceneObjects").group   
                    string gourpHeader = groupItem.ToString();
                    gourpHeader = gourpHeader.Substring(gourpHeader.IndexOf(' ') + 1);
                    if (string.Compare(category, gourpHeader, true) != 0)
                    {
                        Expander expander2 = groupItem.Template.FindName("Expander", groupItem) as Expander;
                        if (expander2 != null && expander2.IsExpanded)
                        {
                            expander2.IsExpanded = false;
                        }
                    }
                }
                MyContentList.UpdateLayout();
            }
        }

        /// <summary>
        /// Expands the MyContentList group whose name equals newcontent.TopCategory and returns
        /// true. It returns false for null content, for no matching group, or when the matching
        /// group's template has no Expander. ScrollIntoView is reached only when no group matched.
        /// </summary>
        internal bool ExpandMyContent(LocalContentViewModel newcontent)
        {
            if (newcontent != null)
            {
                List<GroupItem> visualCollection = new List<GroupItem>();
                FindChildren<GroupItem>(MyContentList, visualCollection);
                string curSelectedGroup = newcontent.TopCategory;
                foreach (GroupItem groupItem in visualCollection)
                {
                    //it contains the group header <= GroupItem, not for 'splitter'/ 'space' rows                   
                    // (AlnoRa.Model.SceneObjectCategory + ": SceneObjects").group   
                    string gourpHeader = groupItem.ToString();
                    gourpHeader = gourpHeader.Substring(gourpHeader.IndexOf(' ') + 1);
                    if (string.Compare(curSelectedGroup, gourpHeader, true) == 0)
                    {
                        Expander expander = groupItem.Template.FindName("Expander", groupItem) as Expander;
                        if (expander == null)
                            return false;
                        expander.IsExpanded = true;
                        MyContentList.UpdateLayout();
                        return true;
                    }
                }
                MyContentList.ScrollIntoView(newcontent);
            }
            return false;
        }

        /// <summary>
        /// Makes the engine host square from its current size, since scaleWidth works out to the
        /// height. Wider than tall: Width is set to the height, so 800x600 gives Width 600. Taller
        /// than wide: Height is set to the width. Already square: nothing is set, and the handler
        /// stays attached until some later size change.
        /// </summary>
        internal void ResizeEONWindow()
        {
            double curWidth = this.eonhostwindow.ActualWidth;
            double curHeight = this.eonhostwindow.ActualHeight;
            double scaleWidth;
            scaleWidth = curHeight * 3 / 3;
            try
            {
                // Removing before adding keeps at most one subscription of the handler.
                eonhostwindow.SizeChanged -= eonhostwindow_SizeChanged; 
            }
            catch
            { }
            eonhostwindow.SizeChanged += eonhostwindow_SizeChanged;
                if (curWidth > scaleWidth)
                {
                    this.eonhostwindow.Width = scaleWidth;
                }
                else if (curWidth < scaleWidth)
                {
                    double scaleHeight = curWidth * 3 / 3;
                    this.eonhostwindow.Height = scaleHeight;
                }
        }

        /// <summary>
        /// Raised by eonhostwindow_SizeChanged when the host has become square after
        /// ResizeEONWindow.
        /// </summary>
        public delegate void TalmeZoSizeChangedHandler();
        public event TalmeZoSizeChangedHandler TalmeZoSizeChanged;

        internal double TalmeZoWindowWidth()
        {
            // ActualWidth and ActualHeight are the rendered sizes, and are 0 before the first
            // layout pass.
            return eonhostwindow.ActualWidth;
        }

        internal double TalmeZoWindowHeight()
        {
            return eonhostwindow.ActualHeight;
        }

        void eonhostwindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The handler detaches on its first call. TalmeZoSizeChanged is raised only if that first
            // size change already gives exactly equal width and height (an exact double
            // comparison).
            eonhostwindow.SizeChanged -= eonhostwindow_SizeChanged;
            if (eonhostwindow.ActualWidth == eonhostwindow.ActualHeight) // we have the real update size
            {
                if (TalmeZoSizeChanged != null)
                    TalmeZoSizeChanged();
            }
        }

        internal void RestoreEONWindow()
        {
            // Clearing the local Height and Width hands sizing back to layout, undoing what
            // ResizeEONWindow set.
            eonhostwindow.ClearValue(FrameworkElement.HeightProperty);
            eonhostwindow.ClearValue(FrameworkElement.WidthProperty);
        }

        private void UpdateButton_Loaded(object sender, RoutedEventArgs e)
        {
            Button update = sender as Button;
            update.Command = _CreatorViewModel.UpdateLocalContentCommand;
        }

        private void MyLibExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // Restores the width remembered when the expander last collapsed, or 285 pixels if it
            // never has.
            MyLibTab.Width = _historyWidth;
        }

        private void MyLibExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            // A width whose Value is below 10 is replaced with 285 pixels. Value is unit-less, so
            // a 1* star column has Value 1 and also falls back to the default.
            _historyWidth = MyLibTab.Width;

            //If ColumnWidth is 0 or undefined then use default value again.
            if (_historyWidth.Value < 10)
            {            
                _historyWidth = new GridLength(285, GridUnitType.Pixel);
            }

            // A zero-star width lets the column take no space while the pane is collapsed.
            MyLibTab.Width = new GridLength(0, GridUnitType.Star);
        }

        public void CollapseNonTalmeZoArea()
        {
            // The ribbon is minimised only when the OS major version is above 5; the library
            // expander is collapsed on every version.
            if (Environment.OSVersion.Version.Major > 5)
            {
                this.ribbon.IsMinimized = true;
            }
            this.MyLibExpander.IsExpanded = false;
        }

        public void ExpanseNonTalmeZoArea()
        {
            // Counterpart of CollapseNonTalmeZoArea; both steps run unconditionally, whatever the
            // OS version.
            this.ribbon.IsMinimized = false;
            this.MyLibExpander.IsExpanded = true;
        }

        /// <summary>
        /// Start once the webbrowser navigated otherwise it becomes unable to control the eonbrowser control
        /// reason : there is no iframe page registered to webbrowser like align with createContent to enable the IE9 quirks mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void eonexpWebBrowser_Navigated(object sender, NavigationEventArgs e)
        {            
            // Runs on every Navigated event, so the view model receives the browser again on each
            // navigation.
            this._CreatorViewModel.OnLorveVioWebBrowserNavigated(sender as WebBrowser);
        }

        private void QuadbufferModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            // Each ribbon handler maps to one StereoMode value and goes through SwitchToMode; the
            // view model carries out the actual change.
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.QuadBufferSim);
        }

        private void InterleaveModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.InterleaveSim);
        }
        private void EnableAboveBelowSetting()
        {
            // Selects the same mode as AboveBelowModeSimulationSwitch, but without routed event
            // arguments.
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.AboveBelow);
        }

        private void AboveBelowModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.AboveBelow);
        }

        private void LeftRightModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.LeftRightBinocular);
        }

        private void SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode mode)
        {
            // Single path from this window to the view model for every stereo mode change.
            _CreatorViewModel.ChangeStereoMode(mode);
        }

        public void NoStereoModeSimulationSwitch(object sender, ExecuteRoutedEventArgs e)
        {
            // Public, unlike the other mode handlers; it switches back to Mono, the mode the
            // engine is first initialised with.
            SwitchToMode(LorveVio.SharedComponent.ViewModel.StereoMode.Mono);
        }
    }
}
