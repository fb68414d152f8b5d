/*
 * Code-behind that loads the image drag-drop adorner's XAML; its behavior comes from the base
 * class.
 */
namespace AlnoRa.View.UserControl
{
    public partial class ImageDragDropAdorner : LorveVio.SharedComponent.View.DragDropAdornerBase
    {
        #region Constructor

        public ImageDragDropAdorner()
        {
            InitializeComponent();
        }

        #endregion // Constructor
    }
}
