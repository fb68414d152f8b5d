/*
 * Code-behind for a window that loads its markup and, when a ribbon button loads, binds that
 * button's Command to the SelectItemCommand of its ExpTravelJournalViewModel data context.
 */
#region

using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using LorveVio.SharedComponent.ViewModel;
using log4net;

#endregion


namespace LorveVio.SharedComponent.View
{
    /// <summary>
    /// Interaction logic for ExpTravelJournal.xaml
    /// </summary>
    public partial class ExpTravelJournal : Window
    {
        #region Public Interface
        public ExpTravelJournal()
        {
            InitializeComponent();
        }
        #endregion


        /// <summary>
        /// Runs per button at load time. If the sender isn't a ribbon Button or DataContext isn't
        /// yet an ExpTravelJournalViewModel, the button is left without a command, and later
        /// DataContext changes don't rebind it.
        /// </summary>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            var Button = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            var Viewmodel = DataContext as ExpTravelJournalViewModel;
            if (Button != null && Viewmodel != null)
            {
                Button.Command = Viewmodel.SelectItemCommand;
            }
        }
    }
}
