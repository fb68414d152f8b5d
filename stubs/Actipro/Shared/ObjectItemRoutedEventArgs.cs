// Stand-in for Actipro's ActiproSoftware.Windows.ObjectItemRoutedEventArgs: a routed event that
// names the item (e.g. the gallery item) it is about.
using System.Windows;

namespace ActiproSoftware.Windows
{
    public delegate void ObjectItemRoutedEventHandler(object sender, ObjectItemRoutedEventArgs e);

    public class ObjectItemRoutedEventArgs : RoutedEventArgs
    {
        public ObjectItemRoutedEventArgs(RoutedEvent routedEvent, object source, object item)
            : base(routedEvent, source)
        {
            this.Item = item;
        }

        public object Item { get; private set; }
    }
}
