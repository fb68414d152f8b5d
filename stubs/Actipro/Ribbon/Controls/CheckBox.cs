// Stand-in for Actipro's ActiproSoftware.Windows.Controls.Ribbon.Controls.CheckBox: a WPF check
// box with a Label; its Command receives a CheckableCommandParameter with the new state.
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    public class CheckBox : System.Windows.Controls.CheckBox
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(CheckBox),
            new FrameworkPropertyMetadata(null, (d, e) => ((CheckBox)d).Content = e.NewValue));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        protected override void OnClick()
        {
            this.OnToggle();
            this.RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            CommandRunner.Execute(this, new CheckableCommandParameter { IsChecked = this.IsChecked });
        }
    }
}
