// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.RibbonGallery: a WPF
// list box whose item clicks raise ItemClick and run Command with an ObjectValueCommandParameter.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// When the left button is released over an item, walks up from the clicked element to its
    /// ListBoxItem, raises ItemClick with that item and hands it to CommandRunner.Execute in an
    /// ObjectValueCommandParameter.
    /// </summary>
    public class RibbonGallery : ListBox, ICommandSource
    {
        public static readonly RoutedEvent ItemClickEvent = EventManager.RegisterRoutedEvent("ItemClick", RoutingStrategy.Bubble, typeof(ObjectItemRoutedEventHandler), typeof(RibbonGallery));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(RibbonGallery));

        public event ObjectItemRoutedEventHandler ItemClick
        {
            add { AddHandler(ItemClickEvent, value); }
            remove { RemoveHandler(ItemClickEvent, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        object ICommandSource.CommandParameter
        {
            get { return null; }
        }

        IInputElement ICommandSource.CommandTarget
        {
            get { return null; }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            DependencyObject current = e.OriginalSource as DependencyObject;
            while (current != null && current != this && !(current is ListBoxItem))
            {
                current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
            }

            var container = current as ListBoxItem;
            if (container == null)
            {
                return;
            }
            object item = this.ItemContainerGenerator.ItemFromContainer(container);
            if (item == DependencyProperty.UnsetValue)
            {
                return;
            }

            this.RaiseEvent(new ObjectItemRoutedEventArgs(ItemClickEvent, this, item));
            CommandRunner.Execute(this, new ObjectValueCommandParameter { Value = item });
        }
    }
}
