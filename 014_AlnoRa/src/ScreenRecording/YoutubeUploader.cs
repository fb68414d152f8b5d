using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Google.GData.Client;
using Google.GData.Client.ResumableUpload;
using log4net;

namespace AlnoRa.ScreenRecording
{
    /// <summary>
    /// Uploads a recorded video to the user's YouTube account. Progress and completion are
    /// reported through ProgressHandler and CompletionHandler, with the uploader as UserState.
    /// </summary>
    public class YoutubeUploader
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ResumableUploader _Uploader;

        public event AsyncOperationCompletedEventHandler CompletionHandler;

        public event AsyncOperationProgressEventHandler ProgressHandler;

        public YoutubeUploader()
        {
            _Uploader = new ResumableUploader();
            _Uploader.AsyncOperationCompleted += (sender, e) =>
            {
                if (CompletionHandler != null)
                {
                    CompletionHandler(this, e);
                }
            };
            _Uploader.AsyncOperationProgress += (sender, e) =>
            {
                if (ProgressHandler != null)
                {
                    ProgressHandler(this, e);
                }
            };
        }

        /// <summary>
        /// The YouTube categories a video can be filed under.
        /// </summary>
        public static IEnumerable<string> RetrieveYoutubeCategories()
        {
            return new List<string>() { "Autos", "Comedy", "Education", "Entertainment", "Film", "Games", "Howto", "Music", "News", "Nonprofit", "People", "Animals", "Tech", "Sports", "Travel" };
        }

        /// <summary>
        /// Reads the id of the uploaded video from the entry the service answers with.
        /// </summary>
        public static string RetrieveYoutubeVideoID(Stream response)
        {
            XDocument entry = XDocument.Load(response);
            foreach (XElement element in entry.Descendants())
            {
                if (element.Name.LocalName == "videoid")
                {
                    return element.Value;
                }
            }
            return String.Empty;
        }

        public void UploadVideo(UserInfo user, VideoContentInfo video)
        {
            log.Info("Uploading " + video.SourceFileName + " to the YouTube account " + user.YoutubeAccount);
            _Uploader.InsertAsync(user.Credentials, video.SourceFileName, this);
        }

        public void CancelUpload()
        {
            _Uploader.CancelAsync(this);
        }
    }
}
