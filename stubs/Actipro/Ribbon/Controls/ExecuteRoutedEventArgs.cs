// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs:
// the arguments of a ribbon control's Click.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public delegate void ExecuteRoutedEventHandler(object sender, ExecuteRoutedEventArgs e);

    public class ExecuteRoutedEventArgs : RoutedEventArgs
    {
        public ExecuteRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }
    }
}
