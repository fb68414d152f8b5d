/*
 * Collects a scene's name, description, category, keywords and lesson objective, then either
 * writes the scene to a local .eos file or writes it and uploads it to the content portal. A save
 * runs as a chain of callbacks. SaveButton_Click checks the input and may upload the scene's local
 * contents on a BackgroundWorker. DoSavePublishScene copies the form into the controller's
 * metadata and calls SavePlan. controller_FileSaved then writes the file, publishes if an online
 * option is checked, and may save once more to record a new remote ID. SaveFilePath is shared
 * state: the constructor, LocalRb_Checked or PublicRb_Checked set it, and the save and publish
 * steps read it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using Microsoft.Win32;

using CylaDor.ExperienceServices;
using Alvavel.Libs.SceneFileManager;
using CylaDor.ExperienceServices.UploadService;
using CylaDor.ExperienceServices.CreatorServices;
using UploadService = CylaDor.ExperienceServices.UploadService;
using EonCategory = CylaDor.ExperienceServices.CreatorServices.EonCategory;
using EonCategoryCollection = CylaDor.ExperienceServices.CreatorServices.EonCategoryCollection;

using LorveVio.Control.ContentRepository.Models;
using LorveVio.Control.ContentRepository;

using AlnoRa.Controller;
using AlnoRa.Utilities;

using log4net;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using RibbonControlType = ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace AlnoRa
{
    public partial class EOSFileSaveDialog : Window
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Target .eos path. It is empty until the constructor, the file picker or a publish option
        /// fills it, and SaveButton_Click uses its emptiness to decide whether to show the picker.
        /// </summary>
        public string SaveFilePath { get; private set; }
        /// <summary>
        /// Becomes true once the .eos file is written, even if a later publish fails.
        /// </summary>
        public bool SaveSuccessed { get; private set; }
        /// <summary>
        /// Only PrivacySetting sets this to true, when the private option is chosen; Window_Loaded
        /// reads it to preset an option.
        /// </summary>
        public bool IsScenePrivate { get; private set; }
        /// <summary>
        /// Filled through out parameters by the portal upload or overwrite call in DoPublishing.
        /// </summary>
        private string _ShareLink;
        public string ShareLink
        {
            get { return _ShareLink; }
        }
        /// <summary>
        /// True only when DoPublishing reports success with a valid remote ID; it also decides
        /// whether controller_FileSaved runs a second save.
        /// </summary>
        public bool PublishSuccessed { get; private set; }
        /// <summary>
        /// Replaced on load by the profile's top-level category list, which the combo box displays.
        /// </summary>
        private EonCategoryCollection categories = new EonCategoryCollection();
        private CreatorEonController controller;

        /// <summary>
        /// The controller is stored and used for scene metadata, saving and the current file path.
        /// A non-empty path preselects local saving. LocalRb_Checked is subscribed only at the end
        /// of this constructor, so that preselection does not open the file picker through it.
        /// </summary>
        internal EOSFileSaveDialog(ref CreatorEonController c, string path)
        {            
            InitializeComponent();

            controller = c;

            SaveFilePath = path;
            if (!string.IsNullOrEmpty(SaveFilePath))
            {
                LocalRb.IsChecked=true;                
            }
                
            // The thumbnail follows the controller's current snapshot URL, which the converter
            // turns into an image source.
            Binding imgThumbnail = new Binding();
            imgThumbnail.Source = controller.EOSInformation;
            imgThumbnail.Path = new PropertyPath("CurrentSnapshotURL");
            imgThumbnail.Converter = new LorveVio.SharedComponent.ViewModel.Converters.ImageConverter();
            PrimaryThumbnail.SetBinding(Image.SourceProperty, imgThumbnail);
                        
            PublishSuccessed = false;
            IsScenePrivate = false;
            SaveSuccessed = false;

            this.LocalRb.Checked += LocalRb_Checked;
        }
                
        /// <summary>
        /// Fills the form from the scene metadata and enables the publishing options only for a
        /// signed-in user.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            categories = CreatorUserProfile.Instance.TopCategoryList;
            categoriesComboBox.ItemsSource = categories;
            // Preselects the category whose name equals the scene's first stored category; if none
            // matches, nothing is selected.
            if (controller.EOSInformation.SceneMetadata.Categories.Count>0)
            {
                var matches = categories.Where(category => category.Name == controller.EOSInformation.SceneMetadata.Categories[0]);
                if (matches.ToList().Count > 0)
                {
                    categoriesComboBox.SelectedItem = matches.First();
                }
            }

            // The name is copied only when the scene's author is the current user, so someone
            // else's scene starts with an empty name.
            if (controller.EOSInformation.SceneMetadata.Author == CreatorUserProfile.Instance.UserID.ToString())
            {
                TxSpaceName.Text = controller.EOSInformation.SceneMetadata.Name;
            }
            TxSpaceDesc.Text = controller.EOSInformation.SceneMetadata.Description;
            keywordsTextBox.Text = controller.EOSInformation.SceneMetadata.Keywords;

            lessonobjectivetextbox.Text = controller.EOSInformation.SceneMetadata.LessonObjective;

            // A publish option is preset only when the dialog was not opened with a save path
            // (LocalRb checked) and the user is signed in; checking one runs PublicRb_Checked,
            // which replaces SaveFilePath, and unchecks LocalRb (same SaveOption group).
            if (!LocalRb.IsChecked.Value && CreatorUserProfile.Instance.isAuthenticated)
            {
                // IsScenePrivate is still false here, because only PrivacySetting sets it to true,
                // so the public option is the one preset.
                if (IsScenePrivate)
                {
                    PrivateRb.IsChecked = true;
                }
                else
                {
                    PublicRb.IsChecked = true;
                }
            }

            // Signed-out users see a cover over the privacy options and cannot pick them, which
            // leaves local saving as the remaining choice.
            if (CreatorUserProfile.Instance.isAuthenticated)
            {
                PrivacyCoverPanel.Visibility = Visibility.Collapsed;
                PublicRb.IsEnabled = true;
                PrivateRb.IsEnabled = true;
                SharedLinkRb.IsEnabled = true;
            }
            else
            {
                PrivacyCoverPanel.Visibility = Visibility.Visible;
                PublicRb.IsEnabled = false;
                PrivateRb.IsEnabled = false;
                SharedLinkRb.IsEnabled = false;
            }
        }


        /// <summary>
        /// Save or publish a scene
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in order and stop at the first failure: name, name characters,
            // description, category, then save option.
            if (String.IsNullOrWhiteSpace(TxSpaceName.Text))            
            {
                MessageBox.Show("Please provide a name for your scene.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Names may hold only ASCII letters, digits and whitespace: "Lab Scene 2" passes,
            // while "Lab-Scene" fails.
            Regex rgx = new Regex("^[a-zA-Z0-9\\s]*$");
            Regex onlyWhiteSpaces = new Regex("^[\\s]*$");
            if (!rgx.IsMatch(TxSpaceName.Text) || onlyWhiteSpaces.IsMatch(TxSpaceName.Text))
            {
                MessageBox.Show("You have provided an invalid name. Name should contain only alphanumeric characters", "Invalid name");
                TxSpaceName.Focus();
                TxSpaceName.SelectAll();
                return;
            }

            if (String.IsNullOrWhiteSpace(TxSpaceDesc.Text))            
            {
                MessageBox.Show("Please provide description of your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Blank combo box text is treated as no category chosen.
            if(String.IsNullOrWhiteSpace(categoriesComboBox.Text))
            {
                MessageBox.Show("Please select suitable category for your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (!IsPublishSaveOptionSelected)
            {
                MessageBox.Show("Please select how the scene is saved/published.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (IsToSaveLocally && string.IsNullOrEmpty(SaveFilePath))
            {                
                // LocalRb_Checked shows the file picker. On OK it sets SaveFilePath and calls
                // SaveButton_Click again, which saves; on cancel it closes this window.
                LocalRb_Checked(null, null);
            }
            else if (IsToSaveLocally && !string.IsNullOrEmpty(SaveFilePath))
            {
                DoSavePublishScene();
            }
            else
            {
                // Publishing first uploads the scene's local contents on a worker thread. The
                // button is disabled so a second click cannot start another upload, and
                // DoSavePublishScene runs only after the upload succeeds.
                SaveButton.IsEnabled=false;
                StatusTxt.Text = "Uploading local content";
                Status.Visibility = System.Windows.Visibility.Visible;
                BackgroundWorker _bw = new BackgroundWorker();
                _bw.DoWork += _bw_DoWork;
                _bw.RunWorkerCompleted += _bw_RunWorkerCompleted;

                _bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Copies the form into the controller's scene metadata and starts the save; the result
        /// arrives later through the FileSaved event.
        /// </summary>
        private void DoSavePublishScene()
        {
            controller.EOSInformation.SceneMetadata.Name = TxSpaceName.Text;
            controller.EOSInformation.SceneMetadata.Description = TxSpaceDesc.Text;
            // The category list is rebuilt with exactly one entry: the selected category, or
            // "Miscellaneous" when the selection is not an EonCategory.
            controller.EOSInformation.SceneMetadata.Categories.Clear();
            controller.EOSInformation.SceneMetadata.Author = CreatorUserProfile.Instance.UserID.ToString();

            EonCategory cat = this.categoriesComboBox.SelectedItem as EonCategory;
            if (cat != null)
            {
                controller.EOSInformation.SceneMetadata.Categories.Add(cat.Name);
            }else{
                controller.EOSInformation.SceneMetadata.Categories.Add("Miscellaneous");
            }

            EonContentVersion version;
            // The content version is parsed from this assembly's version string.
            EonContentVersion.ParseString(Assembly.GetExecutingAssembly().GetName().Version.ToString(), out version);
            controller.EOSInformation.SceneMetadata.ContentVersion = version;

            controller.EOSInformation.SceneMetadata.LessonObjective = this.lessonobjectivetextbox.Text;
            controller.EOSInformation.SceneMetadata.Keywords = this.keywordsTextBox.Text;
            
            // Subscribed before SavePlan so the completion event is caught; controller_FileSaved
            // removes itself when it runs.
            controller.FileSaved += new CreatorEonController.FileSavedHandler(controller_FileSaved);

            Status.Visibility = System.Windows.Visibility.Visible;
            StatusTxt.Text = "Exporting Scene ...";
            controller.SavePlan();
        }

        /// <summary>
        /// Runs after the upload worker finishes. If the worker threw, Error is set and Result is
        /// not read; a false result means at least one content failed. Either case closes the
        /// dialog without saving.
        /// </summary>
        void _bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null || (!(bool)e.Result))
            {
                MessageBox.Show("Unable to upload some local contents, please try again later.", "Scene publishing failed");
                this.Close();
            }
            else
            {
                DoSavePublishScene();
            }

        }

        void _bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; the bool reaches _bw_RunWorkerCompleted through e.Result.
            e.Result = UploadLocalContent();
        }

        /// <summary>
        /// Returns true only when the failure count is zero, so one failed upload out of three
        /// gives false.
        /// </summary>
        private bool UploadLocalContent()
        {
            Dictionary<string, Model.LocalContentViewModel> contentCollection = controller.SceneObjectCollection.SceneLocalContents();

            string contentFailedtouploadname = string.Empty;
            if (UploadAllLocalContent(contentCollection, ref contentFailedtouploadname) != 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Handles the end of SavePlan and unsubscribes first, so one SavePlan triggers it once. On
        /// success it writes the .eos file, records the path as the current environment and, if an
        /// online option is checked, publishes. A failed save is turned into an exception so that
        /// it takes the same logging and message path as a write error.
        /// </summary>
        void controller_FileSaved(bool value, EoSInformation info)
        {
            controller.FileSaved -= new CreatorEonController.FileSavedHandler(controller_FileSaved);

            // -1 means no new remote ID; it stays -1 when nothing is published or publishing
            // fails.
            int NewRemoteID = -1;

            try
            {
                if (value)
                {                    
                    StatusTxt.Text = "Saving file ...";
                    
                    EoSFile eos = new EoSFile();
                    int contentSize;
                    eos.Save(info, SaveFilePath, out contentSize);
                    
                    // Later publish actions reuse this path through PublicRb_Checked.
                    controller.CurrentEnvironmentPath = SaveFilePath;

                    SaveSuccessed = true;

                    if (IsToPublish)
                    {
                        PublishSuccessed = DoPublishing(contentSize, out NewRemoteID);

                        if (!PublishSuccessed)
                        {
                            MessageBox.Show("The current scene is not published to LorveVio - 3D Library");
                        }
                    }
                    else
                    {
                        NewRemoteID = -1;
                        Status.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    throw new Exception("Failed to save plan.xml!");
                }
            }
            catch (Exception ex)
            {                
                log.Error("Fail to save file " + SaveFilePath + " with information from " + controller.EOSInformation, ex);
                MessageBox.Show("Unable to save file " + SaveFilePath + "\nPlease check you log for more information.", "Fail to save", MessageBoxButton.OK, MessageBoxImage.Error);
                Status.Visibility = System.Windows.Visibility.Hidden;
            }
            finally		
            {
                // A second save is needed only when a successful publish produced a remote ID that
                // differs from the stored one, so that the file on disk carries it. Example: the
                // stored ID is -1 and the upload returns 42, so RemoteID becomes 42 and SavePlan
                // runs again with controller_FileReSaved. An overwrite hands back the stored ID,
                // so the dialog just closes.
                if (PublishSuccessed && controller.EOSInformation.SceneMetadata.RemoteID != NewRemoteID && NewRemoteID != -1)
                {
                    controller.EOSInformation.SceneMetadata.RemoteID = NewRemoteID;
                    controller.FileSaved += new CreatorEonController.FileSavedHandler(controller_FileReSaved);
				    controller.SavePlan();
                }
                else
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Writes the file a second time after the remote ID was stored. Errors are only logged,
        /// and in every case the handler unsubscribes itself and closes the dialog.
        /// </summary>
        void controller_FileReSaved(bool value, EoSInformation info)
        {
            try
            {
                if (value)
                {
                    StatusTxt.Text = "Saving file ...";
                    EoSFile eos = new EoSFile();
                    eos.Save(info, SaveFilePath);

                    return;
                }
            }
            catch (Exception ex)
            {
                log.Error("Fail to save file " + SaveFilePath + " with information from " + controller.EOSInformation, ex);
            }
            finally
            {
                controller.FileSaved -= new CreatorEonController.FileSavedHandler(controller_FileReSaved);
                Close();
            }
        }

        /// <summary>
        /// Determine the privacy setting of the scene based on the widget the end user choose.
        /// </summary>
        /// <returns>The privacy setting for current scene.</returns>
        private PrivacySettingType PrivacySetting()
        {
            // The options are tested in the order public, shared link, private; if none is
            // checked, the result is MEMBER. Choosing private also sets IsScenePrivate.
            if (PublicRb.IsChecked.Value)
            {
                return PrivacySettingType.MEMBER;
            }

            if (SharedLinkRb.IsChecked.Value)
            {
                return PrivacySettingType.SHARED;
            }

            if (PrivateRb.IsChecked.Value)
            {
                IsScenePrivate = true;
                return PrivacySettingType.PRIVATE;
            }

            return PrivacySettingType.MEMBER;
        }

        /// <summary>
        /// Shows the new-or-update confirmation modally over this window and returns the mode the
        /// user picked.
        /// </summary>
        private PublishMode QueryPublishMode()
        {
            PublishingConfirmation newOrUpdateDialog = new PublishingConfirmation();
            newOrUpdateDialog.Owner = this;
            newOrUpdateDialog.ShowDialog();
            return newOrUpdateDialog.SelectionMode;
        }

        /// <summary>
        /// Returns true to upload a new copy and false to overwrite the existing remote scene. An
        /// overwrite happens only when three things hold: the scene already has a remote ID other
        /// than -1, the portal reports the current user as its owner, and the user does not pick
        /// NEW. A scene someone else published therefore always becomes a new copy.
        /// </summary>
        private bool CreateNewCopyScene()
        {
            if (controller.EOSInformation.SceneMetadata.RemoteID != -1)
            {
                bool isCorrectUserID = EEPortalServices.IsContentOwner(CreatorUserProfile.Instance.UserID, controller.EOSInformation.SceneMetadata.RemoteID);
                if (isCorrectUserID)
                {
                    PublishMode result = QueryPublishMode();
                    if (result == PublishMode.NEW)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
            else
                return true;
        }

        /// <summary>
        /// Create the metadata for the EEP
        /// </summary>
        /// <param name="savefilepath"></param>
        /// <param name="thumbnailpath"></param>
        /// <returns></returns>
        private AlnoRaContent CreateRemoteContentMetadata(string savefilepath, string thumbnailpath)
        {
            AlnoRaContent metadata = new AlnoRaContent();
            
            // Remote names come from the scene name, not the local file: scene "Lab" with a
            // snapshot named "snap.png" gives "Lab.eos" and "Lab.png".
            metadata.FileName = controller.EOSInformation.SceneMetadata.Name + ".eos";
            metadata.ThumbnailName = controller.EOSInformation.SceneMetadata.Name + Path.GetExtension(thumbnailpath);
                        
            metadata.Name = controller.EOSInformation.SceneMetadata.Name;
            metadata.Description = controller.EOSInformation.SceneMetadata.Description;
            metadata.Keyword = controller.EOSInformation.SceneMetadata.Keywords;
            metadata.Categories = new UploadService.EonCategoryCollection();

            metadata.ContentType = UploadService.ColiseumType.EON_SCENE;
                        
            metadata.LessonObjective = controller.EOSInformation.SceneMetadata.LessonObjective;
            metadata.LessonTarget = string.Empty;

            metadata.PrivacySetting = this.PrivacySetting();

            // The selected category is copied field by field into the upload service's own
            // category type; with no selection the list stays empty.
            EonCategory cat = this.categoriesComboBox.SelectedItem as EonCategory;
            if (cat != null)
            {
                UploadService.EonCategory fd = new UploadService.EonCategory();
                fd.ID = cat.ID;
                fd.Name = cat.Name;
                fd.ParentID = cat.ParentID;
                metadata.Categories.Add(fd);
            }

            return metadata;
        }

        /// <summary>
        /// Uploads the saved .eos file with its metadata and returns whether the portal accepted
        /// it. NewRemoteID receives the remote ID, and the share link is stored in _ShareLink.
        /// </summary>
        private bool DoPublishing(int contentsize, out int NewRemoteID)
        {
            StatusTxt.Text = "Publishing ...";

            string file = SaveFilePath;
            string thumbnail = controller.EOSInformation.CurrentSnapshotURL;

            bool result = false;
            FileStream fs = null;
            try
            {
                // The stream is opened before the ownership and mode checks and is closed in
                // finally whatever happens.
                fs = System.IO.File.OpenRead(file);

                AlnoRaContent metadata = CreateRemoteContentMetadata(file, thumbnail);
                metadata.FileSize = contentsize;
                metadata.UserID = CreatorUserProfile.Instance.UserID;

                // May ask the user, through a modal dialog, whether to overwrite the existing
                // remote scene.
                bool createnewcopyscene = CreateNewCopyScene();

                if (createnewcopyscene)
                {
                    result = EEPortalUploadServices.UploadCreatorContent(metadata, fs, out NewRemoteID, out _ShareLink);
                }
                else
                {
                    // An overwrite keeps the stored remote ID, which is handed back as
                    // NewRemoteID.
                    metadata.ID = controller.EOSInformation.SceneMetadata.RemoteID;
                    result = EEPortalUploadServices.OverwriteCreatorContent(metadata, fs, out _ShareLink);                    
                    NewRemoteID = metadata.ID; 
                }
            }
            catch (System.Exception e)
            {
                log.Error("Exception when uploading to EEP", e);
                NewRemoteID = -1;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            // An ID of -1 counts as failure even if the service call returned true.
            if (NewRemoteID == -1)
                result = false;

            return result;
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clears the displayed thumbnail image when the window unloads.
            PrimaryThumbnail.Source = null;
        }
        

        #region Content Uploading
        /// <summary>
        /// Upload all of the local content in the scene and update the scene accordingly. It also get the list of the name for unsuccessful upload.
        /// </summary>
        /// <param name="localcontentscene">The local content list from scene</param>
        /// <param name="contentlistfailedupload">The list of content name that failed to be uploaded</param>
        /// <returns>Number of content that failed to be uploaded</returns>
        private int UploadAllLocalContent(Dictionary<string, Model.LocalContentViewModel> localcontentscene, ref string contentlistfailedupload)
        {
            // Every entry is tried, even after a failure. Failed names are joined with commas: if
            // contents A and C fail, the string is "A,C" and the method returns 2. Each success
            // updates the scene objects to the uploaded content.
            int unsuccessfulupload = 0;
            contentlistfailedupload = string.Empty;

            log.Debug("Upload all local content before proceed with publishing");
            foreach (KeyValuePair<string, Model.LocalContentViewModel> kvp in localcontentscene)
            {
                EonLocalContent localmetadata = kvp.Value.ToEonLocalContent();
                log.Debug("Uploading automatically the following content : " + localmetadata.Name);

                if (!UploadContent(localmetadata))
                {
                    if (unsuccessfulupload == 0)
                        contentlistfailedupload = localmetadata.Name;
                    else
                        contentlistfailedupload += "," + localmetadata.Name;
                    unsuccessfulupload++;
                }
                else
                {
                    controller.SceneObjectCollection.UpdateSceneObjects(localmetadata);
                }
            }

            return unsuccessfulupload;
        }

        /// <summary>
        /// Perform upload for a given local content and update the mapping file with new uploaded content info if succesfull.
        /// </summary>
        /// <param name="localcontentviewmodel"></param>
        /// <returns>True if successfull, False otherwise.</returns>
        private bool UploadContent(EonLocalContent localmetadata)
        {
            // Each local content is uploaded as PRIVATE, whatever option the scene uses; on
            // success its metadata is stored locally for the current user.
            bool result = false;   // return success

            var uploader = new ContentUploader();
            result = uploader.UploadEOP(localmetadata, PrivacySettingType.PRIVATE);
            
            if (result)
            {
                RepositoryManager.Instance.SaveContentMetadataToLocalStorage_CurrentUserOnly(localmetadata);
            }

            return result;
        }

        /// <summary>
        /// Runs when the user checks the local option, and SaveButton_Click also calls it directly
        /// when no path is set yet.
        /// </summary>
        private void LocalRb_Checked(object sender, RoutedEventArgs e)
        {
            SaveButton.Label = "Save";

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = TxSpaceName.Text == string.Empty ? string.Empty : TxSpaceName.Text;
            dlg.DefaultExt = ".eos";
            dlg.Filter = "LorveVio Scene (*.eos)|*.eos";
            dlg.InitialDirectory = "Resources";

            bool? result = dlg.ShowDialog(this);

            if (result.HasValue && result.Value)
            {
                string fileName = dlg.FileName;

                // Fix the double \\ in the file path when persisted.
                SaveFilePath = fileName.Replace(@"\\", @"\");
                log.Debug("Save plan to " + SaveFilePath);
                // Re-entering SaveButton_Click now finds a path, checks the form again and goes on
                // to DoSavePublishScene.
                SaveButton_Click(null, null);
            }
            else
            {
                // Cancelling the picker closes the whole dialog, not just the picker.
                Close();
            }
        }

        /// <summary>
        /// Publishing needs a local file to upload. A scene with no current path gets a random .eos
        /// name in the temp folder; otherwise the current path is reused.
        /// </summary>
        private void PublicRb_Checked(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(controller.CurrentEnvironmentPath))
            {
                SaveFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".eos");
            }
            else
            {
                SaveFilePath = controller.CurrentEnvironmentPath;
            }

            SaveButton.Label = "Publish";

            log.Debug("Save plan to " + SaveFilePath);           
        }

        /// <summary>
        /// If any of the three online options is checked, the scene is also uploaded after it is
        /// saved.
        /// </summary>
        private bool IsToPublish { get { return PublicRb.IsChecked.Value || PrivateRb.IsChecked.Value || SharedLinkRb.IsChecked.Value; } }
        private bool IsToSaveLocally { get { return LocalRb.IsChecked.Value; } }
        /// <summary>
        /// True when any of the four save or publish options is checked.
        /// </summary>
        private bool IsPublishSaveOptionSelected { get { return PublicRb.IsChecked.Value || PrivateRb.IsChecked.Value || SharedLinkRb.IsChecked.Value || LocalRb.IsChecked.Value; } }
        #endregion
    }
}
