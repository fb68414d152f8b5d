using System.Windows;
using System.Windows.Controls;
using log4net;
using LorveVio.SharedComponent.Quiz.ViewModels;

namespace LorveVio.SharedComponent.Quiz.Views
{
    /// <summary>
    /// A window to display a list of available annotations from which the user can choose one
    /// to associate with the question being created or edited.
    /// </summary>
    public partial class AnnotationAttachment : Window
    {
        public AnnotationAttachment()
        {
            // Buttons declared in the XAML have no handlers wired in this class.
            InitializeComponent();
        }
    }
}
