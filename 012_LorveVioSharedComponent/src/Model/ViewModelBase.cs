/*
 * Base for view models: subclasses call OnPropertyChanged with a property name to notify any
 * listeners of PropertyChanged.
 */
using System.ComponentModel;

namespace LorveVio.SharedComponent.Model
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        protected void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local before the null check means a listener removed
            // between the check and the call cannot leave it null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
