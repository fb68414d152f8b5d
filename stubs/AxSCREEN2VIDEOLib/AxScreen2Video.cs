// Stand-in for the screen-recorder ActiveX control AxSCREEN2VIDEOLib.AxScreen2Video (a host): the
// recorder is not available, so the control is a plain WinForms control that records nothing; on
// stop it writes a small placeholder video file where the recording was asked for.
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace AxSCREEN2VIDEOLib
{
    public class AxScreen2Video : Control, ISupportInitialize
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // The ASF header object's GUID, with which every .wmv file begins.
        private static readonly byte[] PlaceholderVideo = { 0x30, 0x26, 0xB2, 0x75, 0x8E, 0x66, 0xCF, 0x11, 0xA6, 0xD9, 0x00, 0xAA, 0x00, 0x62, 0xCE, 0x6C };

        private string fileName;

        /// <summary>
        /// The persisted state of the ActiveX control; kept, not read.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Starts a recording into fileName. Nothing is recorded in the stand-in.
        /// </summary>
        public void Start(string fileName)
        {
            this.fileName = fileName;
            log.Info("Screen recorder not available: recording to " + fileName + " starts, nothing is recorded");
        }

        /// <summary>
        /// Stops the recording: the file asked for in Start gets a placeholder video.
        /// </summary>
        public void Stop()
        {
            if (this.fileName == null)
            {
                log.Info("Screen recorder not available: stop requested, no recording was started");
                return;
            }
            File.WriteAllBytes(this.fileName, PlaceholderVideo);
            log.Info("Screen recorder not available: placeholder video written to " + this.fileName);
            this.fileName = null;
        }
    }
}
