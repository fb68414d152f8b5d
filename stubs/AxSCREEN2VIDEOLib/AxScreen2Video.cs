// Stand-in for the screen-recorder ActiveX control AxSCREEN2VIDEOLib.AxScreen2Video (a host): the
// recorder is not available, so the control is a plain WinForms control that records nothing and
// writes no video file.
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace AxSCREEN2VIDEOLib
{
    public class AxScreen2Video : Control, ISupportInitialize
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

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
        /// Stops a recording. No recording runs in the stand-in, so no file is written.
        /// </summary>
        public void Stop()
        {
            log.Info("Screen recorder not available: stop requested, no video written");
        }
    }
}
