// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.RadioButton: a WPF
// radio button with a Label.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class RadioButton : System.Windows.Controls.RadioButton
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(RadioButton),
            new FrameworkPropertyMetadata(null, (d, e) => ((RadioButton)d).Content = e.NewValue));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
    }
}
