// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupGallery: a ribbon
// gallery shown in a popup menu.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class PopupGallery : RibbonGallery
    {
    }
}
