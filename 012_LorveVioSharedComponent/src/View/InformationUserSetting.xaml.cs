using System.Windows;

namespace LorveVio.SharedComponent.View
{
    /// <summary>
    /// Interaction logic for InformationUserSetting.xaml: a message (LabelMessage) with an
    /// optional "do not show again" choice (DontShowMessage), filled in by Globals.showCustomMessage.
    /// </summary>
    public partial class InformationUserSetting : Window
    {
        public InformationUserSetting()
        {
            InitializeComponent();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
