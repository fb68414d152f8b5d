/*
 * Loads a scene plan from an XML file. Each object element is checked for its prototype,
 * thumbnail, audio, video and presentation items; missing ones are queued as downloads keyed by
 * source URL. Each node then goes into a ready list, or into a pending list if it waits on any
 * download. LoadPlan drives the sequence: it sends the rewritten plan, the object count and a
 * batch of ready nodes to the event state machine as string events, then starts a WebClient for
 * each distinct URL and a one-shot timer. ContentDownloaded marks or fails each finished request
 * and unlinks it from every node that asked for it, while the timer callback moves pending nodes
 * whose prototype file is not reported locked into the ready list and sends them as a further
 * batch. The lists and the three hashtables are shared with those callback threads and each is
 * guarded by its own SyncRoot lock; once nothing is pending the timer is disposed and
 * LoadCompleted reports the ready nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Xml;

using log4net;

using Alvavel.Libs.TalmeZoLib;
using Alvavel.Libs.SceneFileManager.Utilities;
using Alvavel.Libs.Utilities;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;

using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.SharedComponent;

using Configurations = LorveVio.Control.ContentRepository.Configurations;

namespace Alvavel.Libs.SceneFileManager
{
    public class EonContentLoader : IDisposable
    {
        /// <summary>
        /// Shared by all instances and created on first use by the getter below.
        /// MethodBase.GetCurrentMethod().DeclaringType inside that getter resolves to
        /// EonContentLoader, so log entries are named after this class.
        /// </summary>
        protected static ILog _Logger = null;
        protected static ILog Logger
        {
            get
            {
                if (_Logger == null)
                {
                    _Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
                }
                return _Logger;
            }
        }

        #region event

        /// <summary>
        /// Raised from ContentDownloaded for each download that ended with neither an error nor
        /// cancellation, after the type-specific handling. That includes an Eop whose checksum
        /// check failed: that request has already gone through OnDownloadContentFailed and still
        /// has IsDownloaded false.
        /// </summary>
        public delegate void DownloadContentCompletedHandler(ContentDownloadRequest request, AsyncCompletedEventArgs args);
        private DownloadContentCompletedHandler _DownloadContentCompleted;
        public event DownloadContentCompletedHandler DownloadContentCompleted
        {
            add
            {
                // Lock-free subscription. Read the current delegate, build the combined one, and
                // let CompareExchange install it only if the field still holds what was read. If
                // another thread changed the field in between, CompareExchange returns that newer
                // value, the comparison fails and the loop retries on it. The other three events
                // use the same pattern.
                DownloadContentCompletedHandler original;
                DownloadContentCompletedHandler unchanged;
                do
                {
                    original = _DownloadContentCompleted;
                    DownloadContentCompletedHandler modified = (DownloadContentCompletedHandler)Delegate.Combine(original, value);
                    unchanged = Interlocked.CompareExchange(ref _DownloadContentCompleted, modified, original);

                } while (unchanged != original);
            }
            remove
            {
                // Same compare-and-swap loop with Delegate.Remove, which removes the last matching
                // entry of the invocation list. Removing a handler that was never added leaves the
                // delegate as it is, so the swap succeeds on the first pass.
                DownloadContentCompletedHandler original;
                DownloadContentCompletedHandler unchanged;
                do
                {
                    original = _DownloadContentCompleted;
                    DownloadContentCompletedHandler modified = (DownloadContentCompletedHandler)Delegate.Remove(original, value);
                    unchanged = Interlocked.CompareExchange(ref _DownloadContentCompleted, modified, original);

                } while (unchanged != original);
            }
        }

        /// <summary>
        /// Raised by ProcessPendingList once for each node moved from PendingList to ReadyList.
        /// Handlers run on the timer thread while PendingList is still locked.
        /// </summary>
        public delegate void ReadyToBeLoadedHandler(XmlNode objectNode);
        private ReadyToBeLoadedHandler _ReadyToBeLoaded;
        public event ReadyToBeLoadedHandler ReadyToBeLoaded
        {
            add
            {
                ReadyToBeLoadedHandler original;
                ReadyToBeLoadedHandler unchanged;
                do
                {
                    original = _ReadyToBeLoaded;
                    ReadyToBeLoadedHandler modified = (ReadyToBeLoadedHandler)Delegate.Combine(original, value);
                    unchanged = Interlocked.CompareExchange(ref _ReadyToBeLoaded, modified, original);

                } while (unchanged != original);
            }
            remove
            {
                ReadyToBeLoadedHandler original;
                ReadyToBeLoadedHandler unchanged;
                do
                {
                    original = _ReadyToBeLoaded;
                    ReadyToBeLoadedHandler modified = (ReadyToBeLoadedHandler)Delegate.Remove(original, value);
                    unchanged = Interlocked.CompareExchange(ref _ReadyToBeLoaded, modified, original);

                } while (unchanged != original);
            }
        }

        /// <summary>
        /// Raised by OnDownloadContentFailed for each node whose Eop or WebPortal download failed.
        /// By then the node has been removed from the plan document, from PendingList and from the
        /// request map. Audio, video and presentation failures do not raise it.
        /// </summary>
        public delegate void FailToBeLoadedHandler(XmlNode objectNode);
        private FailToBeLoadedHandler _FailToBeLoaded;
        public event FailToBeLoadedHandler FailToBeLoaded
        {
            add
            {
                FailToBeLoadedHandler original;
                FailToBeLoadedHandler unchanged;
                do
                {
                    original = _FailToBeLoaded;
                    FailToBeLoadedHandler modified = (FailToBeLoadedHandler)Delegate.Combine(original, value);
                    unchanged = Interlocked.CompareExchange(ref _FailToBeLoaded, modified, original);

                } while (unchanged != original);
            }
            remove
            {
                FailToBeLoadedHandler original;
                FailToBeLoadedHandler unchanged;
                do
                {
                    original = _FailToBeLoaded;
                    FailToBeLoadedHandler modified = (FailToBeLoadedHandler)Delegate.Remove(original, value);
                    unchanged = Interlocked.CompareExchange(ref _FailToBeLoaded, modified, original);

                } while (unchanged != original);
            }
        }

        /// <summary>
        /// Raised by TryRaiseLoadCompletedEvent with the live ReadyList, not a copy, while that
        /// list is locked. It fires whenever PendingList is empty at a call from LoadPlan, a timer
        /// pass or a finished download, so it can fire more than once for one plan.
        /// </summary>
        public delegate void LoadCompletedHandler(IList<XmlNode> objectNodes);
        private LoadCompletedHandler _LoadCompleted;
        public event LoadCompletedHandler LoadCompleted
        {
            add
            {
                LoadCompletedHandler original;
                LoadCompletedHandler unchanged;
                do
                {
                    original = _LoadCompleted;
                    LoadCompletedHandler modified = (LoadCompletedHandler)Delegate.Combine(original, value);
                    unchanged = Interlocked.CompareExchange(ref _LoadCompleted, modified, original);

                } while (unchanged != original);
            }
            remove
            {
                LoadCompletedHandler original;
                LoadCompletedHandler unchanged;
                do
                {
                    original = _LoadCompleted;
                    LoadCompletedHandler modified = (LoadCompletedHandler)Delegate.Remove(original, value);
                    unchanged = Interlocked.CompareExchange(ref _LoadCompleted, modified, original);

                } while (unchanged != original);
            }
        }

        #endregion

        /// <summary>
        /// Delay before each pending-list pass. The timer is one-shot (period Infinite) and
        /// ProcessPendingList re-arms it after finishing, so a new pass is scheduled only after the
        /// previous one ends.
        /// </summary>
        public static readonly int TIME_INTERVAL_IN_MILLISECONDS = 300; // 300 ms
        /// <summary>
        /// Start of local file names built for remote content: prefix, remote ID, a dot, then the
        /// file name of the download URL. With remote ID 42 and a URL whose path ends in model.eop,
        /// the name is EEP.42.model.eop.
        /// </summary>
        protected const string _FilenamePrefix = "EEP.";

        /// <summary>
        /// Receives every string event this class sends: PrepareLoadScene, LoadObjectsCount,
        /// BatchLoadObjects and FinishedLoadingAllObjects. When it is null those sends are skipped
        /// and BatchLoadObjects returns false.
        /// </summary>
        private EONEventStateMachine _EventStateMachine;
        public EONEventStateMachine EventStateMachine { get { return _EventStateMachine; } }
        protected string _PlanXmlPath = string.Empty;
        public string PlanXmlPath { get { return _PlanXmlPath; } }
        /// <summary>
        /// Plan parsed by LoadPlan. The validators rewrite its attributes in place, and the ready
        /// and pending lists hold nodes of this same document, so events sent later carry the
        /// rewritten paths. Abort sets it to null.
        /// </summary>
        protected XmlDocument _PlanXmlDocument;
        public XmlDocument PlanXmlDocument { get { return _PlanXmlDocument; } }

        /// <summary>
        /// One request per distinct source URL, added by PushDownloadRequestFor when a URL is first
        /// seen. LoadPlan starts a download for each entry, and ContentDownloaded removes the entry
        /// when its download ends, whatever the outcome.
        /// </summary>
        private List<ContentDownloadRequest> _DownloadRequests = new List<ContentDownloadRequest>();
        public IList<ContentDownloadRequest> DownloadRequests
        {
            get
            {
                if (_DownloadRequests == null)
                {
                    _DownloadRequests = new List<ContentDownloadRequest>();
                }
                return _DownloadRequests;
            }
        }

        /// <summary>
        /// Maps a source URL to its ContentDownloadRequest; this key is what merges requests from
        /// different nodes for the same URL. ContentDownloaded looks requests up here by the URL
        /// passed as the download's user state. Only Abort clears it.
        /// </summary>
        private HybridDictionary _UrlDownloadRequestHash = new HybridDictionary();
        public IDictionary UrlDownloadRequestHash
        {
            get
            {
                if (_UrlDownloadRequestHash == null)
                {
                    _UrlDownloadRequestHash = new HybridDictionary();
                }
                return _UrlDownloadRequestHash;
            }
        }

        /// <summary>
        /// Maps an XmlNode, by reference, to the List of ContentDownloadRequest still outstanding
        /// for it. LoadPlan treats a node with a non-empty list as pending, and ContentDownloaded
        /// drops the entry when the last request for that node finishes.
        /// </summary>
        private HybridDictionary _XmlNodeDownloadRequestHash = new HybridDictionary();
        public IDictionary XmlNodeDownloadRequestHash
        {
            get
            {
                if (_XmlNodeDownloadRequestHash == null)
                {
                    _XmlNodeDownloadRequestHash = new HybridDictionary();
                }
                return _XmlNodeDownloadRequestHash;
            }
        }

        /// <summary>
        /// Maps a source URL to the WebClient downloading it. An existing key stops LoadPlan from
        /// starting a second client for the same URL. ContentDownloaded removes the key when the
        /// download ends, and Abort cancels every client still listed.
        /// </summary>
        private HybridDictionary _UrlWebClientHash = new HybridDictionary();
        public IDictionary UrlWebClientHash
        {
            get
            {
                if (_UrlWebClientHash == null)
                {
                    _UrlWebClientHash = new HybridDictionary();
                }
                return _UrlWebClientHash;
            }
        }

        /// <summary>
        /// Nodes with nothing left to wait for. They are sent to the state machine in batches and
        /// are the argument of LoadCompleted. Nodes reach this list only in LoadPlan or through a
        /// timer pass out of PendingList.
        /// </summary>
        private List<XmlNode> _ReadyList = new List<XmlNode>();
        public IList<XmlNode> ReadyList
        {
            get
            {
                if (_ReadyList == null)
                {
                    _ReadyList = new List<XmlNode>();
                }
                return _ReadyList;
            }
        }

        /// <summary>
        /// Nodes that had at least one download request when LoadPlan sorted them. A timer pass
        /// moves a node out once its prototype file is not reported locked, and an Eop or WebPortal
        /// failure removes it entirely. LoadCompleted waits until this list is empty.
        /// </summary>
        private List<XmlNode> _PendingList = new List<XmlNode>();
        public IList<XmlNode> PendingList
        {
            get
            {
                if (_PendingList == null)
                {
                    _PendingList = new List<XmlNode>();
                }
                return _PendingList;
            }
        }

        /// <summary>
        /// One-shot timer driving ProcessPendingList. It is created near the end of LoadPlan, and
        /// TryRaiseLoadCompletedEvent or Dispose disposes it and sets it to null.
        /// </summary>
        private Timer _PendingListTimer;

        /// <summary>
        /// Only stores the state machine; nothing is loaded until LoadPlan is called.
        /// </summary>
        public EonContentLoader(EONEventStateMachine eventStateMachine)
        {
            _EventStateMachine = eventStateMachine;
        }

        /// <summary>
        /// Cancels downloads and empties all state through Abort, then stops the pending-list
        /// timer. Any exception is logged and not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Abort();
                if (_PendingListTimer != null)
                {
                    _PendingListTimer.Dispose();
                    _PendingListTimer = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("An error was encountered at void EonContentLoader.Dispose()", ex);
            }
        }

        /// <summary>
        /// Abort all existing asynchronous download requests and empty dictionaries.
        /// </summary>
        public void Abort()
        {
            // CancelAsync makes each client report its completion as cancelled. If that callback
            // runs after the maps below are emptied, ContentDownloaded finds no request for the
            // URL and does nothing.
            _PlanXmlPath = string.Empty;
            _PlanXmlDocument = null;
            lock (UrlWebClientHash.SyncRoot)
            {
                foreach (WebClient client in UrlWebClientHash.Values)
                {
                    client.CancelAsync();
                }
                UrlWebClientHash.Clear();
            }
            // Each collection is locked on its own and released before the next, so Abort never
            // holds two of these locks at once.
            lock (((ICollection)ReadyList).SyncRoot)
            {
                ReadyList.Clear();
            }
            lock (((ICollection)PendingList).SyncRoot)
            {
                PendingList.Clear();
            }
            lock (((ICollection)DownloadRequests).SyncRoot)
            {
                DownloadRequests.Clear();
            }
            lock (XmlNodeDownloadRequestHash.SyncRoot)
            {
                XmlNodeDownloadRequestHash.Clear();
            }
            lock (UrlDownloadRequestHash.SyncRoot)
            {
                UrlDownloadRequestHash.Clear();
            }
        }

        /// <summary>
        /// Timer callback, run on a thread-pool thread. A node leaves PendingList when it has no
        /// prototype element or when Utility.IsFileLocked returns false for its prototype path. The
        /// node's download request list is not consulted here.
        /// </summary>
        private void ProcessPendingList(object state)
        {
            IList<XmlNode> moveToReadyList = new List<XmlNode>(); // The destination list
            
            lock (((ICollection)PendingList).SyncRoot)
            {
                foreach (XmlNode node in PendingList)
                {
                    XmlAttribute attribute = GetXmlAttribute(node, "prototype", "value");
                    if (attribute != null)
                    {
                        if (!Utility.IsFileLocked(attribute.Value))
                        {
                            moveToReadyList.Add(node);
                        }
                    }
                    else
                    {
                        moveToReadyList.Add(node);
                    }
                }
                // Nodes are collected first and removed afterwards, because removing from
                // PendingList while the foreach above enumerates it would throw
                // InvalidOperationException.
                foreach (XmlNode move in moveToReadyList)
                {
                    PendingList.Remove(move); // Remove from PendingList and move to ReadyList...
                    lock (((ICollection)ReadyList).SyncRoot)
                    {
                        ReadyList.Add(move);
                    }
                    if (_ReadyToBeLoaded != null)
                    {
                        _ReadyToBeLoaded(move);
                    }
                }
                // Only the nodes moved in this pass are sent, as one BatchLoadObjects event; with
                // none moved, BatchLoadObjects sends nothing. This still runs with PendingList
                // locked.
                BatchLoadObjects(moveToReadyList); // Do batch processing automatically.
            }

            // Local copy because TryRaiseLoadCompletedEvent, running on another thread after a
            // download, may dispose the timer and null the field. A Change call that loses that
            // race throws ObjectDisposedException, which is ignored since the timer is no longer
            // needed.
            Timer timer = _PendingListTimer;
            if (timer != null)
            {
                try
                {
                    timer.Change(TIME_INTERVAL_IN_MILLISECONDS, Timeout.Infinite);
                }
                catch (ObjectDisposedException)
                {
                }
            }

            // Runs after re-arming, so if PendingList is now empty this disposes the timer just
            // re-armed and raises LoadCompleted.
            TryRaiseLoadCompletedEvent();
        }

        /// <summary>
        /// Entry point. The sequence is: Abort; parse; validate and sort every object node; send
        /// PrepareLoadScene with the rewritten plan; send the count; send the first batch; start
        /// downloads; start the timer. If the file does not exist, only the path is recorded. Any
        /// exception is logged and ends the run at the point where it was thrown.
        /// </summary>
        public bool LoadPlan(string planXml)
        {
            bool result = false;
            try
            {
                Abort();
                _PlanXmlPath = planXml;
                if (File.Exists(planXml))
                {
                    _PlanXmlDocument = new XmlDocument();
                    _PlanXmlDocument.Load(planXml);
                    // //object selects object elements at any depth, in document order.
                    XmlNodeList nodeList = _PlanXmlDocument.SelectNodes("//object");
                    foreach (XmlNode objectNode in nodeList)
                    {
                        // Braces around the id are stripped before anything else, so {A1} becomes
                        // A1.
                        ValidateId(objectNode);
                        // Only a failed prototype check drops the whole object: the node leaves
                        // the plan document before PrepareLoadScene sends it and goes into neither
                        // list. ValidateEop returns true both when the file is present and when a
                        // download for it was queued.
                        if (!ValidateEop(objectNode))
                        {
                            Logger.Warn(string.Format("Unable to validate eop: {0}", objectNode == null ? null : objectNode.OuterXml));
                            RemoveFromParentNode(objectNode); // This object will not be included in both pending and ready lists.
                        }
                        else
                        {
                            #region Validation
                            // Thumbnail, audio, video and presentation are optional. A validator
                            // returns false when its item cannot be used now and no download was
                            // queued, such as a missing file with no URL, or on an exception. The
                            // related attributes are then logged and emptied, so the object loads
                            // without that item.
                            if (!ValidateThumbnail(objectNode))
                            {
                                string failedReason = string.Empty;
                                XmlAttribute attribute = GetXmlAttribute(objectNode, "thumbnail", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                attribute = GetXmlAttribute(objectNode, "thumbnailUrl", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                Logger.Warn(string.Format("Unable to validate thumbnail: {0}", failedReason));
                            }

                            if (!ValidateAudio(objectNode))
                            {
                                string failedReason = string.Empty;
                                XmlAttribute attribute = GetXmlAttribute(objectNode, "interactionAudioPath", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                attribute = GetXmlAttribute(objectNode, "interactionAudioUrl", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                attribute = GetXmlAttribute(objectNode, "interactionAudioName", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                Logger.Warn(string.Format("Unable to validate audio: {0}", failedReason));
                            }

                            if (!ValidateVideo(objectNode))
                            {
                                string failedReason = string.Empty;
                                XmlAttribute attribute = GetXmlAttribute(objectNode, "interactionVideoPath", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                attribute = GetXmlAttribute(objectNode, "interactionVideoUrl", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                attribute = GetXmlAttribute(objectNode, "interactionVideoName", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                Logger.Warn(string.Format("Unable to validate video: {0}", failedReason));
                            }

                            if (!ValidatePresentation(objectNode))
                            {
                                string failedReason = string.Empty;
                                XmlAttribute attribute = GetXmlAttribute(objectNode, "interactionPresentationPath", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                attribute = GetXmlAttribute(objectNode, "interactionPresentationUrl", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                attribute = GetXmlAttribute(objectNode, "interactionPresentationName", "value");
                                if (attribute != null)
                                {
                                    failedReason += string.Format("\n{0}\n", attribute.OuterXml);
                                    attribute.Value = string.Empty;
                                }
                                Logger.Warn(string.Format("Unable to validate presentation: {0}", failedReason));
                            }
                            #endregion

                            // This call also stores an empty list for a node that queued nothing.
                            // A node whose validators pushed any request, including an optional
                            // one such as a thumbnail, goes to the pending list.
                            IList<ContentDownloadRequest> requests = GetDowloadRequestListFor(objectNode);
                            if (requests.Count > 0) // If there is pending download request(s) associated with this object, place it in the pending list.
                            {
                                lock (((ICollection)PendingList).SyncRoot)
                                {
                                    PendingList.Add(objectNode);
                                }
                            }
                            else // Place this object in ready list as it has nothing to load.
                            {
                                lock (((ICollection)ReadyList).SyncRoot)
                                {
                                    ReadyList.Add(objectNode);
                                }
                            }
                        }
                    }

                    // PrepareLoadScene goes first and sends the whole plan, already stripped of
                    // rejected objects and with rewritten paths; the count and the first batch
                    // follow it.
                    PrepareToLoadScene();
                    UpdateTotalObjectsToBeLoaded();
                    if (!BatchLoadObjects(ReadyList))
                    {
                        Logger.Warn("Failed to do batch load objects in ready list.");
                    }

                    // DownloadRequests already holds one entry per URL, and the UrlWebClientHash
                    // check also skips any URL whose client is already running. The URL is passed
                    // as the user state so ContentDownloaded can find the request.
                    lock (((ICollection)DownloadRequests).SyncRoot)
                    {
                        foreach (ContentDownloadRequest request in DownloadRequests)
                        {
                            if (request != null)
                            {
                                string sourceUrl = request.SourceURLPath;
                                lock (UrlWebClientHash.SyncRoot)
                                {
                                    if (!UrlWebClientHash.Contains(sourceUrl))
                                    {
                                        WebClient webClient = new WebClient();
                                        webClient.Headers.Add(HttpRequestHeader.UserAgent, "AlnoRa");
                                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(ContentDownloaded);
                                        UrlWebClientHash[sourceUrl] = webClient;
                                        webClient.DownloadFileAsync(new Uri(sourceUrl), request.DestinationPath, sourceUrl);
                                    }
                                }
                            }
                        }
                    }

                    // Started only after every download has begun; the first pass runs after 300
                    // ms.
                    _PendingListTimer = new Timer(new TimerCallback(ProcessPendingList), null, TIME_INTERVAL_IN_MILLISECONDS, Timeout.Infinite);
                    // If nothing is pending, this fires LoadCompleted right away and disposes the
                    // timer that was just created.
                    TryRaiseLoadCompletedEvent(); // Try raising the LoadCompleted event as soon as possible.
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.LoadPlan({0})", planXml), ex);
            }

            return result;
        }

        /// <summary>
        /// attributeXPath is evaluated relative to objectNode: "prototype" selects its first child
        /// element named prototype, and the result is that element's attribute named attributeName.
        /// The result is null when the node, the element or the attribute is missing, or when
        /// evaluation throws, which is logged.
        /// </summary>
        public XmlAttribute GetXmlAttribute(XmlNode objectNode, string attributeXPath, string attributeName = "value")
        {
            XmlAttribute result = null;
            try
            {
                if (objectNode != null)
                {
                    XmlNode contentNode = objectNode.SelectSingleNode(attributeXPath);
                    if (contentNode != null)
                    {
                        result = contentNode.Attributes[attributeName];
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at XmlAttribute EonContentLoader.GetXmlAttribute({0}, {1}, {2})", objectNode == null ? null : objectNode.OuterXml, attributeXPath, attributeName), ex);
            }
            return result;
        }

        /// <summary>
        /// Reads the value attribute of the isPortalGate child. Convert.ToBoolean accepts True or
        /// False in any letter case, with surrounding spaces. Other text throws, is logged and
        /// gives false, as does a missing element.
        /// </summary>
        public bool IsPortalGate(XmlNode objectNode)
        {
            bool result = false;
            try
            {
                XmlAttribute attribute = GetXmlAttribute(objectNode, "isPortalGate", "value");
                if (attribute != null)
                {
                    result = Convert.ToBoolean(attribute.Value);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.IsPortalGate({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Same as IsPortalGate, but for the isSmartObject child. Either flag sends ValidateEop and
        /// ValidateThumbnail down the bundled-resource branch, which downloads nothing.
        /// </summary>
        public bool IsInteractiveShape(XmlNode objectNode)
        {
            bool result = false;
            try
            {
                XmlAttribute attribute = GetXmlAttribute(objectNode, "isSmartObject", "value");
                if (attribute != null)
                {
                    result = Convert.ToBoolean(attribute.Value);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.IsInteractiveShape({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Strips one pair of enclosing braces in place: {A1} becomes A1 and {} becomes empty,
        /// while {A1 and A1} stay unchanged. With no id element or attribute, nothing changes.
        /// </summary>
        public void ValidateId(XmlNode objectNode)
        {
            try
            {
                XmlAttribute attribute = GetXmlAttribute(objectNode, "id", "value");
                if (attribute != null)
                {
                    string id = attribute.Value;
                    if (id.StartsWith("{") && id.EndsWith("}"))
                    {
                        attribute.Value = id.Substring(1, id.Length - 2);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at void EonContentLoader.ValidateId({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
        }

        /// <summary>
        /// True only when a parent existed and RemoveChild returned this same node; a node already
        /// detached gives false. The node is detached only from the document, not from the lists or
        /// maps.
        /// </summary>
        public bool RemoveFromParentNode(XmlNode objectNode)
        {
            bool result = false;
            try
            {
                if (objectNode != null && objectNode.ParentNode != null)
                {
                    result = objectNode.ParentNode.RemoveChild(objectNode) == objectNode;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.RemoveFromParentNode({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Lookup only, returning null for a URL never pushed. Entries are removed only by Abort,
        /// so a request whose download already ended can still be returned here.
        /// </summary>
        public ContentDownloadRequest GetDownloadRequestFor(string url)
        {
            ContentDownloadRequest result = null;
            try
            {
                lock (UrlDownloadRequestHash.SyncRoot)
                {
                    if (UrlDownloadRequestHash.Contains(url))
                    {
                        result = UrlDownloadRequestHash[url] as ContentDownloadRequest;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at ContentDownloadRequest EonContentLoader.GetDownloadRequestFor({0})", url), ex);
            }
            return result;
        }

        /// <summary>
        /// Not read-only: a node seen for the first time gets a new empty list stored for it, so
        /// the result is null only for a null node or on an exception. The stored list is the one
        /// that callers lock and modify.
        /// </summary>
        public IList<ContentDownloadRequest> GetDowloadRequestListFor(XmlNode objectNode)
        {
            IList<ContentDownloadRequest> result = null;
            try
            {
                if (objectNode != null)
                {
                    lock (XmlNodeDownloadRequestHash.SyncRoot)
                    {
                        if (!XmlNodeDownloadRequestHash.Contains(objectNode))
                        {
                            XmlNodeDownloadRequestHash[objectNode] = new List<ContentDownloadRequest>();
                        }
                        result = XmlNodeDownloadRequestHash[objectNode] as List<ContentDownloadRequest>;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at IList<ContentDownloadRequest> EonContentLoader.GetDownloadRequestListFor({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Removes duplicate requests by source URL. The first request for a URL is registered
        /// everywhere, and a later one adds this node as a requester of the cached request and
        /// adds the cached request to this node's own request list, so that node becomes pending.
        /// </summary>
        public bool PushDownloadRequestFor(ContentDownloadRequest request, XmlNode objectNode)
        {
            bool result = false;
            try
            {
                if (request != null && objectNode != null)
                {
                    string sourceUrl = request.SourceURLPath;
                    // Example: node A pushes R1 for URL U, so U maps to R1, DownloadRequests holds
                    // R1, A's list is [R1] and R1.Requesters is [A]. Node B then pushes R2 for U.
                    // R1 is found and R2 is dropped along with its DestinationPath, so B's list
                    // becomes [R1] and R1.Requesters becomes [A, B].
                    ContentDownloadRequest cached = GetDownloadRequestFor(sourceUrl);
                    if (cached == null)
                    {
                        lock (UrlDownloadRequestHash.SyncRoot)
                        {
                            UrlDownloadRequestHash[sourceUrl] = request; // This sourceUrl is the dictionary key and request is the value.
                            cached = request;
                        }
                        lock (((ICollection)DownloadRequests).SyncRoot)
                        {
                            DownloadRequests.Add(cached);
                        }
                    }
                    IList<ContentDownloadRequest> collection = GetDowloadRequestListFor(objectNode);
                    lock (((ICollection)collection).SyncRoot)
                    {
                        if (!collection.Contains(cached))
                        {
                            collection.Add(cached);
                        }
                    }
                    // The validators add objectNode to a new request's Requesters before pushing
                    // it, so this Contains check keeps the node from being listed twice.
                    lock (((ICollection)cached.Requesters).SyncRoot)
                    {
                        if (!cached.Requesters.Contains(objectNode))
                        {
                            cached.Requesters.Add(objectNode);
                        }
                    }
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.PushDownloadRequestFor({0}, {1})", request == null ? null : request.SourceURLPath, objectNode == null ? null : objectNode.OuterXml), ex);
                // On an exception the node-to-request links made so far are undone. The URL map
                // and DownloadRequests are left as they are.
                RemoveDownloadRequestFor(request, objectNode);
            }
            return result;
        }

        /// <summary>
        /// Undoes both directions of the link between one node and one request. The request stays
        /// in DownloadRequests and in the URL map, so its download is not stopped.
        /// </summary>
        public bool RemoveDownloadRequestFor(ContentDownloadRequest request, XmlNode objectNode)
        {
            bool result = false;
            IList<ContentDownloadRequest> requests;
            try
            {
                if (request != null && objectNode != null)
                {
                    lock (((ICollection)request.Requesters).SyncRoot)
                    {
                        request.Requesters.Remove(objectNode);
                    }

                    requests = GetDowloadRequestListFor(objectNode);
                    if (requests != null)
                    {
                        lock (((ICollection)requests).SyncRoot)
                        {
                            requests.Remove(request);
                        }
                    }

                    result = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.RemoveDownloadRequestFor({0}, {1})", request == null ? null : request.SourceURLPath, objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Returns true when the prototype is usable now or a download for it was queued; false
        /// makes LoadPlan drop the object. A missing prototype element gives false.
        /// </summary>
        public bool ValidateEop(XmlNode objectNode)
        {
            bool result = false;
            try
            {
                XmlAttribute prototype = GetXmlAttribute(objectNode, "prototype", "value");
                if (prototype != null)
                {
                    if (IsPortalGate(objectNode) || IsInteractiveShape(objectNode))
                    {
                        // Bundled objects: the prototype value is a path under the application's
                        // Resources folder, and only whether that file exists is checked. Nothing
                        // is downloaded.
                        result = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", prototype.Value));
                    }
                    else
                    {
                        int remoteID = -1;
                        // Ordinary objects: the prototype is re-rooted at PrototypesPath by its
                        // file name, whatever folder the plan gave. A non-numeric remoteID makes
                        // Convert.ToInt32 throw, which the outer catch turns into false.
                        prototype.Value = Path.Combine(Configurations.PrototypesPath, Path.GetFileName(prototype.Value));
                        XmlAttribute attribute = GetXmlAttribute(objectNode, "remoteID", "value");
                        if (attribute != null)
                        {
                            remoteID = Convert.ToInt32(attribute.Value);
                        }
                        attribute = GetXmlAttribute(objectNode, "prototypeUrl", "value");
                        string localpath = Path.Combine(Configurations.PrototypesPath, prototype.Value);
                        if (remoteID > 0)
                        {
                            EonContent theContent = null;
                            try
                            {
                                // A positive remote ID refreshes prototypeUrl from the record
                                // returned by EEPortalServices.GetContent. If that call throws,
                                // the error is logged and the URL from the plan is kept.
                                theContent = EEPortalServices.GetContent(remoteID, FileFormat.Eon);
                                if (theContent != null && attribute != null)
                                {
                                    attribute.Value = theContent.ContentURL;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(string.Format("An exception was thrown when attempting to get content information bool EonContentLoader.ValidateEop({0})", objectNode == null ? null : objectNode.OuterXml), ex);
                            }
                            if (attribute != null)
                            {
                                Uri uri = new Uri(attribute.Value);
                                string filename = _FilenamePrefix + remoteID.ToString() + "." + Path.GetFileName(uri.LocalPath);
                                // The name switches to the prefixed form only when it differs from
                                // the current file name, ignoring case, and nothing exists at
                                // localpath, so a file already present keeps its name.
                                if ((String.Compare(filename, Path.GetFileName(prototype.Value), true) != 0) && !File.Exists(localpath))
                                {
                                    prototype.Value = Path.Combine(Configurations.PrototypesPath, filename);
                                    localpath = prototype.Value;
                                }
                            }
                        }

                        // A download is needed when the file is missing or, when a URL attribute
                        // exists, when DownloadValidator.ValidateChecksum returns false for the
                        // local file and that URL. Without a connection or a non-blank URL, the
                        // result stays false.
                        if (!File.Exists(localpath) || (attribute != null && !DownloadValidator.ValidateChecksum(localpath, attribute.Value)))
                        {
                            if (NetworkMonitor.CheckForInternetConnection() && attribute != null && !string.IsNullOrWhiteSpace(attribute.Value))
                            {
                                ContentDownloadRequest request = new ContentDownloadRequest();
                                request.DestinationPath = localpath;
                                request.SourceURLPath = attribute.Value;
                                request.Type = ContentType.Eop;
                                request.ContentID = remoteID;
                                request.FileSize = 0;
                                // fileSize is optional. A non-numeric value makes Convert.ToInt64
                                // throw, and the whole check returns false before anything is
                                // pushed.
                                XmlAttribute size = GetXmlAttribute(objectNode, "fileSize", "value");
                                if (size != null)
                                {
                                    request.FileSize = Convert.ToInt64(size.Value);
                                }
                                request.IsDownloaded = false;
                                request.Requesters.Add(objectNode);
                                result = PushDownloadRequestFor(request, objectNode);
                            }
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.ValidateEop({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Same contract as ValidateEop, except that the thumbnail attribute keeps only a file name
        /// rather than a full path, and no checksum is compared. ContentID stays -1, so a finished
        /// thumbnail never increments the download count.
        /// </summary>
        public bool ValidateThumbnail(XmlNode objectNode)
        {
            bool result = false;
            try
            {
                XmlAttribute attribute = GetXmlAttribute(objectNode, "thumbnail", "value");
                if (attribute != null)
                {
                    if (IsPortalGate(objectNode) || IsInteractiveShape(objectNode))
                    {
                        // For bundled objects the value is parsed as a Uri and looked up among
                        // application resources. The result is true unless the Uri constructor or
                        // this lookup throws.
                        Application.GetResourceStream(new Uri(attribute.Value));
                        result = true;
                    }
                    else
                    {
                        int remoteID = -1;
                        // Keeps only the file name; the file itself is looked for under
                        // ThumbnailsPath.
                        attribute.Value = Path.GetFileName(attribute.Value);
                        XmlAttribute remote = GetXmlAttribute(objectNode, "remoteID", "value");
                        if (remote != null)
                        {
                            remoteID = Convert.ToInt32(remote.Value);
                        }
                        remote = GetXmlAttribute(objectNode, "thumbnailUrl", "value");
                        string localpath = Path.Combine(Configurations.ThumbnailsPath, attribute.Value);
                        if (remoteID > 0)
                        {
                            
                            EonContent theContent = null;
                            try
                            {
                                theContent = EEPortalServices.GetContent(remoteID, FileFormat.Thumbnail);
                                if (theContent != null && remote != null)
                                {
                                    remote.Value = theContent.ThumbnailURL;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(string.Format("An exception was thrown when attempting to get content information bool EonContentLoader.ValidateThumbnail({0})", objectNode == null ? null : objectNode.OuterXml), ex);
                            }
                            if (remote != null)
                            {
                                Uri uri = new Uri(remote.Value);
                                string filename = _FilenamePrefix + remoteID.ToString() + "." + Path.GetFileName(uri.LocalPath);
                                // With remote ID 42 and a thumbnail URL ending in thumb.png, the
                                // candidate name is EEP.42.thumb.png. It replaces the attribute
                                // only if the names differ and nothing exists at localpath.
                                if ((String.Compare(filename, attribute.Value, true) != 0) && !File.Exists(localpath))
                                {
                                    attribute.Value = filename;
                                    localpath = Path.Combine(Configurations.ThumbnailsPath, attribute.Value);
                                }
                            }
                        }
                        if (!File.Exists(localpath))
                        {
                            if (NetworkMonitor.CheckForInternetConnection() && remote != null && !string.IsNullOrWhiteSpace(remote.Value))
                            {
                                ContentDownloadRequest request = new ContentDownloadRequest();
                                request.DestinationPath = localpath;
                                request.SourceURLPath = remote.Value;
                                request.Type = ContentType.Thumbnail;
                                request.ContentID = -1;
                                request.FileSize = 0;
                                request.IsDownloaded = false;
                                request.Requesters.Add(objectNode);
                                result = PushDownloadRequestFor(request, objectNode);
                            }
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.ValidateThumbnail({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Four cases. With no path and no URL, the name attribute is emptied and the check passes.
        /// A path to an existing file under AudiosPath also passes. A missing file with a URL and a
        /// connection queues a download. Anything else gives false, after which LoadPlan empties
        /// all three audio attributes.
        /// </summary>
        public bool ValidateAudio(XmlNode objectNode)
        {
            bool result = false;
            try
            {
                XmlAttribute localNode = GetXmlAttribute(objectNode, "interactionAudioPath", "value");
                XmlAttribute remoteNode = GetXmlAttribute(objectNode, "interactionAudioUrl", "value");
                bool localEmpty = localNode == null ? true : string.IsNullOrWhiteSpace(localNode.Value);
                bool remoteEmpty = remoteNode == null ? true : string.IsNullOrWhiteSpace(remoteNode.Value);
                if (localEmpty && remoteEmpty)
                {
                    XmlAttribute nameNode = GetXmlAttribute(objectNode, "interactionAudioName", "value");
                    if (nameNode != null)
                    {
                        nameNode.Value = string.Empty;
                    }
                    result = true;
                }
                else
                {
                    if (!localEmpty)
                    {
                        // The given path is reduced to its file name and re-rooted, so
                        // some\dir\song.mp3 becomes song.mp3 under AudiosPath. This rewrite
                        // happens even if the file then turns out to be missing.
                        localNode.Value = Path.Combine(Configurations.AudiosPath, Path.GetFileName(localNode.Value));
                        localEmpty = string.IsNullOrWhiteSpace(localNode.Value);
                    }
                    if (localEmpty || !File.Exists(localNode.Value))
                    {
                        if (NetworkMonitor.CheckForInternetConnection() && !remoteEmpty)
                        {
                            ContentDownloadRequest request = new ContentDownloadRequest();
                            // With only a URL, the file goes under AudiosPath by the URL's file name.
                            string destination = localEmpty ? Path.Combine(Configurations.AudiosPath, Path.GetFileName(remoteNode.Value)) : localNode.Value;
                            // The path attribute is written only if it exists; otherwise the
                            // destination is kept only in the request.
                            if (localNode != null)
                            {
                                localNode.Value = destination;
                            }
                            request.DestinationPath = destination;
                            request.SourceURLPath = remoteNode.Value;
                            request.Type = ContentType.Audio;
                            request.IsDownloaded = false;
                            request.Requesters.Add(objectNode);
                            result = PushDownloadRequestFor(request, objectNode);
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.ValidateAudio({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Mirrors ValidateAudio, using the video attributes and VideosPath; its catch logs at
        /// warning level rather than error.
        /// </summary>
        public bool ValidateVideo(XmlNode objectNode)
        {
            bool result = false;
            try
            {
                XmlAttribute localNode = GetXmlAttribute(objectNode, "interactionVideoPath", "value");
                XmlAttribute remoteNode = GetXmlAttribute(objectNode, "interactionVideoUrl", "value");
                bool localEmpty = localNode == null ? true : string.IsNullOrWhiteSpace(localNode.Value);
                bool remoteEmpty = remoteNode == null ? true : string.IsNullOrWhiteSpace(remoteNode.Value);
                if (localEmpty && remoteEmpty)
                {
                    XmlAttribute nameNode = GetXmlAttribute(objectNode, "interactionVideoName", "value");
                    if (nameNode != null)
                    {
                        nameNode.Value = string.Empty;
                    }
                    result = true;
                }
                else
                {
                    if (!localEmpty)
                    {
                        localNode.Value = Path.Combine(Configurations.VideosPath, Path.GetFileName(localNode.Value));
                        localEmpty = string.IsNullOrWhiteSpace(localNode.Value);
                    }
                    if (localEmpty || !File.Exists(localNode.Value))
                    {
                        if (NetworkMonitor.CheckForInternetConnection() && !remoteEmpty)
                        {
                            ContentDownloadRequest request = new ContentDownloadRequest();
                            // With only a URL, the file goes under VideosPath by the URL's file name.
                            string destination = localEmpty ? Path.Combine(Configurations.VideosPath, Path.GetFileName(remoteNode.Value)) : localNode.Value;
                            if (localNode != null)
                            {
                                localNode.Value = destination;
                            }
                            request.DestinationPath = destination;
                            request.SourceURLPath = remoteNode.Value;
                            request.Type = ContentType.Video;
                            request.IsDownloaded = false;
                            request.Requesters.Add(objectNode);
                            result = PushDownloadRequestFor(request, objectNode);
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(string.Format("An error was encountered at bool EonContentLoader.ValidateVideo({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Unlike audio and video, the local item is a folder: a downloaded package is handed to
        /// EoSFile.UnpackagePresentation with a folder as its target, so existence is checked with
        /// Directory.Exists.
        /// </summary>
        public bool ValidatePresentation(XmlNode objectNode)
        {
            bool result = false;
            try
            {
                XmlAttribute localNode = GetXmlAttribute(objectNode, "interactionPresentationPath", "value");
                XmlAttribute remoteNode = GetXmlAttribute(objectNode, "interactionPresentationUrl", "value");
                bool localEmpty = localNode == null ? true : string.IsNullOrWhiteSpace(localNode.Value);
                bool remoteEmpty = remoteNode == null ? true : string.IsNullOrWhiteSpace(remoteNode.Value);
                if (localEmpty && remoteEmpty)
                {
                    XmlAttribute nameNode = GetXmlAttribute(objectNode, "interactionPresentationName", "value");
                    if (nameNode != null)
                    {
                        nameNode.Value = string.Empty;
                    }
                    result = true;
                }
                else
                {
                    // When a URL is given, the path comes from the URL rather than the plan. A URL
                    // ending in deck.pkg gives the folder deck under PresentationsPath, the same
                    // folder ContentDownloaded passes on after download.
                    if (!remoteEmpty)
                    {
                        if (localNode != null)
                        {
                            localNode.Value = Path.Combine(Configurations.PresentationsPath, Path.GetFileNameWithoutExtension(remoteNode.Value));
                        }
                        localEmpty = localNode == null || string.IsNullOrWhiteSpace(localNode.Value);
                    }
                    else if (!localEmpty)
                    {
                        // With only a path, the text after the last backslash is kept, so a\b\deck
                        // becomes deck under PresentationsPath. A value with no backslash, or one
                        // ending in a backslash, is emptied, and the check then fails because
                        // there is no URL to download.
                        string filename = String.Empty;
                        int last = localNode.Value.LastIndexOf('\\');
                        if (last != -1 && (last + 1 < localNode.Value.Length))
                        {
                            filename = localNode.Value.Substring(last + 1);
                        }

                        localNode.Value = string.IsNullOrWhiteSpace(filename) ? String.Empty : Path.Combine(Configurations.PresentationsPath, filename);
                        localEmpty = string.IsNullOrWhiteSpace(localNode.Value);
                    }

                    if (localEmpty || !Directory.Exists(localNode.Value))
                    {
                        if (NetworkMonitor.CheckForInternetConnection() && !remoteEmpty)
                        {
                            ContentDownloadRequest request = new ContentDownloadRequest();
                            // The package keeps its full file name, for example deck.pkg under
                            // PresentationsPath, in the same directory as the folder derived from
                            // it.
                            request.DestinationPath = Path.Combine(Configurations.PresentationsPath, Path.GetFileName(remoteNode.Value));
                            request.SourceURLPath = remoteNode.Value;
                            request.Type = ContentType.Presentation;
                            request.IsDownloaded = false;
                            request.Requesters.Add(objectNode);
                            result = PushDownloadRequestFor(request, objectNode);
                        }
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("An error was encountered at bool EonContentLoader.ValidatePresentation({0})", objectNode == null ? null : objectNode.OuterXml), ex);
            }
            return result;
        }

        /// <summary>
        /// Sends the given nodes to the state machine as one event: "BatchLoadObjects=" followed by
        /// an XML document whose objects root holds a copy of each node. Returns false when there
        /// is no state machine or the list is empty. The caller's list is locked, so LoadPlan
        /// passes ReadyList and a timer pass passes its own list.
        /// </summary>
        public bool BatchLoadObjects(IList<XmlNode> nodeObjects)
        {
            bool result = false;
            try
            {
                lock (((ICollection)nodeObjects).SyncRoot)
                {
                    if (EventStateMachine != null && nodeObjects.Count > 0)
                    {
                        XmlDocument batchDocument = new XmlDocument();
                        batchDocument.AppendChild(batchDocument.CreateXmlDeclaration("1.0", null, null));
                        XmlElement objectsElement = batchDocument.CreateElement("objects");
                        batchDocument.AppendChild(objectsElement);
                        foreach (XmlNode node in nodeObjects)
                        {
                            // ImportNode with deep set copies each node into the batch document.
                            // The originals belong to the plan document and could not be appended
                            // here directly; they stay where they are.
                            objectsElement.AppendChild(batchDocument.ImportNode(node, true));
                        }
                        EventStateMachine.SendEventToEon("BatchLoadObjects=" + batchDocument.OuterXml);
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("An error was encountered at bool EonContentLoader.BatchLoadObjects(IList<XmlNode>)", ex);
            }
            return result;
        }

        /// <summary>
        /// Called from LoadPlan, from every timer pass and from every finished download. While any
        /// node is pending nothing happens; otherwise the timer is stopped and LoadCompleted
        /// receives ReadyList. Returns whether PendingList was empty.
        /// </summary>
        public bool TryRaiseLoadCompletedEvent()
        {
            bool result = PendingList.Count == 0;
            if (result)
            {
                if (_PendingListTimer != null)
                {
                    _PendingListTimer.Dispose();
                    _PendingListTimer = null;
                }
                if (_LoadCompleted != null)
                {
                    lock (((ICollection)ReadyList).SyncRoot)
                    {
                        _LoadCompleted(ReadyList);
                    }
                }
            }
            return result;
        }

        public bool UpdateTotalObjectsToBeLoaded()
        {
            bool result = false;
            try
            {
                // The count is ready plus pending nodes, so 3 ready and 2 pending send
                // LoadObjectsCount=5. It is also written to the length attribute of the first
                // objects element in the plan, if that attribute exists. OnDownloadContentFailed
                // calls this again after dropping a node, so the receiver sees the lowered count.
                int count = ReadyList.Count + PendingList.Count;
                if (_PlanXmlDocument != null)
                {
                    XmlNode node = _PlanXmlDocument.SelectSingleNode("//objects");
                    if (node != null)
                    {
                        XmlAttribute lengthAttribute = node.Attributes["length"];
                        if (lengthAttribute != null)
                        {
                            lengthAttribute.Value = count.ToString();
                        }
                    }
                }
                if (_EventStateMachine != null)
                {
                    _EventStateMachine.SendEventToEon("LoadObjectsCount=" + count.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error("An error was encountered at bool EonContentLoader.UpdateTotalContentToBeLoaded()", ex);
            }
            return result;
        }

        public void PrepareToLoadScene()
        {
            // Sends PrepareLoadScene= followed by the full plan XML, or followed by nothing when
            // no plan is loaded.
            if (_EventStateMachine != null)
            {
                _EventStateMachine.SendEventToEon("PrepareLoadScene=" + (_PlanXmlDocument == null ? string.Empty : _PlanXmlDocument.OuterXml));
            }
        }

        public void FinalizeLoadScene()
        {
            // Sends FinishedLoadingAllObjects= with the plan XML, in the same form as
            // PrepareToLoadScene.
            if (_EventStateMachine != null)
            {
                _EventStateMachine.SendEventToEon("FinishedLoadingAllObjects=" + (_PlanXmlDocument == null ? string.Empty : _PlanXmlDocument.OuterXml));
            }
        }

        /// <summary>
        /// DownloadFileCompleted handler for the clients started in LoadPlan. The user state is the
        /// source URL, which is used to look up the shared request.
        /// </summary>
        public void ContentDownloaded(object sender, AsyncCompletedEventArgs args)
        {
            try
            {
                if (args != null)
                {
                    string sourceUrl = args.UserState.ToString();
                    ContentDownloadRequest request = null;
                    lock (UrlDownloadRequestHash.SyncRoot)
                    {
                        request = UrlDownloadRequestHash[sourceUrl] as ContentDownloadRequest;
                    }
                    // If there is no request for the URL, for instance after Abort cleared the
                    // map, the callback does nothing.
                    if (request != null)
                    {
                        // Cancelled and failed downloads go through OnDownloadContentFailed and
                        // raise no completion event; the cleanup below still runs for them.
                        if (args.Cancelled)
                        {
                            Logger.Warn(string.Format("Download of {0} has been canceled!", sourceUrl));
                            OnDownloadContentFailed(request, args);
                        }
                        else if (args.Error != null)
                        {
                            Logger.Error(string.Format("An error was encountered when downloading {0}!", sourceUrl), args.Error);
                            OnDownloadContentFailed(request, args);
                        }
                        else
                        {
                            switch (request.Type)
                            {
                                case ContentType.Eop:
                                    // An Eop file is checked again after download with the same
                                    // checksum routine ValidateEop uses. A mismatch deletes the
                                    // file and drops the requesting objects through
                                    // OnDownloadContentFailed.
                                    if (!DownloadValidator.ValidateChecksum(request.DestinationPath, sourceUrl))
                                    {
                                        OnDownloadContentFailed(request, args);
                                    }
                                    else
                                    {
                                        // Only content with a positive ID is reported. A failure
                                        // to report is logged and does not affect the download
                                        // result.
                                        if (request.ContentID > 0)
                                        {
                                            try
                                            {
                                                EEPortalServices.IncreaseContentDownloadCount(CylaDor.ExperienceServices.Configurations.DefaultUserid, request.ContentID);
                                            }
                                            catch (Exception ex)
                                            {
                                                Logger.Error("An exception was thrown by  EEPortalServices.IncreaseContentDownloadCount", ex);
                                            }
                                        }
                                        request.IsDownloaded = true;
                                    }
                                    break;
                                case ContentType.Presentation:
                                    // The target folder is named after the package file without
                                    // its extension. Every node sharing this request gets that
                                    // folder as its presentation path.
                                    string destination = Path.Combine(Configurations.PresentationsPath, Path.GetFileNameWithoutExtension(request.DestinationPath));
                                    EoSFile.UnpackagePresentation(request.DestinationPath, destination);
                                    // Update interactionPresentationPath for all 'self observers'.
                                    lock (((ICollection)request.Requesters).SyncRoot)
                                    {
                                        foreach (XmlNode node in request.Requesters)
                                        {
                                            XmlAttribute attribute = GetXmlAttribute(node, "interactionPresentationPath", "value");
                                            if (attribute != null)
                                            {
                                                attribute.Value = destination;
                                            }
                                        }
                                    }
                                    request.IsDownloaded = true;
                                    break;
                                // Thumbnail, audio, video and any other type need no
                                // post-processing.
                                default:
                                    request.IsDownloaded = true;
                                    break;
                            }

                            if (_DownloadContentCompleted != null)
                            {
                                _DownloadContentCompleted(request, args);
                            }
                        }

                        // Cleanup for every outcome: the request leaves DownloadRequests and the
                        // URL's client entry is dropped. Its entry in UrlDownloadRequestHash
                        // stays.
                        lock (((ICollection)DownloadRequests).SyncRoot)
                        {
                            DownloadRequests.Remove(request);
                        }
                        lock (UrlWebClientHash.SyncRoot)
                        {
                            UrlWebClientHash.Remove(sourceUrl);
                        }
                        lock (((ICollection)request.Requesters).SyncRoot)
                        {
                            // For each node that waited on this request, the request is taken out
                            // of that node's list. When the list becomes empty, the node's map
                            // entry is removed and its content record is passed to
                            // RepositoryManager. The node itself stays in PendingList until a
                            // timer pass moves it.
                            foreach (XmlNode node in request.Requesters)
                            {
                                if (node != null)
                                {
                                    IList<ContentDownloadRequest> collection = GetDowloadRequestListFor(node);
                                    if (collection != null)
                                    {
                                        lock (((ICollection)collection).SyncRoot)
                                        {
                                            // For a node already dropped by
                                            // OnDownloadContentFailed, the lookup above creates a
                                            // fresh empty list, Remove returns false, and nothing
                                            // is saved.
                                            if (collection.Remove(request) && collection.Count == 0)
                                            {
                                                lock (XmlNodeDownloadRequestHash.SyncRoot)
                                                {
                                                    XmlNodeDownloadRequestHash.Remove(node);
                                                }

                                                // Without a remoteID attribute, GetContent is asked
                                                // for ID -1, and a record is saved only when one
                                                // comes back with a positive ID. A non-numeric
                                                // remoteID throws, and the outer catch then ends the
                                                // callback.
                                                int remoteID = -1;
                                                XmlAttribute attribute = GetXmlAttribute(node, "remoteID", "value");
                                                if (attribute != null)
                                                {
                                                    remoteID = Convert.ToInt32(attribute.Value);
                                                }
                                                EonContent theContent = null;
                                                try
                                                {
                                                    theContent = EEPortalServices.GetContent(remoteID, FileFormat.Eon);
                                                }
                                                catch (Exception ex)
                                                {
                                                    Logger.Error("An exception was thrown by CylaDor.ExperienceServices.EEPortalServices.GetContent", ex);
                                                }
                                                if (theContent != null && theContent.ID > 0)
                                                {
                                                    RepositoryManager.Instance.SaveContentMetadataToLocalStorage(ContentConversion.ConvertFromAlvavelContent(theContent));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // May raise LoadCompleted if no node is pending any more.
                        TryRaiseLoadCompletedEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("An error was encountered at void EonContentLoader.ContentDownloaded(object, AsyncCompletedEventArgs)", ex);
            }
        }

        /// <summary>
        /// Deletes whatever was written to the destination path, then handles each node sharing the
        /// request by type. A failed Eop or WebPortal download drops the object. A failed audio,
        /// video or presentation download only empties those attributes, so the object loads
        /// without them. Other types need nothing beyond the file deletion.
        /// </summary>
        public void OnDownloadContentFailed(ContentDownloadRequest request, AsyncCompletedEventArgs args)
        {
            IList<ContentDownloadRequest> requests;
            try
            {
                if (request != null)
                {
                    // The destination may hold a partial download or, for an Eop, a complete file
                    // that failed its checksum.
                    if (File.Exists(request.DestinationPath))
                    {
                        File.Delete(request.DestinationPath);
                    }
                    lock (((ICollection)request.Requesters).SyncRoot)
                    {
                        foreach (XmlNode node in request.Requesters)
                        {
                            switch (request.Type)
                            {
                                case ContentType.Eop: // Just remove all download requests for this node!
                                case ContentType.WebPortal:
                                    // The object leaves the plan document and is unlinked from
                                    // every other request it waits on. The failed request itself
                                    // is skipped, because its Requesters list is being enumerated
                                    // by the loop above and must not change here.
                                    RemoveFromParentNode(node);
                                    requests = GetDowloadRequestListFor(node);
                                    lock (((ICollection)requests).SyncRoot)
                                    {
                                        foreach (ContentDownloadRequest req in requests)
                                        {
                                            if (req != null && req != request)
                                            {
                                                req.Requesters.Remove(node); // There could be othe requesters associated with this request!
                                            }
                                        }
                                    }
                                    // Removing the map entry and the PendingList entry keeps a
                                    // timer pass from moving this node to ReadyList. The count is
                                    // then resent without it before FailToBeLoaded fires.
                                    lock (XmlNodeDownloadRequestHash.SyncRoot)
                                    {
                                        XmlNodeDownloadRequestHash.Remove(node);
                                    }
                                    lock (((ICollection)PendingList).SyncRoot)
                                    {
                                        PendingList.Remove(node);
                                    }
                                    UpdateTotalObjectsToBeLoaded();
                                    if (_FailToBeLoaded != null)
                                    {
                                        _FailToBeLoaded(node);
                                    }
                                    break;
                                // The node stays pending and keeps its prototype; emptying the
                                // path, URL and name attributes means the object loads with no
                                // audio.
                                case ContentType.Audio: // Keep Eop and clean up audio data.
                                    XmlAttribute attribute = GetXmlAttribute(node, "interactionAudioPath", "value");
                                    if (attribute != null)
                                    {
                                        attribute.Value = string.Empty;
                                    }
                                    attribute = GetXmlAttribute(node, "interactionAudioUrl", "value");
                                    if (attribute != null)
                                    {
                                        attribute.Value = string.Empty;
                                    }
                                    attribute = GetXmlAttribute(node, "interactionAudioName", "value");
                                    if (attribute != null)
                                    {
                                        attribute.Value = string.Empty;
                                    }
                                    break;
                                // Video and presentation failures are handled like audio, each
                                // emptying its own three attributes.
                                case ContentType.Video:
                                    attribute = GetXmlAttribute(node, "interactionVideoPath", "value");
                                    if (attribute != null)
                                    {
                                        attribute.Value = string.Empty;
                                    }
                                    attribute = GetXmlAttribute(node, "interactionVideoUrl", "value");
                                    if (attribute != null)
                                    {
                                        attribute.Value = string.Empty;
                                    }
                                    attribute = GetXmlAttribute(node, "interactionVideoName", "value");
                                    if (attribute != null)
                                    {
                                        attribute.Value = string.Empty;
                                    }
                                    break;
                                case ContentType.Presentation:
                                    attribute = GetXmlAttribute(node, "interactionPresentationPath", "value");
                                    if (attribute != null)
                                    {
                                        attribute.Value = string.Empty;
                                    }
                                    attribute = GetXmlAttribute(node, "interactionPresentationUrl", "value");
                                    if (attribute != null)
                                    {
                                        attribute.Value = string.Empty;
                                    }
                                    attribute = GetXmlAttribute(node, "interactionPresentationName", "value");
                                    if (attribute != null)
                                    {
                                        attribute.Value = string.Empty;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("An error was encountered at EonContentLoader.OnDownloadFailed(ContentDownloadRequest, AsyncCompletedEventArgs)", ex);
            }
        }
    }
}
