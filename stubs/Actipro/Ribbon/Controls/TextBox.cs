// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.TextBox: a WPF text box
// that raises Click when the user presses Enter in it (unless it accepts returns).
using System.Windows;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class TextBox : System.Windows.Controls.TextBox
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(ExecuteRoutedEventHandler), typeof(TextBox));

        public event ExecuteRoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter && !this.AcceptsReturn)
            {
                this.RaiseEvent(new ExecuteRoutedEventArgs(ClickEvent, this));
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
