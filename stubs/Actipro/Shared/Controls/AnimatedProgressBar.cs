// Stand-in for Actipro's ActiproSoftware.Windows.Controls.AnimatedProgressBar: the WPF progress bar.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls
{
    public class AnimatedProgressBar : ProgressBar
    {
    }
}
