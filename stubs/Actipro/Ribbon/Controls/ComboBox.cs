// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.ComboBox: the WPF combo box.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class ComboBox : System.Windows.Controls.ComboBox
    {
    }
}
