using System.Windows.Controls;

namespace LorveVio.SharedComponent.View
{
    /// <summary>
    /// Base of the visuals shown under the mouse while an item is dragged. The dragged item is the
    /// DataContext; a derived adorner lays it out in its own XAML.
    /// </summary>
    public class DragDropAdornerBase : UserControl
    {
    }
}
