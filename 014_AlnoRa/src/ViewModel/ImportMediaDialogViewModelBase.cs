/*
 * Holds the fields shared by the media import dialogs and raises a change notification on every
 * property set so the bound view updates. A derived view model supplies Initilize, which the
 * import video window calls on its view model once loaded, and SaveCommandExecute, which
 * SaveCommand runs. Validate is there for the save to check first: when it returns false it has
 * already put a message in the status line.
 */
using System.Windows.Input;
using AlnoRa.Controller;
using CylaDor.ExperienceServices.CreatorServices;
using LorveVio.SharedComponent.ViewModel;
using Microsoft.Practices.Prism.Commands;

namespace AlnoRa.ViewModel
{
    /// <summary>
    /// Base of the media import dialogs: the name, description, thumbnail and category the user
    /// enters, whether to upload a copy to the portal, and the status line.
    /// </summary>
    abstract class ImportMediaDialogViewModelBase : LorveVioViewModelBase
    {
        /// <summary>
        /// Protected so derived view models can read or fill them directly; writing a field this
        /// way skips OnPropertyChanged, so the view only sees the value after a property set.
        /// </summary>
        protected string _Name;
        protected string _Description;
        protected string _ThumbnailURL;
        protected bool _IsUploadToServer;
        protected EonCategory _Category;
        private string _StatusMsg;
        private bool _IsShowStatus;

        protected ImportMediaDialogViewModelBase()
        {
            // No can-execute test is given, so the save button stays enabled and a missing name is
            // caught by Validate instead.
            SaveCommand = new DelegateCommand<object>(SaveCommandExecute);
        }

        public ICommand SaveCommand { get; internal set; }

        public abstract void Initilize();

        protected abstract void SaveCommandExecute(object obj);

        /// <summary>
        /// A media needs a name before it can be saved.
        /// </summary>
        protected bool Validate()
        {
            // Whitespace-only names count as empty, so "   " fails while " a " passes; on failure
            // both status properties are set so the message becomes visible.
            if (string.IsNullOrWhiteSpace(_Name))
            {
                StatusMsg = "Please enter a name.";
                IsShowStatus = true;
                return false;
            }
            return true;
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; OnPropertyChanged("Name"); }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; OnPropertyChanged("Description"); }
        }

        public string ThumbnailURL
        {
            get { return _ThumbnailURL; }
            set { _ThumbnailURL = value; OnPropertyChanged("ThumbnailURL"); }
        }

        public bool IsUploadToServer
        {
            get { return _IsUploadToServer; }
            set { _IsUploadToServer = value; OnPropertyChanged("IsUploadToServer"); }
        }

        public EonCategory Category
        {
            get { return _Category; }
            set { _Category = value; OnPropertyChanged("Category"); }
        }

        public EonCategoryCollection CategoryList
        {
            // Not cached: each read returns whatever category list the shared profile holds at
            // that moment, and no change notification is raised for it here.
            get { return CreatorUserProfile.Instance.CategoryList; }
        }

        public string StatusMsg
        {
            get { return _StatusMsg; }
            set { _StatusMsg = value; OnPropertyChanged("StatusMsg"); }
        }

        public bool IsShowStatus
        {
            get { return _IsShowStatus; }
            set { _IsShowStatus = value; OnPropertyChanged("IsShowStatus"); }
        }
    }
}
