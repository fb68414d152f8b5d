using System.Windows;
using AlnoRa.ViewModel;

namespace AlnoRa.View
{
    /// <summary>
    /// Name, describe and optionally upload one video; its view model closes it after the import.
    /// </summary>
    public partial class ImportVideoDialog : Window
    {
        public ImportVideoDialog()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                ImportVideoDialogViewModel vm = DataContext as ImportVideoDialogViewModel;
                if (vm != null)
                    vm.Initilize();
            };
        }
    }
}
