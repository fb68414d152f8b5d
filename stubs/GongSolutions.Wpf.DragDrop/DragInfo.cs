// Stand-in for GongSolutions.Wpf.DragDrop.DragInfo: what the drag source hands to IDragSource.
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public class DragInfo
    {
        public DragInfo(object sourceItem)
        {
            this.SourceItem = sourceItem;
        }

        /// <summary>
        /// The list item under the mouse when the drag began (the element's DataContext outside a list).
        /// </summary>
        public object SourceItem { get; private set; }

        /// <summary>
        /// What is dragged; null means no drag.
        /// </summary>
        public object Data { get; set; }

        public DragDropEffects Effects { get; set; }
    }
}
