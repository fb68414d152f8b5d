/*
 * View model for a dialog that lists the signed-in user's scene content and lets one be chosen.
 * Initialize fetches the content in PST format on a background thread, shows the loading bar
 * meanwhile, and appends the results to SceneList when the fetch finishes. SceneCollectionView
 * presents that same list sorted by PublishedDate, newest first. Choosing an item through
 * SelectItemCommand stores it in SelectedScene and raises RequestClose, so the view can close and
 * the caller can read the choice.
 */
using AlnoRa.Controller;
using CylaDor.ExperienceServices;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

using Microsoft.Practices.Prism.Commands;
using LorveVio.SharedComponent.ViewModel;
using CylaDor.ExperienceServices.CreatorServices;

using log4net;
using System.Reflection;

namespace AlnoRa.ViewModel
{
    public class ExperienceSceneBrowserViewModel : LorveVioViewModelBase
    {
        #region Constructor
        
        public ExperienceSceneBrowserViewModel()
        {                    
            // The list is created once, and the collection view wraps this exact instance. Items
            // must be added to it rather than replacing it, or the view would not show them.
            this.SceneList = new ObservableCollection<EonContent>();
            this.SelectItemCommand = new DelegateCommand<object>(this.SelectItemCommandExecute);
        }
        #endregion Constructor

        #region Delegates

        public event Action RequestClose;

        #endregion Delegates

        #region Public Methods

        /// <summary>
        /// Nothing clears SceneList here, so each call appends the fetched items again.
        /// </summary>
        public void Initialize()
        {
            BackgroundWorker bgworker = new BackgroundWorker();
            bgworker.DoWork += (sender, e) =>
            {                
                // An unauthenticated profile produces a null result, so the completion handler
                // adds nothing.
                if (CreatorUserProfile.Instance.isAuthenticated)
                {
                    e.Result = EEPortalServices.GetUserContent(CreatorUserProfile.Instance.UserID, FileFormat.PST);
                }
                else
                {
                    e.Result = null;
                }
            };
            // BackgroundWorker raises completion on the thread that started it when that thread
            // has a synchronization context. That lets the UI-bound collection be changed here.
            bgworker.RunWorkerCompleted += (sender, e) =>
            {
                // The loading bar is hidden for every outcome, including errors and empty results.
                this.IsShowLoadingBar = false;
                if (e != null && e.Error == null && e.Result != null)
                {
                    EonContentCollection eonscene = e.Result as EonContentCollection;
                    foreach (EonContent item in eonscene)
                    {
                        this.SceneList.Add(item);
                    }
                }
            };
            // The bar is shown before the worker starts, so it is visible for the whole fetch.
            this.IsShowLoadingBar = true;
            bgworker.RunWorkerAsync();
        }

        #endregion Public Methods

        #region Public Properties
        
        public ObservableCollection<EonContent> SceneList { get; internal set; }

        public ICollectionView SceneCollectionView
        {
            get
            {
                // Built lazily on first access and reused afterwards. The sort description names
                // the PublishedDate property by string, so an item published later appears above
                // an earlier one.
                if (_SceneCollectionView == null)
                {
                    _SceneCollectionView = new ListCollectionView(this.SceneList);
                    SortDescription sds = new System.ComponentModel.SortDescription("PublishedDate", ListSortDirection.Descending);
                    _SceneCollectionView.SortDescriptions.Add(sds);
                    return _SceneCollectionView;
                }
                else
                {
                    return _SceneCollectionView;
                }
            }
        }

        public bool IsShowLoadingBar
        {
            get
            {
                return _IsShowLoadingBar;
            }
            set
            {
                _IsShowLoadingBar = value;
                // Raises the change notification so the bound loading bar shows or hides.
                OnPropertyChanged("IsShowLoadingBar");
            }
        }

        public ICommand SelectItemCommand { get; internal set; }
        #endregion Public Properties

        #region Protected Methods
        /// <summary>
        /// Select a scene and request the browser to close
        /// </summary>
        /// <param name="obj"></param>
        protected void SelectItemCommandExecute(Object obj)
        {
            // Parameters that are not EonContent, including null, are ignored without closing.
            EonContent SelectItem = obj as EonContent;
            if (SelectItem != null)
            {
                SelectedScene = SelectItem;
                // With no subscriber, the choice is still stored but nothing closes.
                if (RequestClose != null)
                {
                    RequestClose();
                }
            }
        }

        #endregion Protected Methods

        #region Protected Data Members

        protected ListCollectionView _SceneCollectionView;
        protected bool _IsShowLoadingBar;

        #endregion Protected Data Members

        #region Public Data Members

        /// <summary>
        /// Remains null unless a scene was chosen through the command.
        /// </summary>
        public EonContent SelectedScene { get; set; }

        #endregion Public Data Members
        #region Logging

        /// <summary>
        /// Logger named after this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Logging
    }
}
