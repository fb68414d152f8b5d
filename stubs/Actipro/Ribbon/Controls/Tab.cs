// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab: a WPF tab item
// headed by Label whose content is its groups, side by side.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// Shows its groups in a horizontal ItemsControl set as its content, and copies each new Label
    /// into Header.
    /// </summary>
    [ContentProperty("Items")]
    public class Tab : TabItem
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(Tab),
            new FrameworkPropertyMetadata(null, (d, e) => ((Tab)d).Header = e.NewValue));

        private readonly ItemsControl groups = new ItemsControl();

        public Tab()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            this.groups.ItemsPanel = new ItemsPanelTemplate(panel);
            this.Content = this.groups;
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public ItemCollection Items
        {
            get { return this.groups.Items; }
        }
    }
}
