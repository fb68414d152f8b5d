// Stand-in for GongSolutions.Wpf.DragDrop.DragDrop: attached properties that hook WPF drag and
// drop of an element (usually an ItemsControl) to IDragSource / IDropTarget handlers.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DragDrop
    {
        private const string DataFormat = "GongSolutions.Wpf.DragDrop";

        public static readonly DependencyProperty IsDragSourceProperty =
            DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, IsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty =
            DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDrop), new UIPropertyMetadata(false, IsDropTargetChanged));

        /// <summary>
        /// The IDragSource to ask; without it the item under the mouse is dragged as it is.
        /// </summary>
        public static readonly DependencyProperty DragHandlerProperty =
            DependencyProperty.RegisterAttached("DragHandler", typeof(IDragSource), typeof(DragDrop));

        /// <summary>
        /// The IDropTarget to ask; without it the element's DataContext is asked if it is one.
        /// </summary>
        public static readonly DependencyProperty DropHandlerProperty =
            DependencyProperty.RegisterAttached("DropHandler", typeof(IDropTarget), typeof(DragDrop));

        private static Point dragStartPosition;
        private static object dragSourceItem;
        private static bool dragPending;
        private static Adorner dropTargetAdorner;

        public static bool GetIsDragSource(UIElement target) { return (bool)target.GetValue(IsDragSourceProperty); }
        public static void SetIsDragSource(UIElement target, bool value) { target.SetValue(IsDragSourceProperty, value); }
        public static bool GetIsDropTarget(UIElement target) { return (bool)target.GetValue(IsDropTargetProperty); }
        public static void SetIsDropTarget(UIElement target, bool value) { target.SetValue(IsDropTargetProperty, value); }
        public static IDragSource GetDragHandler(UIElement target) { return (IDragSource)target.GetValue(DragHandlerProperty); }
        public static void SetDragHandler(UIElement target, IDragSource value) { target.SetValue(DragHandlerProperty, value); }
        public static IDropTarget GetDropHandler(UIElement target) { return (IDropTarget)target.GetValue(DropHandlerProperty); }
        public static void SetDropHandler(UIElement target, IDropTarget value) { target.SetValue(DropHandlerProperty, value); }

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
                element.PreviewMouseMove += DragSource_PreviewMouseMove;
            }
            else
            {
                element.PreviewMouseLeftButtonDown -= DragSource_PreviewMouseLeftButtonDown;
                element.PreviewMouseMove -= DragSource_PreviewMouseMove;
            }
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            if ((bool)e.NewValue)
            {
                element.AllowDrop = true;
                element.PreviewDragEnter += DropTarget_PreviewDragOver;
                element.PreviewDragOver += DropTarget_PreviewDragOver;
                element.PreviewDragLeave += DropTarget_PreviewDragLeave;
                element.PreviewDrop += DropTarget_PreviewDrop;
            }
            else
            {
                element.AllowDrop = false;
                element.PreviewDragEnter -= DropTarget_PreviewDragOver;
                element.PreviewDragOver -= DropTarget_PreviewDragOver;
                element.PreviewDragLeave -= DropTarget_PreviewDragLeave;
                element.PreviewDrop -= DropTarget_PreviewDrop;
            }
        }

        private static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = (UIElement)sender;
            FrameworkElement container;
            dragSourceItem = ItemUnder(element, e.OriginalSource as DependencyObject, out container);
            dragStartPosition = e.GetPosition(element);
            // Clicks on a scroll bar do not start a drag.
            dragPending = FindAncestor<System.Windows.Controls.Primitives.ScrollBar>(e.OriginalSource as DependencyObject) == null;
        }

        private static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            if (!dragPending || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Vector moved = e.GetPosition(element) - dragStartPosition;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            dragPending = false;
            var dragInfo = new DragInfo(dragSourceItem);
            IDragSource handler = GetDragHandler(element);
            if (handler != null)
            {
                handler.StartDrag(dragInfo);
            }
            else
            {
                // Without a DragHandler, only the single item under the mouse is dragged, with
                // Copy and Move allowed. The library's default drag handler instead carries all
                // the selected items when more than one is selected.
                dragInfo.Data = dragInfo.SourceItem;
                dragInfo.Effects = DragDropEffects.Copy | DragDropEffects.Move;
            }

            if (dragInfo.Data != null && dragInfo.Effects != DragDropEffects.None)
            {
                var data = new DataObject(DataFormat, dragInfo.Data);
                System.Windows.DragDrop.DoDragDrop(element, data, dragInfo.Effects);
            }
        }

        private static DropInfo CreateDropInfo(UIElement element, DragEventArgs e, out FrameworkElement container)
        {
            object data = e.Data.GetDataPresent(DataFormat) ? e.Data.GetData(DataFormat) : e.Data;
            object targetItem = ItemUnder(element, e.OriginalSource as DependencyObject, out container);
            return new DropInfo(data, targetItem);
        }

        private static void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            var element = (UIElement)sender;
            FrameworkElement container;
            DropInfo dropInfo = CreateDropInfo(element, e, out container);
            // With no DropHandler set, only a DataContext that implements IDropTarget is asked.
            // Otherwise the effects stay None and the drop is refused, whereas the library falls
            // back to its default drop handler, which inserts the dragged items into the target's
            // items source.
            IDropTarget handler = GetDropHandler(element) ?? DataContextOf(element) as IDropTarget;
            if (handler != null)
            {
                handler.DragOver(dropInfo);
            }

            e.Effects = dropInfo.Effects;
            ShowAdorner(dropInfo.Effects == DragDropEffects.None ? null : dropInfo.DropTargetAdorner, container ?? element);
            e.Handled = true;
        }

        private static void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
        {
            ShowAdorner(null, null);
            e.Handled = true;
        }

        private static void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            var element = (UIElement)sender;
            FrameworkElement container;
            DropInfo dropInfo = CreateDropInfo(element, e, out container);
            IDropTarget handler = GetDropHandler(element) ?? DataContextOf(element) as IDropTarget;
            ShowAdorner(null, null);
            if (handler != null)
            {
                handler.DragOver(dropInfo);
                // A drop the target refuses while dragging is not handed on.
                if (dropInfo.Effects != DragDropEffects.None)
                {
                    handler.Drop(dropInfo);
                }
            }
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private static void ShowAdorner(Type adornerType, UIElement target)
        {
            if (dropTargetAdorner != null)
            {
                if (adornerType != null && dropTargetAdorner.GetType() == adornerType && dropTargetAdorner.AdornedElement == target)
                {
                    return;
                }
                AdornerLayer oldLayer = AdornerLayer.GetAdornerLayer(dropTargetAdorner.AdornedElement);
                if (oldLayer != null)
                {
                    oldLayer.Remove(dropTargetAdorner);
                }
                dropTargetAdorner = null;
            }

            if (adornerType != null && target != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(target);
                if (layer != null)
                {
                    dropTargetAdorner = (Adorner)Activator.CreateInstance(adornerType, target);
                    layer.Add(dropTargetAdorner);
                }
            }
        }

        /// <summary>
        /// The item of the ItemsControl container that holds source, or the element's DataContext.
        /// </summary>
        private static object ItemUnder(UIElement element, DependencyObject source, out FrameworkElement container)
        {
            container = null;
            var itemsControl = element as ItemsControl;
            if (itemsControl != null && source != null)
            {
                DependencyObject current = source;
                while (current != null && current != element)
                {
                    object item = itemsControl.ItemContainerGenerator.ItemFromContainer(current);
                    if (item != DependencyProperty.UnsetValue)
                    {
                        container = current as FrameworkElement;
                        return item;
                    }
                    current = ParentOf(current);
                }
            }
            return DataContextOf(element);
        }

        private static object DataContextOf(UIElement element)
        {
            var frameworkElement = element as FrameworkElement;
            return frameworkElement != null ? frameworkElement.DataContext : null;
        }

        private static DependencyObject ParentOf(DependencyObject current)
        {
            if (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(current);
            }
            return LogicalTreeHelper.GetParent(current);
        }

        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            while (current != null && !(current is T))
            {
                current = ParentOf(current);
            }
            return current as T;
        }
    }
}
