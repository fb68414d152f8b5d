using System;
using System.Windows.Input;
using AlnoRa.Model;
using LorveVio.SharedComponent.ViewModel;
using Microsoft.Practices.Prism.Commands;

namespace AlnoRa
{
    /// <summary>
    /// View model of the virtual tour planner: the scene objects in tour order, moved up or down
    /// by the user. IsOrderChange tells the owner to send the new order to the engine.
    /// </summary>
    class VirtualTourPlannerViewModel : LorveVioViewModelBase
    {
        public VirtualTourPlannerViewModel(SceneObjectCollection sceneObjects)
        {
            SceneObjects = sceneObjects;
            MoveUpCommand = new DelegateCommand<object>(o => Move(o as SceneObject, -1));
            MoveDownCommand = new DelegateCommand<object>(o => Move(o as SceneObject, 1));
            CloseCommand = new DelegateCommand<object>(o => { if (RequestClose != null) RequestClose(); });
        }

        public event Action RequestClose;

        public SceneObjectCollection SceneObjects { get; private set; }

        public bool IsOrderChange { get; private set; }

        public ICommand MoveUpCommand { get; private set; }
        public ICommand MoveDownCommand { get; private set; }
        public ICommand CloseCommand { get; private set; }

        private void Move(SceneObject item, int offset)
        {
            int index = item == null ? -1 : SceneObjects.IndexOf(item);
            int target = index + offset;
            if (index < 0 || target < 0 || target >= SceneObjects.Count)
                return;
            SceneObjects.Move(index, target);
            IsOrderChange = true;
            OnPropertyChanged("IsOrderChange");
        }
    }
}
