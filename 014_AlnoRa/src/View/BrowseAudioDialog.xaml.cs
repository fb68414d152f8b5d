/*
 * Lets the user pick an audio clip for the EONAudio passed in, and writes the chosen clip's path,
 * source and name back into that object before closing. On load, one background worker fetches the
 * online clips for the object's main category and keeps only those whose expected file is not
 * already on disk. Its completion starts a second worker that loads local audio metadata, wraps
 * each entry as a SoundMedia marked local, and shows the local items followed by the online ones.
 * Item buttons get their commands as they load. Select copies the details at once, and Download
 * first imports the clip in the background and then copies them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using AlnoRa.Model;
using Microsoft.Practices.Prism.Commands;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using GongSolutions.Wpf.DragDrop;
using AlnoRa.Model.Media;
using CylaDor.ExperienceServices.CreatorServices;
using CylaDor.ExperienceServices;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.Control.ContentRepository;
using Configurations = LorveVio.Control.ContentRepository.Configurations;

namespace AlnoRa.View
{
    /// <summary>
    /// An EonMedia entry in the list, flagged with whether a local copy exists.
    /// </summary>
    public class SoundMedia : EonMedia
    {
        private bool _IsLocal;

        public bool IsLocal
        {
            get { return _IsLocal; }
            set { _IsLocal = value; }
        }

        /// <summary>
        /// Set only for entries built from local metadata; entries from the online list leave it
        /// null.
        /// </summary>
        private string _LocalFilename;

        public string LocalFilename
        {
            get { return _LocalFilename; }
            set { _LocalFilename = value; }
        }
    }


    public partial class BrowseAudioDialog : RibbonWindow
    {

        /// <summary>
        /// The caller's object is changed in place. Nothing is written unless an item is selected
        /// or a download succeeds.
        /// </summary>
        private EONAudio _AudioObject;
        public EONAudio AudioObject
        {
            get { return _AudioObject; }
            set { _AudioObject = value; }
        }

        /// <summary>
        /// Both commands are created in the constructor and attached to buttons in
        /// SelectButtonLoaded and DownloadButtonLoaded.
        /// </summary>
        private ICommand SelectAudioCommand;
        private ICommand DownloadAudioCommand;

        public BrowseAudioDialog(EONAudio audio)
        {
            _AudioObject = audio;
            InitializeComponent();
            SelectAudioCommand = new DelegateCommand<object>(SelectAudioCommandExecute);
            DownloadAudioCommand = new DelegateCommand<object>(DownloadAudioCommandExecute);
        }

        /// <summary>
        /// Dispatches on the runtime type of the command parameter. For an EonLocalContent, the
        /// path is resolved under AudiosPath. For a SoundMedia, a local file name is used when one
        /// is known. For any other type, nothing is written and the dialog stays open.
        /// </summary>
        private void SelectAudioCommandExecute(object obj)
        {
            if (obj is EonLocalContent)
            {
                EonLocalContent audio = obj as EonLocalContent;
                if (audio != null)
                {
                    _AudioObject.Path = Path.Combine(Configurations.AudiosPath, audio.Filename);
                    _AudioObject.Source = audio.Source;
                    _AudioObject.Name = audio.Name;

                    this.Close();
                }
            }
            else if (obj is SoundMedia)
            {
                SoundMedia onlineaudio= obj as SoundMedia;
                if (onlineaudio != null)
                {
                    // A local entry with a LocalFilename uses it. Otherwise the name follows the
                    // "EEP.<ID>.<name><ext>" pattern used by the load check and the download: ID
                    // 42, MediaName "Rain.mp3" and a URL ending "rain.wav" give "EEP.42.Rain.wav".
                    string Filename = Path.Combine(Configurations.AudiosPath, onlineaudio.IsLocal && onlineaudio.LocalFilename != null ? onlineaudio.LocalFilename : "EEP." + onlineaudio.ID + "." + Path.GetFileNameWithoutExtension(onlineaudio.MediaName) + Path.GetExtension(onlineaudio.MediaURL));
                    _AudioObject.Path = Filename;
                    _AudioObject.Source = onlineaudio.MediaURL;
                    _AudioObject.Name = onlineaudio.MediaName;

                    this.Close();
                }
            }

           
        }

        /// <summary>
        /// The clicked item goes to the worker as its argument, and the loading box stays visible
        /// until the completion handler hides it or closes the dialog.
        /// </summary>
        private void DownloadAudioCommandExecute(object obj)
        {

            SoundMedia media = obj as SoundMedia;

            System.ComponentModel.BackgroundWorker downloadworker = new System.ComponentModel.BackgroundWorker();
            downloadworker.DoWork += new System.ComponentModel.DoWorkEventHandler(downloadworker_DoWork);
            downloadworker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(downloadworker_RunWorkerCompleted);
            OnlineLoadingMsg.Text = "Downloading...";
            OnlineLoadingBox.Visibility = System.Windows.Visibility.Visible;
            downloadworker.RunWorkerAsync(media);

        }

        /// <summary>
        /// A BackgroundWorker started from the UI thread raises this on that thread, so UI access
        /// here is allowed. A null Result means the import returned false, and in that case e.Error
        /// is null when it is logged.
        /// </summary>
        void downloadworker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && e.Result != null)
            {
                EonLocalContent downloadedAudio = e.Result as EonLocalContent;

                // Metadata is saved before the object is updated, so the clip is listed as local
                // the next time the dialog loads.
                LorveVio.Control.ContentRepository.RepositoryManager.Instance.SaveContentMetadataToLocalStorage(downloadedAudio);
                _AudioObject.Path = Path.Combine(Configurations.AudiosPath, downloadedAudio.Filename);
                _AudioObject.Source = downloadedAudio.Source;
                _AudioObject.Name = downloadedAudio.Name;
                this.Close();
            }
            else
            {
                log.Error("Unable to download audio", e.Error);
                OnlineLoadingBox.Visibility = System.Windows.Visibility.Collapsed;
                MessageBox.Show("Unable to download audio.");
            }
        }

        /// <summary>
        /// Runs on a worker thread. It builds the local content record with the same
        /// "EEP.&lt;ID&gt;.&lt;name&gt;&lt;ext&gt;" file name, and sets Result to null when the
        /// import reports failure.
        /// </summary>
        void downloadworker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            EonMedia mediaaudio = e.Argument as EonMedia;
         
            EonLocalContent content = new EonLocalContent();
            content.Name = mediaaudio.MediaName;
            // The category comes from the audio object's metadata, which is expected to be a
            // LocalContentViewModel.
            content.Categories = new List<string>() { (_AudioObject.ObjectMetadata as LocalContentViewModel).MainCategory };
            content.Filename = "EEP." + mediaaudio.ID + "." + Path.GetFileNameWithoutExtension(mediaaudio.MediaName) + Path.GetExtension(mediaaudio.MediaURL);
            content.RemoteID = mediaaudio.ID;
            content.Source = mediaaudio.MediaURL;
            content.Content_Length = mediaaudio.FileSize;
            content.Type = LorveVio.Control.ContentRepository.Models.ContentType.Audio;
            if (RepositoryManager.Instance.ImportContentToLocalStorage(content))
                e.Result = content;
            else
                e.Result = null;


        }

        #region UIBinding

        /// <summary>
        /// One shared logger for the class, named after the declaring type.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger
                (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

 
       


        #region event handler

        /// <summary>
        /// The two workers are chained, so the local load starts only after the online fetch
        /// completes and the list is filled once, from both results.
        /// </summary>
        private void RibbonWindow_Loaded(object sd, RoutedEventArgs arg)
        {
            CategoryName.Text = (_AudioObject.ObjectMetadata as LocalContentViewModel).MainCategory;


            BackgroundWorker bgworker = new BackgroundWorker();
            bgworker.DoWork += (sender, e) =>
            {
                // The category id is 0 when no profile category matches the name.
                int selectedCategory_id = GetCatIDFromName((_AudioObject.ObjectMetadata as LocalContentViewModel).MainCategory);

                var audios = CylaDor.ExperienceServices.EEPortalServices.GetMusicListByEON(selectedCategory_id);

                List<SoundMedia> tmplist = new List<SoundMedia>();
                foreach (var p in audios)
                {
                    SoundMedia soundmedia = new SoundMedia();
                    soundmedia.ID = p.ID;
                    soundmedia.Categories = p.Categories;
                    soundmedia.DateModified = p.DateModified;
                    soundmedia.Description = p.Description;
                    soundmedia.FileSize = p.FileSize;
                    soundmedia.MediaFormat = p.MediaFormat;
                    soundmedia.MediaName = p.MediaName;
                    soundmedia.MediaURL = p.MediaURL;
                    soundmedia.ThumbnailURL = p.ThumbnailURL;
                    soundmedia.UserID = p.UserID;
                    // Online clips whose file already exists are left out here. Downloaded clips
                    // appear through the local metadata instead.
                    var filepath = Path.Combine(Configurations.AudiosPath, "EEP." + soundmedia.ID + "." + Path.GetFileNameWithoutExtension(soundmedia.MediaName) + Path.GetExtension(soundmedia.MediaURL));
                    if (File.Exists(filepath))
                        soundmedia.IsLocal = true;
                    else
                        soundmedia.IsLocal = false;

                    if (!soundmedia.IsLocal)
                        tmplist.Add(soundmedia);

                }

                e.Result = tmplist;
            };

            bgworker.RunWorkerCompleted += (sender, e) =>
            {


                if (e.Error != null)
                {
                    log.Error("Unable to retrieve online audio list", e.Error);
                }

                // When the online fetch fails, the list is null and only local items are shown.
                List<SoundMedia> _serverlist = e.Error == null ? e.Result as List<SoundMedia> : null;

                BackgroundWorker bgworkerlocal = new BackgroundWorker();
                bgworkerlocal.DoWork += (sender1, e1) =>
                {
                    e1.Result = LorveVio.Control.ContentRepository.RepositoryManager.Instance.LoadAllAudioMetadataFromLocalStorage();
                };

                bgworkerlocal.RunWorkerCompleted += (sender1, e1) =>
                {

                    if (e1.Error != null)
                    {
                        log.Error("Unable to retrieve local audio list", e1.Error);
                    }

                    // When the local load fails, an empty list lets the online items still be
                    // shown.
                    List<EonLocalContent> locallist = e1.Error == null ? e1.Result as List<EonLocalContent> : new List<EonLocalContent>();
                    var temp = new List<SoundMedia>();
                    foreach (EonLocalContent c in locallist)
                    {
                        SoundMedia tmp = new SoundMedia();
                        tmp.ID = c.RemoteID;
                        tmp.Description = c.Description;
                        tmp.FileSize = c.Content_Length;
                        tmp.MediaFormat = EonMediaFormat.Audio;
                        tmp.MediaName = c.Name;
                        tmp.MediaURL = c.Source;
                        int usr_id = 0;
                        // TryParse leaves 0 when Author is not a number.
                        int.TryParse(c.Author, out usr_id);
                        tmp.UserID = usr_id;
                        tmp.IsLocal = true;
                        tmp.LocalFilename = c.Filename;
                        temp.Add(tmp);

                    }

                    // Local items come first, followed by the online items that are not yet
                    // downloaded.
                    if (_serverlist != null && _serverlist.Count > 0)
                        temp.AddRange(_serverlist);

                    OnlineAudios.ItemsSource = temp;
                    OnlineLoadingBox.Visibility = System.Windows.Visibility.Collapsed;

                };
                bgworkerlocal.RunWorkerAsync();
            };

            bgworker.RunWorkerAsync();

        }



        #endregion


        /// <summary>
        /// Returns the ID of the first category whose name matches exactly, or 0 when none matches.
        /// </summary>
        private int GetCatIDFromName(string _name)
        {
            var catids = (from cat in Controller.CreatorUserProfile.Instance.CategoryList
                          where cat.Name == _name
                          select cat.ID).ToList();
            if (catids != null && catids.Count > 0)
                return catids.First();

            else
                return 0;
        }

        private void SelectButtonLoaded(object sender, RoutedEventArgs e)
        {
            // The sender must be a ribbon Button, and the same command instance is shared by every
            // item's button.
            Button b = sender as Button;
            b.Command = SelectAudioCommand;
        }
        private void DownloadButtonLoaded(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            b.Command = DownloadAudioCommand;
        }
        #endregion
    }
}
