/*
 * Backs the travel journal window: the scenes handed in are copied into an observable list for
 * binding, and a scene chosen through SelectItemCommand becomes SelectedScene, raising a change
 * notice before the window passed in is closed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using LorveVio.SharedComponent.Model;
using Microsoft.Practices.Prism.Commands;

namespace LorveVio.SharedComponent.ViewModel
{
    /// <summary>
    /// Lists the scenes of the travel history, most recent first. Picking one sets SelectedScene
    /// and closes the journal; the owner then travels back to it.
    /// </summary>
    public class ExpTravelJournalViewModel : LorveVioViewModelBase
    {
        private readonly Window _View;
        private ExpScene _SelectedScene;

        public ExpTravelJournalViewModel(Window view, IEnumerable<ExpScene> scenes)
        {
            _View = view;
            // The ObservableCollection constructor copies the sequence, so scenes pushed on the
            // history later do not appear in a journal that is already open.
            Scenes = new ObservableCollection<ExpScene>(scenes);
            SelectItemCommand = new DelegateCommand<object>(SelectItemCommandExecute);
        }

        public ObservableCollection<ExpScene> Scenes { get; private set; }

        public ExpScene SelectedScene
        {
            get { return _SelectedScene; }
            set { _SelectedScene = value; OnPropertyChanged("SelectedScene"); }
        }

        public ICommand SelectItemCommand { get; private set; }

        private void SelectItemCommandExecute(object item)
        {
            ExpScene scene = item as ExpScene;
            // Items that are not an ExpScene, null included, change nothing and leave the window
            // open.
            if (scene != null)
            {
                SelectedScene = scene;
                if (_View != null)
                    _View.Close();
            }
        }
    }
}
