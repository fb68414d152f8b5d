/*
 * Base view model for a dialog that lists local and online media in two lists, each shown through
 * a collection view built on first use. The constructor wires four commands to abstract handlers,
 * and subclasses supply those handlers and Initialize. Setting a search query refreshes the local
 * view, whose filter keeps LocalContentViewModel items whose name or description contains the
 * query. The online view has no filter. Status text and two loading-bar flags raise change
 * notifications so the dialog can show progress for each source separately.
 */
using AlnoRa.Controller;
using AlnoRa.Model;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;
using LorveVio.SharedComponent.ViewModel;
using LorveVio.Control.ContentRepository.Models;

namespace AlnoRa.ViewModel
{
    /// <summary>
    /// Browse local and online media sources
    /// </summary>
    abstract class BrowseMediaDialogViewModel : LorveVioViewModelBase
    {
        #region Commands

        public ICommand DownloadItemCommand { get; internal set; }

        public ICommand ImportCommand { get; internal set; }

        public ICommand SelectItemCommand { get; internal set; }

        public ICommand DeleteItemCommand { get; internal set; }
        #endregion End Commands

        /// <summary>
        /// Created on the first read of LocalContentCollectionView and reused after that, so every
        /// binding shares one view and one filter.
        /// </summary>
        protected System.Windows.Data.ListCollectionView _LocalContentCollectionView;

        public MediaContentCollection LocalContentList { get; internal set; }

        public System.ComponentModel.ICollectionView LocalContentCollectionView
        {
            get
            {
                if (_LocalContentCollectionView == null)
                {
                    // Wraps whatever LocalContentList holds at first read; the cached view keeps
                    // that list even if the property is later given a new one.
                    _LocalContentCollectionView = new System.Windows.Data.ListCollectionView(LocalContentList);
                    // Set only once; later query changes take effect through Refresh in the
                    // SearchQuery setter.
                    _LocalContentCollectionView.Filter = ContentFilterCheck;
                    return _LocalContentCollectionView;
                }

                return _LocalContentCollectionView;
            }
        }

        protected System.Windows.Data.ListCollectionView _OnlineContentCollectionView;
        public OnlineMediaContentCollection OnlineContentList { get; internal set; }
        public System.ComponentModel.ICollectionView OnlineContentCollectionView
        {
            get
            {
                if (_OnlineContentCollectionView == null)
                {
                    // No filter is attached, so the search query never hides online items.
                    _OnlineContentCollectionView = new System.Windows.Data.ListCollectionView(OnlineContentList);
                    return _OnlineContentCollectionView;
                }

                return _OnlineContentCollectionView;
            }
        }

        protected string _OnlineLoadingStatusText = "Loading...";

        public BrowseMediaDialogViewModel()
        {
            // Each command accepts any parameter and has no can-execute check.
            ImportCommand = new DelegateCommand<object>(ImportCommandExecute);
            SelectItemCommand = new DelegateCommand<object>(SelectItemCommandExecute);
            DownloadItemCommand = new DelegateCommand<object>(DownloadItemCommandExecute);
            
            DeleteItemCommand = new DelegateCommand<object>(DeleteItemCommandExecute);

            // Both lists exist from construction, so the view getters always have a source to
            // wrap.
            LocalContentList = new MediaContentCollection();
            OnlineContentList = new OnlineMediaContentCollection();
        }

        protected abstract void ImportCommandExecute(object obj);

        protected abstract void SelectItemCommandExecute(object obj);
        protected abstract void DeleteItemCommandExecute(object obj);
        protected abstract void DownloadItemCommandExecute(object obj);

        public string OnlineLoadingStatusText
        {
            get { return _OnlineLoadingStatusText; }
            set
            {
                _OnlineLoadingStatusText = value;
                OnPropertyChanged("OnlineLoadingStatusText");
            }
        }

        protected bool _IsShowOnlineLoadingBar;
        public bool IsShowOnlineLoadingBar
        {
            get { return _IsShowOnlineLoadingBar; }
            set
            {
                _IsShowOnlineLoadingBar = value;
                OnPropertyChanged("IsShowOnlineLoadingBar");
            }
        }

        protected bool _IsShowLocalLoadingBar;
        public bool IsShowLocalLoadingBar
        {
            get { return _IsShowLocalLoadingBar; }
            set
            {
                _IsShowLocalLoadingBar = value;
                OnPropertyChanged("IsShowLocalLoadingBar");
            }
        }
        #region Search Function

        public string SearchQuery
        {
            get
            {
                return _SearchQuery;
            }

            set
            {
                _SearchQuery = value;
                // Re-runs ContentFilterCheck over every local item.
                _LocalContentCollectionView.Refresh();
            }
        }

        protected string _SearchQuery;

        public abstract void Initialize();

        protected bool ContentFilterCheck(object item)
        {
            // A null, empty or whitespace-only query keeps every item, whatever its type.
            if (string.IsNullOrEmpty(_SearchQuery) || string.IsNullOrWhiteSpace(_SearchQuery))
                return true;

            // With a real query, items that are not LocalContentViewModel are hidden.
            LocalContentViewModel lcvm = item as LocalContentViewModel;
            if (lcvm == null)
                return false;

            // Ordinal, case-sensitive substring test on either field: the query "Intro" keeps
            // "Intro slides" but hides "intro slides".
            if (lcvm.Name.Contains(_SearchQuery) || lcvm.Description.Contains(_SearchQuery))
                return true;

            return false;
        }
        #endregion
    }
}
