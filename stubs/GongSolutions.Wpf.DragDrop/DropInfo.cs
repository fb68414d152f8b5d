// Stand-in for GongSolutions.Wpf.DragDrop.DropInfo: what the drop target hands to IDropTarget.
using System;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public class DropInfo
    {
        public DropInfo(object data, object targetItem)
        {
            this.Data = data;
            this.TargetItem = targetItem;
            this.Effects = DragDropEffects.None;
        }

        /// <summary>
        /// The dragged object (DragInfo.Data), or the IDataObject for data from outside.
        /// </summary>
        public object Data { get; private set; }

        /// <summary>
        /// The list item under the mouse, or the element's DataContext outside a list.
        /// </summary>
        public object TargetItem { get; private set; }

        /// <summary>
        /// Adorner type shown over the target while dragging, e.g. DropTargetAdorners.Highlight.
        /// </summary>
        public Type DropTargetAdorner { get; set; }

        /// <summary>
        /// None (the default) refuses the drop.
        /// </summary>
        public DragDropEffects Effects { get; set; }
    }
}
