/*
 * Holds the metadata of one scene kept in a working directory and exposes its thumbnail path as a
 * property that raises change notifications. The constructor makes sure the directory exists and
 * starts with empty scene metadata and a placeholder image. LoadSceneMetadata swaps in metadata
 * read from a file and moves its source and thumbnail paths into the working directory. The
 * placeholder path is the marker that tells a real thumbnail from none.
 */
using System;
using Alvavel.Libs.Utilities;
using System.IO;
using CylaDor.ExperienceServices;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using CylaDor.ExperienceServices.CreatorServices;
using System.ComponentModel;
using log4net;
using System.Reflection;

namespace Alvavel.Libs.SceneFileManager
{
    public class EoSInformation : INotifyPropertyChanged
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string _WorkingDirectory;
        private EonLocalContent _Metadata;
        /// <summary>
        /// Resolved against the application base directory; the checks below compare it by exact
        /// string, so another spelling of the same path counts as a real thumbnail.
        /// </summary>
        static string defaultsnapshot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\Img\NoImageAvailable.png");

        public event PropertyChangedEventHandler PropertyChanged;

        public string CurrentSnapshotURL
        {
            get { 
                // After a failed LoadSceneMetadata, _Metadata is null and both get and set throw
                // NullReferenceException.
                return _Metadata.Thumbnail;
            }
            set {
                _Metadata.Thumbnail = value;
                this.OnPropertyChanged("CurrentSnapshotURL");
            }
        }

        public EoSInformation(string workingdirectory)
        {
            _WorkingDirectory = workingdirectory;
            if(!Directory.Exists(workingdirectory))
                Directory.CreateDirectory(workingdirectory);
            _Metadata = new EonLocalContent();
            _Metadata.Type = ContentType.Scene;
            CurrentSnapshotURL = defaultsnapshot;
        }

        public void ResetSnapshot()
        {
            CurrentSnapshotURL = defaultsnapshot;
        }


        public bool IsDefaultSnapshot()
        {
            return CurrentSnapshotURL == defaultsnapshot;
        }

        public string WorkingDirectory
        {
            get
            {
                return _WorkingDirectory;
            }
        }

        public EonLocalContent SceneMetadata {
            get {
                return _Metadata;
            }
        }

        internal bool LoadSceneMetadata(string filename)
        {
            // Replaces the whole metadata object; a null result is kept and makes the method
            // return false.
            _Metadata = LorveVio.Control.ContentRepository.Utility.LoadMetadataFromFile(filename);
            if (_Metadata != null)
            {
                // Only the file name survives; for example "C:\old\scene.eon" with working
                // directory "D:\work" becomes "D:\work\scene.eon".
                _Metadata.Source = Path.Combine(WorkingDirectory, Path.GetFileName(_Metadata.Source));
                // A blank thumbnail falls back to the placeholder; otherwise the file is expected
                // in the Snapshot subfolder.
                CurrentSnapshotURL = string.IsNullOrWhiteSpace(_Metadata.Thumbnail) ? defaultsnapshot :
                    Path.Combine(WorkingDirectory, "Snapshot", Path.GetFileName(_Metadata.Thumbnail));
            }
                
            return _Metadata != null;
        }

        #region INotifyPropertyChanged

        protected void OnPropertyChanged(String propertyName)
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Version 2.0 feature
        public bool IsThumbnailAvailable()
        {
            // True only for a non-blank path that is not the placeholder.
            return !string.IsNullOrWhiteSpace(CurrentSnapshotURL) && CurrentSnapshotURL != defaultsnapshot;
        }
        #endregion
    }
}
