/*
 * Declares two data holders used for video upload: VideoContentInfo with the video's metadata,
 * privacy flag and source file, and UserInfo pairing GData credentials with a YouTube account
 * name.
 */
using System.Windows.Resources;
using log4net;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Web;
using Google.GData.Client;

namespace AlnoRa.ScreenRecording
{
    //Video object containing appropriate fields for upload
    public class VideoContentInfo
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Tags { get; set; }
        public string KeyWords { get; set; }
        public string MediaCategory { get; set; }
        /// <summary>
        /// The only non-text field; every other VideoContentInfo property is a string.
        /// </summary>
        public bool Private { get; set; }
        public string SourceFileName { get; set; }
    }


    public class UserInfo
    {
        public GDataCredentials Credentials { get; set; }
        public string YoutubeAccount { get; set; }        
    }

   
}
