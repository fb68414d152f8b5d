/*
 * Holds the scene's objects as an observable list and keeps it in step with the EON controller,
 * which reports adds, removals, updates and selection as JSON strings. Each JSON handler changes
 * the list and then raises the matching SceneObject event for listeners. Catalog entries
 * registered through AddiSearchObject are kept in a dictionary keyed by file name. That dictionary
 * supplies extra metadata when an object is added and when content metadata is asked for. When no
 * entry matches, metadata is built from the object's own fields. Enriched objects and order
 * changes are sent back to the controller as strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using AlnoRa.Controller;
using System.IO;
using LorveVio.Control.ContentRepository.Models;
using System.Diagnostics;
using LorveVio.SharedComponent.ViewModel;
using System.Reflection;
using log4net;

namespace AlnoRa.Model
{
    partial class SceneObjectCollection : ObservableCollection<SceneObject>
    {
        
        #region Events region

        public delegate void SceneObjectAddedHandler(SceneObject sceneObject);
        public event SceneObjectAddedHandler SceneObjectAdded;

        public delegate void SceneObjectUpdatedHandler(SceneObject sceneObject);
        public event SceneObjectUpdatedHandler SceneObjectUpdated;

        public delegate void SceneObjectRemovedHandler(SceneObject sceneObject);
        public event SceneObjectRemovedHandler SceneObjectRemoved;

        public delegate void SceneObjectSelectedHandler(SceneObject sceneObject);
        public event SceneObjectSelectedHandler SceneObjectSelected;

        #endregion

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Keyed by the file-name part of a catalog entry's content URL, so entries with the same
        /// file name in different folders overwrite one another.
        /// </summary>
        Dictionary<String, LocalContentViewModel> _iSearchObjectDictionary = new Dictionary<string, LocalContentViewModel>();

        private CreatorEonController _EonController;

        public SceneObjectCollection(CreatorEonController c)
            : base()
        {
            _EonController = c;
        }


        /// <summary>
        /// Sends the current list order to the controller as reduced copies that carry only
        /// FrameName, ID and OrderID, in enumeration order.
        /// </summary>
        public void UpdateEONonCollectionChangeOrder()
        {
            List<SceneObject> orderEntries = new List<SceneObject>();
            SceneObject sobj;
            foreach(SceneObject so in this)
            {
                sobj = new SceneObject(so.FrameName, so.ID);
                sobj.OrderID = so.OrderID;
                orderEntries.Add(sobj);
            }
            _EonController.UpdateObjectCollection(SceneObjectHelper.SceneObjectCollectionToEonObjectString(orderEntries));
        }

        /// <summary>
        /// Only local EOC content is included: objects whose source uses the custom or HTTP
        /// protocol are skipped. Results are keyed by PrototypeURL, so objects sharing a prototype
        /// produce one entry, and the last object wins.
        /// </summary>
        public Dictionary<string, LocalContentViewModel> SceneLocalContents()
        {
            Dictionary<string, LocalContentViewModel> res = new Dictionary<string, LocalContentViewModel>();
            bool isRemoteSource;
            foreach(SceneObject so in this)
            {
                isRemoteSource = false;
                if(LorveVio.SharedComponent.Globals.CheckArgument(so.PrototypeSource) == LorveVio.SharedComponent.Globals.LoadProtocol.customprotocol || LorveVio.SharedComponent.Globals.CheckArgument(so.PrototypeSource) == LorveVio.SharedComponent.Globals.LoadProtocol.httpprotocol)
                {
                    isRemoteSource = true;
                }
                if (so.PrototypeURL != null && so.PrototypeURL.StartsWith("EOC.") && !isRemoteSource)
                {
                    // ID.Value throws if the object has no ID.
                    res[so.PrototypeURL] = GetContentMetadata(so.ID.Value);
                }
            }
            return res;
        }

        /// <summary>
        /// Searches the controller's SceneObjectCollection rather than this instance, and returns
        /// the first match or null.
        /// </summary>
        public SceneObject Get(Guid id)
        {
            List<SceneObject> so = (from q in _EonController.SceneObjectCollection where q.ID == id select q).ToList<SceneObject>();
            if (so != null && so.Count > 0)
            {
                return so.First();
            }
            return null;
        }
        /// <summary>
        /// Updates all related scene objects to an Eon Local Content For instance when a content is updated to the Portal
        /// </summary>
        /// <param name="metadata">The Local Content</param>
        public void UpdateSceneObjects(EonLocalContent metadata)
        {
            LocalContentViewModel sceneContentMetadata;
            EonLocalContent sceneLocalContentMetadata;
            foreach (SceneObject so in this)
            {
                // The metadata comes from the catalog dictionary when its file name is known;
                // otherwise it is built from the object, and then its ID equals the object's own
                // ID.
                sceneContentMetadata = GetContentMetadata(so.ID.Value);
                sceneLocalContentMetadata = sceneContentMetadata.ToEonLocalContent();
                if (sceneLocalContentMetadata.ID == metadata.ID)
                {
                    //Updates scene
                    so.PrototypeSource = metadata.Source;
                    so.ThumbnailSource = metadata.ThumbnailSource;
                    so.RemoteID = metadata.RemoteID;
                }
            }
        }
        /// <summary>
        /// Provides metadata for a scene object retrieved from our search app view model
        /// </summary>
        /// <param name="id">The UUID of the scene object</param>
        /// <returns>The metadata of the scene object</returns>
        public LocalContentViewModel GetContentMetadata(Guid id)
        {
            SceneObject so = Get(id);
            if (so != null)
            {
                LocalContentViewModel res = null;
                try
                {
                    res = _iSearchObjectDictionary[Path.GetFileName(so.PrototypeURL ?? "")];
                }
                catch (KeyNotFoundException)
                {
                    EonLocalContent metadata = new EonLocalContent();
                    metadata.Name = so.DisplayName;
                    metadata.Filename = Path.GetFileName(so.PrototypeURL);
                    metadata.Categories = new List<string>();
                    metadata.Filename = Path.GetFileName(so.PrototypeURL);
                    metadata.Categories.Add(so.Categories);
                    metadata.ID = so.ID.Value;
                    metadata.Type = so.Type.Value;
                    metadata.Thumbnail = Path.GetFileName(so.ThumbnailURL);
                    metadata.ThumbnailSource = so.ThumbnailSource;
                    metadata.Source = so.PrototypeSource;
                    metadata.RemoteID = so.RemoteID;
                    metadata.Version = (short)so.Version;
                    metadata.Content_Length = (int)so.FileSize;
                    metadata.Description = so.Description;
                    metadata.Keywords = so.Keywords;
                    metadata.Author = so.Author;
                    res = new LocalContentViewModel(metadata);
                }
                return res;
            }
            return null;
        }

        public void PopulateSceneObjectsJSON(string jsObject)
        {
            // Clear raises a collection Reset but no SceneObjectRemoved events.
            this.Clear();
            JArray proot = JArray.Parse(jsObject);
            if (proot != null)
            {
                JObject child = proot.First as JObject;
                // Walks the array through sibling links and stops at the first element that is not
                // a JSON object, so anything after it is not added.
                while (child != null)
                {
                    AddSceneObjectJSON(child);
                    child = child.Next as JObject;
                }
            }
        }

        public void AddSceneObjectJSON(string jsObject)
        {
            log.Debug("Add new node into scene tree: " + jsObject);
            JObject _object = JObject.Parse(jsObject);
            AddSceneObjectJSON(_object);
        }

        private void AddSceneObjectJSON(JObject _object)
        {
            // An object whose id already exists is ignored. A missing or malformed "id" makes the
            // Guid constructor throw.
            SceneObject so = Get(new Guid((string)_object["id"]));
            if (so != null)
            {
                return;
            }
            so = SceneObjectHelper.EonObjectToSceneObject(_EonController, _object);

            // update the object with more info from iSearch catalog:
            LocalContentViewModel metadata = null;
            try
            {
                // The lookup key is the file name of PrototypeURL, falling back to PrototypeSource
                // and then to "" when both are null; a miss leaves metadata null and the object as
                // parsed.
                metadata = _iSearchObjectDictionary[Path.GetFileName(so.PrototypeURL == null ? (so.PrototypeSource == null ? "" : so.PrototypeSource) : so.PrototypeURL)];
            }
            catch (KeyNotFoundException)
            {
            }
            if (metadata != null)
            {
                // Catalog data wins for most fields, but a blank catalog name keeps the parsed
                // display name, and the type is replaced only when it was Unknown.
                if (!String.IsNullOrWhiteSpace(metadata.Name))
                {
                    so.DisplayName = metadata.Name;
                }
                so.ThumbnailURL = Path.GetFileName(metadata.ThumbnailURL);
                if (so.Type == ContentType.Unknown)
                {
                    so.Type = metadata.Type;
                }
                so.ThumbnailSource = metadata.ThumbnailSource;
                so.PrototypeSource = metadata.ContentSource;
                so.Categories = metadata.MainCategory;
                so.RemoteID = metadata.ID;
                so.Version = metadata.Version;
                so.FileSize = metadata.FileSize;
                so.Description = metadata.Description;
                so.Author = metadata.Author;
                so.Keywords = metadata.Keywords;

                // send new object back to EON when we fake the object:
                log.Debug("Update object with information from iSearch objects. Send back to EON");
                // Only objects changed from the catalog are sent back, so the controller's copy
                // matches the enriched one.
                _EonController.UpdateObject(SceneObjectHelper.SceneObjectToEonObjectString(so));
            }

            // Add raises CollectionChanged first, and SceneObjectAdded follows.
            Add(so);
            if (SceneObjectAdded != null)
            {
                SceneObjectAdded(so);
            }
        }

        public void RemoveSceneObjectJSON(string jsObject)
        {
            log.Debug("Remove node from scene tree: " + jsObject);
            List<SceneObject> removedObjects = new List<SceneObject>();
            JObject jobject = JObject.Parse(jsObject);
            // IDs are compared as strings ignoring case, so an upper-case id from the JSON still
            // matches the formatted Guid; every match is removed, not just the first.
            IEnumerable<SceneObject> query = from o in this where String.Compare(o.ID.ToString(), (string)jobject["id"], true) == 0 select o;
            foreach (SceneObject so in query)
            {
                so.SetIsSelectedFromEON(false);
                removedObjects.Add(so);
            }
            // Removal happens from the separate list because removing items while the LINQ query
            // over this collection is still being enumerated would throw.
            foreach (SceneObject so in removedObjects)
            {
                Remove(so);
                if (SceneObjectRemoved != null)
                {
                    SceneObjectRemoved(so);
                }
                log.Debug("Node " + so.FrameName + " is removed!");
            }           
            removedObjects.Clear();
        }

        public void UpdateSceneObjectJSON(string jsObject)
        {
            JObject jobject = JObject.Parse(jsObject);
            // The JSON is parsed into a temporary object whose values are copied into the existing
            // instance, so references held by listeners stay valid.
            SceneObject so = SceneObjectHelper.EonObjectToSceneObject(_EonController, jobject);
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ID == so.ID)
                {
                    this[i].Update(so.ID, so.DisplayName, so.ThumbnailURL, so.PrototypeURL,
                                   so.Position, so.Orientation, so.Scale,
                                   so.IsLocked, so.IsVisible, so.FrameName, so.Type, so.BBoxSize, so.BBoxCenter,
                                   so.Categories, so.RemoteID, so.FileSize, so.Version, so.Description, so.Keywords, so.Author, so.OrderID);

                    if (SceneObjectUpdated != null)
                    {
                        SceneObjectUpdated(this[i]);
                    }
                    // Only the first object with the same ID is updated; if none matches, nothing
                    // changes and no event is raised.
                    break;
                }
            }
        }

        /// <summary>
        /// For example, with three objects and an id matching index 1, objects 0 and 2 are
        /// deselected with an update event each, then object 1 is selected, raising Selected and
        /// then Updated, and true is returned. If several objects match, the last one is selected,
        /// and earlier matches are neither deselected nor reported.
        /// </summary>
        public bool SelectSceneObjectJSON(string id)
        {
            int newSelectedIndex = -1;
            for (int i = 0; i < this.Count; i++)
            {
                if (String.Compare(this[i].ID.ToString(), id, true) == 0)
                {
                    newSelectedIndex = i;
                }
                else
                {
                    this[i].SetIsSelectedFromEON(false);
                    if (SceneObjectUpdated != null)
                    {
                        SceneObjectUpdated(this[i]);
                    }
                }
            }

            if (newSelectedIndex != -1)
            {
                this[newSelectedIndex].SetIsSelectedFromEON(true);
                if (SceneObjectSelected != null)
                {
                    SceneObjectSelected(this[newSelectedIndex]);
                }
                if (SceneObjectUpdated != null)
                {
                    SceneObjectUpdated(this[newSelectedIndex]);
                }
                log.Debug("object " + this[newSelectedIndex].FrameName + " is selected!");
            }
            else
            {
                // With no match, listeners receive null, which means nothing is selected.
                if (SceneObjectSelected != null)
                {
                    SceneObjectSelected(null);
                }
            }

            return newSelectedIndex != -1;
        }

        public void AddiSearchObject(LocalContentViewModel obj)
        {
            try
            {
                // A later entry with the same file name replaces the earlier one. Any exception,
                // such as from a null URL giving a null key, is ignored and the entry is not
                // stored.
                _iSearchObjectDictionary[Path.GetFileName(obj.ContentURL)] = obj;
            }
            catch (Exception)
            {
            }
        }
    }
}
