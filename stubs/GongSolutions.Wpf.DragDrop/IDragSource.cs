// Stand-in for GongSolutions.Wpf.DragDrop.IDragSource: decides what a drag carries.
namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragSource
    {
        /// <summary>
        /// Called when a drag starts; leaving Data null cancels the drag.
        /// </summary>
        void StartDrag(DragInfo dragInfo);
    }
}
