// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Input command parameters: what
// a ribbon check box or gallery hands to its Command.
namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// Given by a check box: its state after the click.
    /// </summary>
    public class CheckableCommandParameter
    {
        public bool? IsChecked { get; set; }
    }

    public class ValueCommandParameter<T>
    {
        public T Value { get; set; }
    }

    /// <summary>
    /// Given by a gallery: the clicked item.
    /// </summary>
    public class ObjectValueCommandParameter : ValueCommandParameter<object>
    {
    }
}
