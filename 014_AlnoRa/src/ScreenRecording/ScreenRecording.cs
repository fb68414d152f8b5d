/*
 * Constructs the user control, and InitializeComponent creates its hosted ActiveX control.
 */
using System.Windows.Forms;

namespace AlnoRa.ScreenRecording
{
    public partial class ScreenRecording : UserControl
    {
        public ScreenRecording()
        {
            InitializeComponent();
        }
    }
}
