/*
 * Holds the download queue as an observable collection and applies queue commands to every item
 * whose IsSelected is true. Starting goes through the shared DownloadMonitor, while stopping,
 * deleting and adding to My Content call into each item. Items that are deleted or successfully
 * added leave the collection, and added ones are also recorded in toRemove by content ID.
 */
using AlnoRa.Utilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Forms;

namespace AlnoRa.Model
{
    class EonDownloadContentCollection : ObservableCollection<EonDownloadContent>
    {
        /// <summary>
        /// Keyed by getContentID(); HybridDictionary.Add throws if the same ID is added twice, and
        /// nothing in this class reads or clears it.
        /// </summary>
        public HybridDictionary toRemove = new HybridDictionary();


        public EonDownloadContentCollection()
        { }

        public void StartDownloadCommandExecute(object obj)
        {
            IEnumerable<EonDownloadContent> selected = this.Where(items => items.IsSelected);
            foreach (EonDownloadContent item in selected)
            {
                DownloadMonitor.Instance.StartDownload(item);
            }
        }

        public void StopDownloadCommandExecute(object obj)
        {
            IEnumerable<EonDownloadContent> selected = this.Where(items => items.IsSelected);
            foreach (EonDownloadContent item in selected)
            {
                item.StopDownloadCommandExecute(null);
            }
        }

        public void DeleteDownloadCommandExecute(object obj)
        {
            // The selection is copied to a list first because items are removed inside the loop,
            // which would break a live enumeration over this collection.
            List<EonDownloadContent> selectedItems = (from items in this where items.IsSelected select items).ToList<EonDownloadContent>();
            // No confirmation box appears when nothing is selected, since && stops at the count
            // check.
            if ((selectedItems.Count > 0) && (System.Windows.Forms.MessageBox.Show("Are you sure you want to delete the selected content from the queue?", "Delete", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK))
            {
                foreach (EonDownloadContent item in selectedItems)
                {
                    item.StopDownloadCommandExecute(null);
                    this.Remove(item);
                }
            }
        }

        public void AddToMyContentCommandExecute(object obj)
        {
            List<EonDownloadContent> selectedItems = (from items in this where items.IsSelected select items).ToList<EonDownloadContent>();
            foreach (EonDownloadContent item in selectedItems)
            {
                // Only items whose add reports true leave the queue; items whose add fails stay in
                // it, still selected.
                if (item.AddToMyContentCommandExecute(null))
                {
                    this.Remove(item);
                    this.toRemove.Add(item.getContentID(), item);
                }
            }
        }


        /// <summary>
        /// Does the same as AddToMyContentCommandExecute but returns the content IDs of the items
        /// that moved, in selection order; the list is empty if none succeeded.
        /// </summary>
        public System.Collections.ArrayList AddToMySceneCommandExecute(object obj)
        {
            System.Collections.ArrayList sceneIds = new System.Collections.ArrayList();
            List<EonDownloadContent> selectedItems = (from items in this where items.IsSelected select items).ToList<EonDownloadContent>();
            foreach (EonDownloadContent item in selectedItems)
            {
                if (item.AddToMyContentCommandExecute(null))
                {
                    sceneIds.Add(item.getContentID());
                    this.Remove(item);
                    this.toRemove.Add(item.getContentID(), item);
                }
            }
            return sceneIds;
        }
    }
}
