// Stand-in for GongSolutions.Wpf.DragDrop.DropTargetAdorners: the adorner types a drop target can ask for.
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DropTargetAdorners
    {
        public static Type Highlight
        {
            get { return typeof(DropTargetHighlightAdorner); }
        }
    }

    /// <summary>
    /// Draws a highlighted frame over the element under the mouse.
    /// </summary>
    public class DropTargetHighlightAdorner : Adorner
    {
        public DropTargetHighlightAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            this.IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var rect = new Rect(this.AdornedElement.RenderSize);
            var pen = new Pen(SystemColors.HighlightBrush, 2);
            var fill = new SolidColorBrush(Color.FromArgb(0x40, SystemColors.HighlightColor.R, SystemColors.HighlightColor.G, SystemColors.HighlightColor.B));
            drawingContext.DrawRoundedRectangle(fill, pen, rect, 2, 2);
        }
    }
}
