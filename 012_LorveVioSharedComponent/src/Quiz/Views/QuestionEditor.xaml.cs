/*
 * Editor window whose handler for the window closing looks for the quiz QuestionEditor view model
 * in its DataContext and calls SendResponse on it.
 */
using System.Windows;
using log4net;
using LorveVio.SharedComponent.Quiz.ViewModels;
using System.ComponentModel;

namespace LorveVio.SharedComponent.Quiz.Views
{
    public partial class QuestionEditor : Window
    {
        public QuestionEditor()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //On closing window, always send a response to unblock Interaction Service
            LorveVio.SharedComponent.Quiz.ViewModels.QuestionEditor vm = this.DataContext as LorveVio.SharedComponent.Quiz.ViewModels.QuestionEditor;
            // Closing is never cancelled here, and with any other DataContext nothing is sent.
            if (vm != null)
            {
                vm.SendResponse();
            }
        }
    }
}
