using System.Windows;
using AlnoRa.ViewModel;

namespace AlnoRa.View
{
    /// <summary>
    /// Browses local and online presentations or videos; its view model closes it once one is picked.
    /// </summary>
    public partial class BrowseMediaDialog : Window
    {
        public BrowseMediaDialog()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                BrowseMediaDialogViewModel vm = DataContext as BrowseMediaDialogViewModel;
                if (vm != null)
                    vm.Initialize();
            };
        }
    }
}
