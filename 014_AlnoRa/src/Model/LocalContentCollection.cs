/*
 * Keeps an observable list of view models for locally stored content in step with a
 * RepositoryManager. The constructor first subscribes to the manager's add, remove and update
 * events, then reads all stored metadata on a BackgroundWorker. When that read completes, it keeps
 * only entries whose file exists under PrototypesPath and whose Version is 1, then raises
 * LocalContentLoaded. Repository events are moved onto the application dispatcher with BeginInvoke
 * before the list is touched. Updates find the item by ContentURL and copy over changed fields,
 * and an addition makes the new item the only selected one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Reflection;
using log4net;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;

namespace AlnoRa.Model
{
    class LocalContentCollection : ObservableCollection<LocalContentViewModel>
    {
        /// <summary>
        /// Raised once, after the initial background load succeeds with a non-null result list.
        /// </summary>
        public delegate void LocalContentLoadedHandler();
        public event LocalContentLoadedHandler LocalContentLoaded;

        /// <summary>
        /// Raised by UpdateItemInCollection only when an update changes an item's MainCategory.
        /// </summary>
        public delegate void LocalContentCategoryChangedHandler();
        public event LocalContentCategoryChangedHandler LocalContentCategoryChanged;

        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public LocalContentCollection(RepositoryManager repmanager)
		{
            repmanager.ContentAdded += new RepositoryManager.ContentAddedHandler(repmanager_ContentAdded);
            repmanager.ContentRemoved += new RepositoryManager.ContentRemovedHandler(repmanager_ContentRemoved);
            repmanager.ContentUpdated += new RepositoryManager.ContentUpdatedHandler(repmanager_ContentUpdated);

            BackgroundWorker bgw = new BackgroundWorker();

            // Runs on a pool thread and only reads metadata; the collection is filled later in
            // RunWorkerCompleted. If the argument is not a RepositoryManager, Result stays null
            // and the load adds nothing.
            bgw.DoWork += new DoWorkEventHandler(delegate(object s, DoWorkEventArgs args)
            {
                RepositoryManager myrepmanager = args.Argument as RepositoryManager;
                if(myrepmanager != null)
                {
                    List<EonLocalContent> list = myrepmanager.LoadAllEopMetadataFromLocalStorage();
                    args.Result = list;
                }
            });

            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object s, RunWorkerCompletedEventArgs args)
            {
                // On a worker exception or a null result nothing is added and LocalContentLoaded
                // is not raised, so listeners waiting for it get no signal.
                if (args != null && args.Error == null && args.Result != null)
                {
                    var list = args.Result as List<EonLocalContent>;

                    if (list != null)
                    {
                        foreach (EonLocalContent item in list)
                        {
                            var content = new LocalContentViewModel(item);
                            // Both conditions must hold: an entry with Version 2 is skipped even
                            // if its file exists, and a Version 1 entry whose file is missing is
                            // skipped too.
                            if (File.Exists(Path.Combine(Configurations.PrototypesPath, item.Filename)) && item.Version == 1)
                            {
                                this.Add(content);
                            }
                        }
                    }

                    if (LocalContentLoaded != null)
                    {
                        LocalContentLoaded();
                    }
                }
            });

            bgw.RunWorkerAsync(repmanager);
		}

        void repmanager_ContentUpdated(EonLocalContent lcontent)
        {
            try
            {
                // BeginInvoke only queues the call, so this catch covers failures to queue it;
                // errors inside the update itself are caught in UpdateItemInCollection.
                Application.Current.Dispatcher.BeginInvoke(new Action<EonLocalContent>(UpdateItemInCollection), lcontent);
            }
            catch (Exception e)
            {
                log.Error("Fail to invoke update", e);
            }
        }

        private void UpdateItemInCollection(EonLocalContent metadata)
        {
            IEnumerable<LocalContentViewModel> items;
            bool categoryChanged;
            LocalContentViewModel item;

            try
            {
                // A temporary view model built from the metadata, used only to compare fields with
                // the existing item.
                LocalContentViewModel content = new LocalContentViewModel(metadata);

                // Matching is by ContentURL; metadata whose URL is not in the list is ignored
                // rather than added, and with duplicates only the first match is updated.
                items = this.Where(obj => obj.ContentURL == content.ContentURL);

                if (items == null || items.ToList().Count == 0)
                {
                    return;
                }

                categoryChanged = false;

                item = items.First();

                if (item.Name != content.Name)
                {
                    item.Name = content.Name;
                }

                if (item.Description != content.Description)
                {
                    item.Description = content.Description;
                }

                if (item.ContentURL != content.ContentURL)
                {
                    item.ContentURL = content.ContentURL;
                }

                if (item.FileSize != content.FileSize)
                {
                    item.FileSize = content.FileSize;
                }

                // Only this field sets categoryChanged; for example, an update that changes just
                // Name and Description raises no event.
                if (item.MainCategory != content.MainCategory)
                {
                    item.MainCategory = content.MainCategory;
                    categoryChanged = true;
                }

                if (item.Type != content.Type)
                {
                    item.Type = content.Type;
                }

                if (item.ThumbnailURL != content.ThumbnailURL)
                {
                    item.ThumbnailURL = content.ThumbnailURL;
                }

                // Raised after all fields are copied, so listeners see the item's final state.
                if (categoryChanged && LocalContentCategoryChanged != null)
                {
                    LocalContentCategoryChanged();
                }
            }
            catch (Exception e)
            {
                log.Error("Fail to do actual update", e);
            }
        }

        void repmanager_ContentRemoved(string contentURL)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action<string>(this.RemoveFromCollection),contentURL);
            }
            catch(Exception e)
            {
                log.Error("Fail to remove!", e);
            }
        }

        void RemoveFromCollection(string contentURL)
        {
            List<LocalContentViewModel> items;
            LocalContentViewModel item;
            // ToList takes a copy before Remove, so the list is not changed while it is
            // enumerated; an unknown URL removes nothing.
            items = this.Where(obj => obj.ContentURL == contentURL).ToList();
            if (items.Count != 0)
            {
                item = items.First();
                this.Remove(item);
            } 
        }

        /// <summary>
        /// Unlike the URL overload, First throws InvalidOperationException when no item has this
        /// ID, so callers must pass an ID that is present.
        /// </summary>
        public void RemoveFromCollection(int ID)
        {
            LocalContentViewModel item;
            item = this.Where(obj => obj.ID == ID).First();
            this.Remove(item);
        }

        private void AddToCollection(EonLocalContent content)
        {
            LocalContentViewModel item = new LocalContentViewModel(content);

            // Clears every existing selection first, so the new item ends up as the only selected
            // one.
            foreach (LocalContentViewModel lcvm in this)
            {
                lcvm.IsSelected = false;
            }

            // IsNewlyAdded makes EonContentCategoryComparer sort this item ahead of others in the
            // same TopCategory.
            item.IsNewlyAdded = true;
            item.IsSelected = true;

            this.Add(item);
        }

        /// <summary>
        /// Skips the file and version checks used in the initial load and leaves current selection
        /// unchanged.
        /// </summary>
        public void AddToCollectionDefaultContent(EonLocalContent content)
        {
            LocalContentViewModel item = new LocalContentViewModel(content, true);

            this.Add(item);
        }

        void repmanager_ContentAdded(EonLocalContent content)
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(new Action<EonLocalContent>(AddToCollection), content);
            }
            catch (Exception e)
            {
                log.Error("Fail to added!", e);
            }
        }

        /// <summary>
        /// Returns the first item with the given ID, or null when none matches.
        /// </summary>
        public LocalContentViewModel Get(int ID)
        {
            var items = this.Where(content => content.ID == ID);

            if (items != null & items.ToList().Count > 0)
            {
                return items.First();
            }

            return null;
        }
    }
}
