using System.Windows;
using AlnoRa.ViewModel;

namespace AlnoRa.View
{
    /// <summary>
    /// Lists the user's portal scenes for a gate; its view model closes it once one is picked.
    /// </summary>
    public partial class LorveVioSceneBrowser : Window
    {
        public LorveVioSceneBrowser()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                ExperienceSceneBrowserViewModel vm = DataContext as ExperienceSceneBrowserViewModel;
                if (vm != null)
                    vm.Initialize();
            };
        }
    }
}
