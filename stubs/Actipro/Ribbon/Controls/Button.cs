// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.Button: a ribbon button.
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class Button : ControlBase
    {
    }
}
