// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.Group: a WPF group box
// headed by Label holding its controls side by side.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    [ContentProperty("Items")]
    public class Group : GroupBox
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(Group),
            new FrameworkPropertyMetadata(null, (d, e) => ((Group)d).Header = e.NewValue));

        private readonly ItemsControl controls = new ItemsControl();

        public Group()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            this.controls.ItemsPanel = new ItemsPanelTemplate(panel);
            this.Content = this.controls;
            this.Margin = new Thickness(2, 0, 2, 0);
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public ItemCollection Items
        {
            get { return this.controls.Items; }
        }
    }
}
