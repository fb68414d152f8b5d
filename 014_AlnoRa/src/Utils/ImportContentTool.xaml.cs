/*
 * A WPF dialog that imports a content file into the local repository, shows it in a hosted viewer
 * control and can upload it as well. The constructor builds a category tree from the
 * CreatorUserProfile lists, fills the combo boxes and, when metadata for the file already exists,
 * fills the fields from it. Once the window loads, the viewer starts; when it reports start
 * completion, the file path is sent to it, and its events report the load result, bounding box and
 * triangle count. A snapshot is written as a PNG into the repository temp directory, and a
 * FileSystemWatcher detects the write and shows it as the thumbnail. Import checks the fields,
 * builds an EonLocalContent, converts the thumbnail to JPEG, stores everything locally, optionally
 * uploads on a BackgroundWorker, then saves the metadata and closes.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Forms.Integration;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Windows.Documents;
using log4net;
using System.ComponentModel;


using AlnoRa.Controller;
using AlnoRa.Model;
using CylaDor.ExperienceServices.UploadService;
using AlnoRa.Utilities;
using CylaDor.ExperienceServices.CreatorServices;
using EonCategory = CylaDor.ExperienceServices.CreatorServices.EonCategory;
using EonCategoryCollection = CylaDor.ExperienceServices.CreatorServices.EonCategoryCollection;

namespace AlnoRa.Utils
{
    /// <summary>
    /// Interaction logic for ImportContentTool.xaml
    /// </summary>
    public partial class ImportContentTool : System.Windows.Window
    {
        /// <summary>
        /// Logger keyed by the declaring type; used for thumbnail, import and upload errors.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Cleared by LoadContent before the path is sent and set by the LoadResult event whenever
        /// it carries an integer, even a non-zero error code; importButton_Click refuses to import
        /// while it is false.
        /// </summary>
        private bool bIsContentLoaded;
        
        // watches for change in shared folder with Talmezo player
        private FileSystemWatcher fileSystemWatcher;

        /// <summary>
        /// Repository used by the constructor to read existing metadata and by importButton_Click
        /// to import and save the new content.
        /// </summary>
        private LorveVio.Control.ContentRepository.RepositoryManager manager;

        /// <summary>
        /// Fixed PNG path in the repository temp directory: the viewer writes snapshots here, the
        /// watcher filters on it, and import requires the file to exist.
        /// </summary>
        private string _TmpThumbnailPath;
        /// <summary>
        /// Stays -1 on each axis until a BBoxSize event arrives; import copies all three values
        /// into metadata.BBoxSize.
        /// </summary>
        private float[] _bboxSize = new float[] { -1, -1, -1 };    // bounding box size x, y, z
        /// <summary>
        /// Kept so DeleteThumbnailBt_Click can restore the placeholder image.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage _DefaultThumbnail;
        /// <summary>
        /// Parsed from the TriangleCount event; it is only stored here.
        /// </summary>
        private int _triangleCount;

        //class instance member declarations
        private List<ModelCategories> rootCategories = new List<ModelCategories>();

        /// <summary>
        /// recurrsively create the categories tree
        /// </summary>
        /// <param name="currentmodelcategory">The current category model</param>
        private void AddChildren(ModelCategories currentmodelcategory)
        {
            foreach(EonCategory newsubmodelcategory in CreatorUserProfile.Instance.SecondaryCategoryList)
            {
                // Each call scans the whole secondary list, so a node with ID 5 gets every entry
                // whose ParentID is 5, and each of those is then searched for its own children
                // depth first.
                if (newsubmodelcategory.ParentID == currentmodelcategory.categoryinfo.ID)
                {
                    //recursively add the children to data structure

                    ModelCategories m = new ModelCategories();
                    m.categoryinfo = newsubmodelcategory;
                    currentmodelcategory.AddChild(m);
                    AddChildren(m);
                }
            }
        }

        /// <summary>
        /// Called once from the constructor; the roots it fills are what
        /// categoriesComboBox_SelectionChanged searches when the main category changes.
        /// </summary>
        private void InitializeCategoriesDataStructure()
        {
            foreach(EonCategory newcategory in CreatorUserProfile.Instance.TopCategoryList)
            {
                ModelCategories m = new ModelCategories();
                m.categoryinfo = newcategory;
                rootCategories.Add(m);
            }

            // All roots exist before any children are attached, because AddChildren only takes its
            // entries from the secondary list.
            foreach(ModelCategories category in rootCategories)
            {
                AddChildren(category);
            }

        }

        /// <summary>
        /// Takes a stored category name and sets the combo boxes: if it names a secondary entry
        /// with a non-zero parent, it becomes the sub-category and the parent chain is walked up to
        /// the top category for the main combo box.
        /// </summary>
        private void InitializeCategoriesCombobox(string categoryname)
        {
            int parentid = -1;

            foreach ( EonCategory newcategory in CreatorUserProfile.Instance.SecondaryCategoryList)
            {
                // An entry with ParentID 0 is not taken as a sub-category even when it appears in
                // the secondary list, so such a name falls through to the main combo box.
                if( newcategory.Name.Equals(categoryname) && newcategory.ParentID != 0 )
                {
                    subcategoriesComboBox.IsEnabled = true;
                    subcategoriesLabel.IsEnabled = true;
                    subcategoriesComboBox.Text = categoryname;
                    parentid = newcategory.ParentID;
                    break;
                }
            }

            // user has not selected a sub-category
            if (parentid == -1)
            {
                // No sub-category matched, so the name is shown as the main category and the sub
                // combo stays disabled.
                categoriesComboBox.Text = categoryname;
                return;
            }

            // searchtoplistonly, once set, keeps later passes out of the secondary list;
            // maincategoryfound is reset each pass to record whether the secondary list held the
            // current parent.
            bool topcategoryfound = false;
            bool searchtoplistonly = false;
            bool maincategoryfound = false;
            int curParentid = parentid;
            string curname = "";
            // user has selected a sub-category, let us loop through the data strcuture to find the parent category
            // i know this is o(n2), but tha data stucture is small, and fast enough.
            while( !topcategoryfound )
            {
                maincategoryfound = false;
                if (!searchtoplistonly)
                {
                    foreach (EonCategory newcategory in CreatorUserProfile.Instance.SecondaryCategoryList)
                    {
                        // Example: sub-category entry with ParentID 7; secondary entry 7 has
                        // ParentID 3, so curParentid becomes 3. On the next pass the secondary
                        // list has no 3, the top list is searched, entry 3 has ParentID 0, and its
                        // name becomes curname.
                        if (newcategory.ID == curParentid)
                        {
                            if( newcategory.ParentID == 0 )
                            {
                                topcategoryfound = true;
                                curname = newcategory.Name;
                            }
                            else
                            {
                                curParentid = newcategory.ParentID;
                            }

                            maincategoryfound = true;
                            break;
                        }
                    }
                }

                if (maincategoryfound == false)
                {
                    //top category
                    searchtoplistonly = true;
                    // Remembers the parent searched for; if the top list neither finds a top entry
                    // nor moves curParentid, the loop ends and curname stays empty.
                    int prevParentid = curParentid;
                    foreach (EonCategory newcategory in CreatorUserProfile.Instance.TopCategoryList)
                    {
                        if (newcategory.ID == curParentid)
                        {
                            if (newcategory.ParentID == 0)
                            {
                                topcategoryfound = true;

                                curname = newcategory.Name;
                                break;
                            }
                            else
                            {
                                // A top-list entry with a non-zero parent moves the search up, and
                                // later passes look only at the top list.
                                curParentid = newcategory.ParentID;
                                break;
                            }
                        }
                    }

                    // parent is in neither list, so there is no main category to show
                    if (!topcategoryfound && curParentid == prevParentid)
                    {
                        break;
                    }
                }
            }

            // Empty when the chain ended in neither list, which leaves the main combo box blank.
            categoriesComboBox.Text = curname;
        }

        // fires when the category combobox changes
        // gets all the child categories in the client data struture
        // and populates the child category combobox accordingly
        private void categoriesComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only roots are compared, so choosing a main category lists the children from that
            // root's ReturnAllChildCategories and enables the sub controls only if that collection
            // is not empty.
            EonCategory selectedCategory = categoriesComboBox.SelectedItem as EonCategory;

            foreach (ModelCategories r in rootCategories)
            {
                if (r.categoryinfo.ID == selectedCategory.ID)
                {
                    EonCategoryCollection list = r.ReturnAllChildCategories();

                    subcategoriesComboBox.ItemsSource = list;

                    if (list.Count == 0)
                    {
                        subcategoriesComboBox.IsEnabled = false;
                        subcategoriesLabel.IsEnabled = false;
                    }
                    else
                    {
                        subcategoriesComboBox.IsEnabled = true;
                        subcategoriesLabel.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// InitializeComponent must run first because every later step touches named controls; the
        /// category tree is built before the combo boxes are bound.
        /// </summary>
        public ImportContentTool(string prototypePath, LorveVio.Control.ContentRepository.RepositoryManager manager, LorveVio.Control.ContentRepository.Models.ContentType selectedtype = LorveVio.Control.ContentRepository.Models.ContentType.Object)
        {
            InitializeComponent();
            InitializeCategoriesDataStructure();

            this.manager = manager;
            fileToImportTextBox.Text = prototypePath;
            
            // Placeholder image loaded from an application pack URI; the same instance is reused
            // after a thumbnail is deleted.
            _DefaultThumbnail = new BitmapImage(new Uri(string.Format("pack://application:,,,/{0}", "../Resources/icons/NoImageAvailable.png")));
            ThumbnailImg.Source = _DefaultThumbnail;
            var tmpDir = LorveVio.Control.ContentRepository.Utility.GetTempDirectory();
            // path for writing thumbnails
            _TmpThumbnailPath = Path.Combine(tmpDir, "TmpThumbnail.png");
            // delete thumbnail button
            DeleteThumbnailBt.IsEnabled = false;

            // Watches the whole temp directory; the handler filters by full path. Events stay off
            // until TakeSnapshotBt_Click turns them on.
            fileSystemWatcher = new FileSystemWatcher(tmpDir);
            fileSystemWatcher.Changed += new FileSystemEventHandler(fileSystemWatcher_Changed);
            fileSystemWatcher.EnableRaisingEvents = false;

            // clears out the combo boxes and uses the new client structure list
            categoriesComboBox.ItemsSource = CreatorUserProfile.Instance.TopCategoryList;
            // Until a main category is picked, the sub combo is bound to the full secondary list
            // and disabled.
            subcategoriesComboBox.ItemsSource = CreatorUserProfile.Instance.SecondaryCategoryList;
            subcategoriesComboBox.IsEnabled = false;
            subcategoriesLabel.IsEnabled = false;

            // enable eon website link
            categoriesComboBox.SelectionChanged += categoriesComboBox_SelectionChanged;
            // Opens the hyperlink target through the shell rather than inside the window.
            ContentLink.RequestNavigate += (object sender, System.Windows.Navigation.RequestNavigateEventArgs e) => { Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true }); };

            // setting up upload check box
            if (CreatorUserProfile.Instance.OnlineStorageEnabled() && CreatorUserProfile.Instance.isAuthenticated)
            {
                // Upload is offered only when online storage is enabled and the user is
                // authenticated.
                uploadToServerCheckBox.IsEnabled = true;
            }
            else
            {
                uploadToServerCheckBox.IsEnabled = false;
            }
            // Load existing data for editing       
            string prototypeName = prototypePath.Trim();
            // Existing metadata is looked up by file name alone, so any directory part of the path
            // is ignored.
            if (!string.IsNullOrWhiteSpace(prototypeName))
            {
                LorveVio.Control.ContentRepository.Models.EonLocalContent localContent = manager.LoadContentMetadataFromLocalStorage(Path.GetFileName(prototypeName));
                if (localContent != null)
                {
                    LocalContentViewModel contentViewModel = new LocalContentViewModel(localContent);
                    contentNameTextBox.Text = contentViewModel.Name.ToString().Trim();
                    descriptionTextBox.Text = contentViewModel.Description.ToString().Trim();
                    // The stored SubCategory may name either a main or a sub category;
                    // InitializeCategoriesCombobox decides which.
                    InitializeCategoriesCombobox(contentViewModel.SubCategory);

                    // PlugIn is shown as Object and Scenario as Environment; import maps only the
                    // texts Environment and Object, and anything else becomes Object.
                    switch (contentViewModel.Type)
                    {
                        case LorveVio.Control.ContentRepository.Models.ContentType.Object:
                        case LorveVio.Control.ContentRepository.Models.ContentType.PlugIn:
                            TypeComboBox.Text = LorveVio.Control.ContentRepository.Models.ContentType.Object.ToString();
                            break;

                        case LorveVio.Control.ContentRepository.Models.ContentType.Scenario:
                        case LorveVio.Control.ContentRepository.Models.ContentType.Environment:
                            TypeComboBox.Text = LorveVio.Control.ContentRepository.Models.ContentType.Environment.ToString();
                            break;

                        default:
                            TypeComboBox.Text = contentViewModel.Type.ToString();
                            break;
                    }

                    keywordsTextBox.Text = contentViewModel.Keywords.Trim();
                }
                else
                {
                    // No stored metadata, so the type comes from the constructor's selectedtype
                    // argument.
                    TypeComboBox.Text = selectedtype.ToString();
                }
            }
        }

        public BitmapImage StreamToThumbnail(string thumbnailpath)
        {
            // Builds the bitmap from the file at the given path; the watcher callback uses it for
            // the snapshot PNG.
            return Alvavel.Libs.Utilities.GuiUtilities.StreamToBitmap(thumbnailpath);
        }

        private void fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Other files changing in the temp directory are ignored.
            if (e.FullPath == _TmpThumbnailPath)
            {
                // While the viewer still holds the file, the event is skipped and the watcher
                // stays enabled, so a later Changed event for the same write can pick it up.
                if (!LorveVio.Control.ContentRepository.Utility.IsFileLocked(_TmpThumbnailPath))
                {
                    try
                    {
                        // Turned off first so further Changed events from the same write do not
                        // reload the image; only TakeSnapshotBt_Click turns it on again.
                        fileSystemWatcher.EnableRaisingEvents = false;
                        // Watcher events arrive off the UI thread, so control updates are queued
                        // to the dispatcher at Background priority.
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.SendOrPostCallback(
                            delegate(object state)
                            {
                                ThumbnailImg.Source = StreamToThumbnail(_TmpThumbnailPath);    
                                // With a thumbnail shown, only deleting it allows another
                                // snapshot.
                                TakeSnapshotBt.IsEnabled = false;
                                DeleteThumbnailBt.IsEnabled = true;
                            }),
                        null);
                    }
                    catch (Exception ex)
                    {
                        // This catch covers only queuing the update; an exception inside the
                        // delegate is raised later on the UI thread.
                        log.Error("Fail to set thumbnail", ex);
                    }
                }
            }
        }

        #region event handler
        private void ImportContentWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Index 0 maps to Public in PrivacySetting.
                comboboxprivacysetting.SelectedIndex = 0;

                // The viewer is created when the window loads and hosted in talmezoHost; later
                // handlers fetch it back from talmezoHost.Child.
                AxQuavoTro.AxControl2 talmezo = new AxQuavoTro.AxControl2();
                talmezoHost.Child = talmezo;
                talmezo.SimulationFile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources\\EonPrototypeViewer.edz");
                // Path.Combine with a single element returns that element unchanged.
                talmezo.PrototypebaseURL = System.IO.Path.Combine( new string[] { LorveVio.Control.ContentRepository.Configurations.PrototypesPath });
                // Handlers are attached before Start2 so the start completion and load events are
                // not missed.
                talmezo.OnStartComplete += talmezo_OnStartCompleted;
                talmezo.OnEvent += talmezo_OnEvent;
                talmezo.Start2(0);
                   
                
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }



        /// <summary>
        /// Runs when the viewer has started; it detaches itself so a later start completion does
        /// not load the file again.
        /// </summary>
        void talmezo_OnStartCompleted(object sender, EventArgs e)
        {
            AxQuavoTro.AxControl2 talmezo = talmezoHost.Child as AxQuavoTro.AxControl2;
            if (talmezo != null)
            {
                // may want to rethink whether we want to have this event deregistration, since
                // we need multiple call backs
                talmezo.OnStartComplete -= talmezo_OnStartCompleted;
            }

            // The text box still holds the constructor's path; a missing file closes the dialog
            // after the error message.
            if (File.Exists(fileToImportTextBox.Text))
            {
                LoadContent(fileToImportTextBox.Text);
            }
            else
            {
                MessageBox.Show("Unable to locate " + fileToImportTextBox.Text, "File access denied", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
            }
        }

        /// <summary>
        /// Node names are matched case-insensitively; unknown names are ignored.
        /// </summary>
        private void talmezo_OnEvent(object sender, AxQuavoTro._IControlEvent_OnEventEvent e)
        {
            if (string.Compare(e.bstrNodeName, "LoadResult", true) == 0)
            {
                // The `as int?` gives null for anything but a boxed int, leaving the flag
                // unchanged; a non-zero code still sets the flag and is shown in hex, so 255
                // appears as "ff".
                int? value = e.pvarNodeValue as int?;
                if (value.HasValue)
                {
                    bIsContentLoaded = true;
                    if (value.Value != 0)
                    {
                        MessageBox.Show(this, "Unable to load content: " + fileToImportTextBox.Text.Trim() + "!", "Error Code: " + value.Value.ToString("x"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                return;
            }
            else if(string.Compare(e.bstrNodeName, "BBoxSize", true) == 0)
            {
                System.Array value = e.pvarNodeValue as System.Array;
                // Fewer than three elements leaves the previous sizes in place.
                if(value != null && value.Length >= 3)  // bbox size in meters
                {
                    // These casts unbox, so each element must be a boxed float or an
                    // InvalidCastException is thrown.
                    _bboxSize[0] = (float)value.GetValue(0);   // x
                    _bboxSize[1] = (float)value.GetValue(1);   // y
                    _bboxSize[2] = (float)value.GetValue(2);   // z
                    return;
                }
            }
            else if (string.Compare(e.bstrNodeName, "TriangleCount", true) == 0)
            {
                // Parses the value's text, so any non-integer text throws a FormatException here.
                _triangleCount = int.Parse(e.pvarNodeValue.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Sends the path to the viewer; the outcome arrives later through the LoadResult event
        /// handled in talmezo_OnEvent.
        /// </summary>
        private void LoadContent(string contentPath)
        {
            AxQuavoTro.AxControl2 talmezo = talmezoHost.Child as AxQuavoTro.AxControl2;

            if (talmezo != null && !talmezo.IsDisposed)
            {
                // reset content loaded flag
                bIsContentLoaded = false;

                // SendEvent takes its value by reference as object, so the path is boxed into a
                // local first; the @ prefix leaves the identifier unchanged.
                object o = @contentPath;
                talmezo.SendEvent("PrototypeName", ref o);

                // give the WinForms control keyboard focus
                System.Windows.Input.FocusManager.SetFocusedElement(this, talmezoHost);
            }
        }

        private void contentNameTextBox_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // The ribbon text box's execute action moves focus on to the next element.
            contentNameTextBox.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
        }

        private void descriptionTextBox_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            descriptionTextBox.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
        }

        private void keywordsTextBox_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            keywordsTextBox.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
        }

        /// <summary>
        /// Creates a directory with a random name under the system temp path and returns its full
        /// path.
        /// </summary>
        private string GetTempDirectory()
        {
            //get a random file name
            string random = Path.GetRandomFileName();
            //combine the random file name with the emp directory path
            random = Path.Combine(Path.GetTempPath(), random);
            //actually create the temp directory
            Directory.CreateDirectory(random);

            return random;
        }

        private string GetRandomFileName(string extension)
        {
            // Path.GetRandomFileName already contains a dot, so passing "png" gives a name with
            // two dots, such as the random part followed by ".png".
            string filename = Path.GetRandomFileName() + "." + extension;

            return filename;
        }

        private PrivacySettingType PrivacySetting()
        {
            // SelectedIndex is -1 with nothing selected, which falls to the default case.
            int privacysetting = comboboxprivacysetting.SelectedIndex;

            switch (privacysetting)
            {
                case 0: // public
                    return PrivacySettingType.Public;

                case 1: // Shared
                    return PrivacySettingType.Shared;

                case 2:
                    return PrivacySettingType.Private;

                // Any index outside 0 to 2, including -1, is treated as Public.
                default:
                    return PrivacySettingType.Public;
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and each failure shows a message and returns with the
        /// dialog still open; only a full pass builds and stores the metadata.
        /// </summary>
        private void importButton_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            try
            {
                // enusre that we have something to import before attempting to do so
                if (string.IsNullOrWhiteSpace(fileToImportTextBox.Text))
                {
                    MessageBox.Show("Please provide content file to import.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Blocks import until the viewer has answered the load request sent by
                // LoadContent.
                if (!bIsContentLoaded)
                {
                    MessageBox.Show("Your content is not or could not be loaded.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // name is required
                if (string.IsNullOrWhiteSpace(contentNameTextBox.Text))
                {
                    MessageBox.Show("Please provide name of your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Only ASCII letters, digits and whitespace are allowed: "My Car 2" passes and
                // "Car-2" fails; the whitespace check rejects names that are all blanks.
                Regex allowedCharactersOnly = new Regex(@"^[a-zA-Z0-9\s]*$");
                Regex whitespaceOnly = new Regex(@"^[\s]*$");

                if (allowedCharactersOnly.IsMatch(contentNameTextBox.Text) == false || whitespaceOnly.IsMatch(contentNameTextBox.Text) == true)
                {
                    MessageBox.Show("You have provided an invalid name. Name should contain only alphanumeric characters", "Invalid name");
                    contentNameTextBox.Focus();
                    contentNameTextBox.SelectAll();

                    return;
                }

                // description is required
                if (string.IsNullOrWhiteSpace(descriptionTextBox.Text))
                {
                    MessageBox.Show("Please provide description of your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // most of the time, there are no sub-categories to go with main categories
                if (subcategoriesComboBox.IsEnabled && string.IsNullOrWhiteSpace(subcategoriesComboBox.Text) && !string.IsNullOrWhiteSpace(categoriesComboBox.Text))
                {
                    // A sub-category is demanded only when the sub combo is enabled, empty and a
                    // main category is chosen.
                    MessageBox.Show("Please select suitable sub-category for your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // main category is required.
                if (string.IsNullOrWhiteSpace(categoriesComboBox.Text))
                {
                    MessageBox.Show("Please select suitable main category for your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // type is required.
                if (string.IsNullOrWhiteSpace(TypeComboBox.Text))
                {
                    MessageBox.Show("Please select suitable type for your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // An unset (null) check box counts as not checked.
                bool uploadContent = uploadToServerCheckBox.IsChecked ?? false ? true : false;
                if(uploadContent)
                    if (LicenseAgreementCheckBox.IsChecked == false)
                    {
                        // Checked only when uploading; only an explicit false blocks, so a null
                        // check state does not.
                        MessageBox.Show("You are required to check the Ownership Agreement before uploading content to the server."
                            , "Ownership Agreement Required", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                // Region: thumbnail file / pdf / other files
                // We want thumbnail to the before generated
                if (!File.Exists(_TmpThumbnailPath))
                {
                    // The PNG exists only after a snapshot that has not been deleted since.
                    MessageBox.Show("Please provide the thumbnail for the content before importing.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                
                LorveVio.Control.ContentRepository.Models.EonLocalContent metadata = new LorveVio.Control.ContentRepository.Models.EonLocalContent();
                metadata.Name = contentNameTextBox.Text.Trim();
                metadata.Description = descriptionTextBox.Text.Trim();
                // Only one category is stored: the sub-category when it is enabled and filled,
                // else the main category.
                if (subcategoriesComboBox.IsEnabled && !string.IsNullOrWhiteSpace(subcategoriesComboBox.Text) && !string.IsNullOrEmpty(categoriesComboBox.Text))
                {
                    metadata.Categories.Add(subcategoriesComboBox.Text);
                }
                else
                {
                    metadata.Categories.Add(categoriesComboBox.Text);
                }

                metadata.Keywords = keywordsTextBox.Text.Trim();
                // Author/User Identifier
                metadata.Author = CreatorUserProfile.Instance.isAuthenticated ? CreatorUserProfile.Instance.UserID.ToString() : Environment.UserName;
                metadata.Source = fileToImportTextBox.Text.Trim();

                switch (TypeComboBox.Text)
                {
                    case "Environment":
                        metadata.Type = LorveVio.Control.ContentRepository.Models.ContentType.Environment;
                        break;

                    case "Object":
                        metadata.Type = LorveVio.Control.ContentRepository.Models.ContentType.Object;
                        break;

                    default:
                        metadata.Type = LorveVio.Control.ContentRepository.Models.ContentType.Object;
                        break;
                }
                // set filename
                metadata.Filename = LorveVio.Control.ContentRepository.Utility.GenerateFilenamesForCreator(metadata);

                // set thumbnail source
                metadata.ThumbnailSource = Path.Combine(LorveVio.Control.ContentRepository.Configurations.ThumbnailsPath, metadata.Filename.ToString() + ".jpg");
                // copy thumbnail to relative path -- this thumbnail data will get uploaded

                metadata.Thumbnail = "" + metadata.Filename.ToString() + ".jpg";
                // get time stamp
                if (LorveVio.Control.ContentRepository.Utility.GetLastModifiedTimestamp(metadata.Source.ToString()) != null)
                    metadata.Last_Modified = LorveVio.Control.ContentRepository.Utility.GetLastModifiedTimestamp(metadata.Source.ToString()).Value;

                //get content length and content type
                // Get Web Header Collection
                WebHeaderCollection headerCollection = LorveVio.Control.ContentRepository.Utility.GetWebHeaderCollection(metadata.Source.ToString());
                // With no headers the length and type stay unset; a missing Content-Length header
                // gives null, which Convert.ToInt64 turns into 0.
                if (headerCollection != null && headerCollection.Count> 0)
                {
                    metadata.Content_Length = Convert.ToInt64(headerCollection[HttpResponseHeader.ContentLength]);
                    metadata.Content_Type = (headerCollection[HttpResponseHeader.ContentType]);
                }
                // New imports always start at version 1.
                metadata.Version = 1;

                // delete existing thumbnail data
                if (System.IO.File.Exists(metadata.ThumbnailSource))
                {
                    // An older JPEG with the same generated name is removed before the new one is
                    // written.
                    System.IO.File.Delete(metadata.ThumbnailSource);
                }
            
                // convert into jpeg thumbnail
                Alvavel.Libs.Utilities.GuiUtilities.ImageToJPG(_TmpThumbnailPath, metadata.ThumbnailSource, true);
                // update dimensions
                _bboxSize.CopyTo(metadata.BBoxSize, 0);

                //store in local and also in DB
                manager.ImportContentToLocalStorage(metadata);

                // Without upload, the metadata is saved and the dialog closes at once; with
                // upload, the same happens only after the worker completes.
                if (uploadContent)
                {
                    // Not running on the UI thread and uploading takes too much time.
                    BackgroundWorker _worker = new BackgroundWorker();

                    // Read on the UI thread and passed as the worker argument, because the combo
                    // box cannot be touched from the worker thread.
                    PrivacySettingType Privacy = PrivacySetting();

                    _worker.DoWork += (sender1, e1) =>
                        {
                            // Unboxed from the argument given to RunWorkerAsync.
                            PrivacySettingType _privacy = (PrivacySettingType)e1.Argument;

                            ContentUploader upload = new ContentUploader();

                            // The upload runs on a thread-pool thread; an exception here reaches
                            // RunWorkerCompleted through e1.Error.
                            e1.Result = upload.UploadEOP(metadata, _privacy);
                        };

                    _worker.RunWorkerCompleted += (sender1, e1) =>
                        {
                            // Remove the Loading Screen
                            Status.Visibility = System.Windows.Visibility.Collapsed;

                            // Upload errors are written to the debug output and the log and then
                            // shown, but the metadata is still saved and the dialog still closes.
                            if (e1.Error != null)
                            {
                                Debug.WriteLine("ErrorType=" + e1.Error.GetType().ToString());
                                Debug.WriteLine("ErrorMessage=" + e1.Error.Message);
                                Debug.WriteLine("InnerException=" + (null != e1.Error.InnerException ? e1.Error.InnerException.ToString() : "null"));
                                Debug.WriteLine("StackTrace=" + (null != e1.Error.StackTrace ? e1.Error.StackTrace : "null"));

                                log.Error("Unable to upload content", e1.Error);
                                MessageBox.Show("Error uploading content to Zenith Experience Portal.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            }

                            // save the metadata
                            manager.SaveContentMetadataToLocalStorage_CurrentUserOnly(metadata);

                            // close the dialog
                            DialogResult = true;
                            // Runs on the UI thread, so the dialog can be closed from here.
                            this.Close();
                        };

                        // Add the Loading Screen
                        Status.Visibility = System.Windows.Visibility.Visible;
                        // Do not allow any other action until the uploading is complete
                        importButton.IsEnabled = false;
                        // Buttons stay disabled because the dialog closes when the worker
                        // finishes.
                        cancelButton.IsEnabled = false;
                    _worker.RunWorkerAsync(Privacy);
                }
                else
                {
                    // save the metadata
                    manager.SaveContentMetadataToLocalStorage_CurrentUserOnly(metadata);

                    // close the dialog
                    DialogResult = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                log.Error("Unable to import content", ex);
                MessageBox.Show("Unable to import content. Please contact Zenith Support team.", "Application Error");

                // Any exception in validation, conversion or local import ends here, and the
                // dialog result is set to false.
                DialogResult = false;
            }
        }

        private void cancelButton_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Sets the dialog result to false before closing, so the caller sees the cancel.
            DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Sends a HEAD request and returns true only if a response arrives; any exception shows
        /// its text in a message box and returns false.
        /// </summary>
        public static bool FileExists(string fileUriString)
        {
            bool retVal = false;

            try
            {
                Uri fileUri = new Uri(fileUriString);
                WebRequest webRequest = WebRequest.Create(fileUri);

                if (webRequest != null)
                {
                    Type type = webRequest.GetType();

                    // The exact type is compared, so the user agent is set only for a plain
                    // HttpWebRequest.
                    if (typeof(HttpWebRequest) == type)
                    {
                        (webRequest as HttpWebRequest).UserAgent = "Zenith Creator";
                    }

                    webRequest.Method = "HEAD";

                    // The response is disposed at once; only its successful arrival matters.
                    using (webRequest.GetResponse())
                    {
                        retVal = true;
                    }

                    webRequest = null;
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString(), "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return retVal;
        }

        private void TakeSnapshotBt_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // The old PNG is removed first so the viewer writes a new file for the watcher to see;
            // File.Delete does not throw when the file is absent.
            File.Delete(_TmpThumbnailPath);
            AxQuavoTro.AxControl2 talmezo = talmezoHost.Child as AxQuavoTro.AxControl2;
            if (talmezo != null && !talmezo.IsDisposed)
            {                
                // Events are enabled before the snapshot is requested so the write cannot be
                // missed.
                fileSystemWatcher.EnableRaisingEvents = true;
                talmezo.SaveSnapshot(_TmpThumbnailPath);
                // Blocks the UI thread for one second after the snapshot request.
                Thread.Sleep(1000);
            }
        }

        private void DeleteThumbnailBt_Click(object sender, RoutedEventArgs e)
        {
            // Removing the file also makes import fail its thumbnail check until a new snapshot is
            // taken.
            File.Delete(_TmpThumbnailPath);
            ThumbnailImg.Source = _DefaultThumbnail;
            TakeSnapshotBt.IsEnabled = true;
            DeleteThumbnailBt.IsEnabled = false;
        }

        private void ImportContentWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The viewer is stopped and shut down only while it is still alive, that is, neither
            // disposed nor being disposed.
            AxQuavoTro.AxControl2 talmezo = talmezoHost.Child as AxQuavoTro.AxControl2;
            // stop and shutdown the TalmeZo instance with immediate effect
            if (talmezo != null && !talmezo.IsDisposed && !talmezo.Disposing)
            {
                talmezo.Stop2(1);
                talmezo.Shutdown(1);
            }
        }
    }
}
