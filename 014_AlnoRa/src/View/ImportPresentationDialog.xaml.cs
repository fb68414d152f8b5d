using AlnoRa.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace AlnoRa.View
{
    /// <summary>
    /// Interaction logic for ImportPresentationDialog.xaml
    /// </summary>
    public partial class ImportPresentationDialog : Window
    {
        /// <summary>
        /// Initializes a new instance of the ImportPresentationDialog class.
        /// </summary>
        public ImportPresentationDialog()
        {
            InitializeComponent();
                                                           
            // DataContext is read on Loaded rather than in the constructor, so a view model
            // assigned after construction is still initialized. Without one, nothing is
            // initialized.
            Loaded += (sender, e) =>
            {
                ImportPresentationDialogViewModel dialogVIewModel = this.DataContext as ImportPresentationDialogViewModel;
                if (dialogVIewModel != null)
                {
                    dialogVIewModel.Initilize();
                }
            };
        }
    }
}
