// Stand-in for GongSolutions.Wpf.DragDrop.IDropTarget: accepts or refuses what is dragged over it.
namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        /// <summary>
        /// Called while dragging over the target; set Effects (and DropTargetAdorner) to accept.
        /// </summary>
        void DragOver(DropInfo dropInfo);

        void Drop(DropInfo dropInfo);
    }
}
