// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu: its items stacked
// top to bottom, as in a popup menu.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class Menu : ItemsControl
    {
    }
}
