// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase:
// a WPF button with a Label (shown as its content) whose Click carries ExecuteRoutedEventArgs.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    public class ControlBase : System.Windows.Controls.Button
    {
        public static readonly new RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(ExecuteRoutedEventHandler), typeof(ControlBase));

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ControlBase),
            new FrameworkPropertyMetadata(null, OnLabelChanged));

        public new event ExecuteRoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        internal void PerformClick()
        {
            if (this.IsEnabled)
            {
                this.OnClick();
            }
        }

        /// <summary>
        /// Raises Click, then the WPF button's own click (which runs Command with CommandParameter).
        /// </summary>
        protected override void OnClick()
        {
            this.RaiseEvent(new ExecuteRoutedEventArgs(ClickEvent, this));
            base.OnClick();
        }

        private static void OnLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ControlBase)d).Content = e.NewValue;
        }
    }
}
