using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;
using AlnoRa.Common.PlanLocker;
using AlnoRa.Model;
using AlnoRa.Model.Exceptions;
using AlnoRa.Model.Media;
using AlnoRa.Utility;
using BribeNor.Control.PresentationConversion;
using BribeNor.UI.SharedComponent.Controller;
using BribeNor.UI.SharedComponent.EEPAuthService;
using EONWiki = LorveVio.SharedComponent.Model.Media.EONWiki;
using EONQWiki = LorveVio.SharedComponent.Model.Media.EONQWiki;
using LorveVio.SharedComponent;
using LorveVio.SharedComponent.Model.Media;
using Newtonsoft.Json;
using BribeNor.UI.SharedComponent.Model;
using System.IO.Compression;

namespace AlnoRa.Controller
{
    /// <summary>
    /// Sends editor commands to the embedded engine and turns the engine's "Name=value" replies
    /// into events for the UI.
    /// </summary>
    public class CreatorEonController : LorveVioController
    {
        public delegate void FileSavedHandler(bool val,  EOSInformation eosInfo);
        public delegate void FileOpenedHandler(bool val);
        public delegate void ThumbnailCreatedHandler();
        public delegate void LockPlanHandler(bool val);
        public delegate void IsShowGridHandler(bool val);
        public delegate void IsWaitingForObjectLoadedHandler(bool val);
        public delegate void AudioLoadRequestedHandler(EONAudio audio);
        public delegate void PresentationLoadRequestedHandler(EONPresentation pre);
        public delegate void VideoLoadRequestedHandler(EONVideo vid);
        public delegate void WikiLoadRequestedHandler(EONWiki wiki);
        public delegate void QWikiLoadRequestedHandler(EONQWiki qwiki);
        public delegate void HyperlinkLoadRequestedHandler(EONHyperlink hyperlink);
        public delegate void GateUpdateRequestHandler(string url);
        public delegate void AddGateRequestHandler();
        public delegate void EditVirtualTourPlanHandler();
        public delegate void ObjectAddedHandler();
        public delegate void ObjectRemovedHandler();

        public event FileSavedHandler FileSaved;
        public event FileOpenedHandler FileOpened;
        public event ThumbnailCreatedHandler ThumbnailCreated;
        public event LockPlanHandler LockPlanEvent;
        public event IsShowGridHandler OnIsShowGridChanged;
        public event IsWaitingForObjectLoadedHandler OnIsWaitingForObjectLoadedChanged;
        public event AudioLoadRequestedHandler AudioLoadRequested;
        public event PresentationLoadRequestedHandler PresentationLoadRequested;
        public event VideoLoadRequestedHandler VideoLoadRequested;
        public event WikiLoadRequestedHandler WikiLoadRequested;
        public event QWikiLoadRequestedHandler QWikiLoadRequested;
        public event HyperlinkLoadRequestedHandler HyperlinkLoadRequested;
        public event GateUpdateRequestHandler GateUpdateRequest;
        public event AddGateRequestHandler AddGateRequest;
        public event EditVirtualTourPlanHandler EditVirtualTourPlan;
        public event ObjectAddedHandler ObjectAdded;
        public event ObjectRemovedHandler ObjectRemoved;

        internal SceneObjectCollection SceneObjectCollection
        {
            get { return _SceneObjectCollection; }
        }

        /// <summary>
        /// Turns one "Name=value" message from the engine into collection updates and events. Names
        /// are matched without regard to letter case, and the first matching branch wins.
        /// </summary>
        public override void ProcessOutEvent(string _values)
        {
            string[] eventvalp = _values.Split('=');

            if (eventvalp.Length > 1)
            {
                //Add the support of free text after =
                try
                {
                    // Replaces the piece Split cut off with everything after the first '=', so a
                    // payload that itself holds '=' stays whole. For example,
                    // "GateUpdateRequest=a=b" yields "a=b", not "a". A message without '=' leaves
                    // one element, and any branch below that reads eventvalp[1] then throws
                    // IndexOutOfRangeException.
                    eventvalp[1] = _values.Substring(_values.IndexOf("=") + 1);
                }
                catch
                {
                    eventvalp[1] = _values.Split('=')[1];
                }
            }

            if (string.Compare(eventvalp[0], "IsWaitingForObjectLoaded", true) == 0)
            {
                // Raised without a null check, so a handler must be attached before the engine
                // sends this. Convert.ToBoolean accepts only "true" or "false" in any letter case;
                // "1" throws FormatException.
                OnIsWaitingForObjectLoadedChanged(Convert.ToBoolean(eventvalp[1]));
            }

            else if (string.Compare(eventvalp[0], "ObjectAdded", true) == 0)
            {
                _SceneObjectCollection.AddSceneObjectJSON(eventvalp[1]);
                if (this.ObjectAdded != null)
                    this.ObjectAdded();
            }
            else if (string.Compare(eventvalp[0], "GateAdded", true) == 0)
            {
                // A gate is stored and announced exactly like an ordinary object.
                _SceneObjectCollection.AddSceneObjectJSON(eventvalp[1]);
                if (this.ObjectAdded != null)
                    this.ObjectAdded();
            }
            else if (string.Compare(eventvalp[0], "ObjectUpdated", true) == 0)
            {
                _SceneObjectCollection.UpdateSceneObjectJSON(eventvalp[1]);
            }
            else if (string.Compare(eventvalp[0], "ObjectPositionChanged", true) == 0)
            {
                // Reuses ObjectAdded so listeners refresh. The collection itself is not changed
                // here.
                if (this.ObjectAdded != null)
                    this.ObjectAdded();
            }
            else if (string.Compare(eventvalp[0], "ObjectRemoved", true) == 0)
            {
                log.Info("Object removed");
                _SceneObjectCollection.RemoveSceneObjectJSON(eventvalp[1]);
                if (this.ObjectRemoved != null)
                    this.ObjectRemoved();
            }
            else if (string.Compare(eventvalp[0], "LockPlan", true) == 0)
            {
                // Same precondition as above: a LockPlanEvent handler must be attached, and the
                // value must be "true" or "false".
                LockPlanEvent(Convert.ToBoolean(eventvalp[1]));
            }
            else if (string.Compare(eventvalp[0], "IsShowGrid", true) == 0)
            {
                OnIsShowGridChanged(Convert.ToBoolean(eventvalp[1]));
            }
            else if (string.Compare(eventvalp[0], "ObjectSelected", true) == 0)
            {
                _SceneObjectCollection.SelectSceneObjectJSON(eventvalp[1]);
            }
            else if (string.Compare(eventvalp[0], "ObjectCollectionUpdated", true) == 0)
            {
                _SceneObjectCollection.PopulateSceneObjectsJSON(eventvalp[1]);
            }
            else if (string.Compare(eventvalp[0], "ScreenSelected", true) == 0)
            {
                // Int32.Parse throws FormatException if the value is not a whole number.
                int screenNumber = Int32.Parse(eventvalp[1]);
                log.Debug("Screen is selected");
            }
            else if (string.Compare(eventvalp[0], "ScreenHidden", true) == 0)
            {
                int screenNumber = Int32.Parse(eventvalp[1]);
                log.Debug("Screen is hidden");
            }
            else if (string.Compare(eventvalp[0], "StartupPositionSet", true) == 0)
            {
                log.Debug("Startup Position Set");
            }
            else if (string.Compare(eventvalp[0], "StartupPositionReached", true) == 0)
            {
                log.Debug("Startup Position Reached");
            }
            else if (string.Compare(eventvalp[0], "FileSaved", true) == 0)
            {
                // Pairs with the queue filled by SavePlan in first-in, first-out order, so each
                // reply gets the EOSInformation of the matching save. This holds only if the
                // engine answers saves in the order they were sent. With an empty queue, the
                // current EOSInformation is passed instead.
                FileSaved(Convert.ToBoolean(eventvalp[1]),
                    _PendingEoSFileSaved.Count > 0 ? _PendingEoSFileSaved.Dequeue() : base.EOSInformation);
            }
            else if (string.Compare(eventvalp[0], "FileOpened", true) == 0)
            {
                FileOpened(Convert.ToBoolean(eventvalp[1]));
            }
            else if (string.Compare(eventvalp[0], "LoadAudioRequest", true) == 0)
            {

                // Media requests are raised only when someone subscribes. The object is built from
                // the raw text after the first '='.
                if (AudioLoadRequested != null)
                    AudioLoadRequested(new EONAudio(eventvalp[1]));
            }
            else if (string.Compare(eventvalp[0], "LoadPresentationRequest", true) == 0)
            {
                if (PresentationLoadRequested != null)
                    PresentationLoadRequested(new EONPresentation(eventvalp[1]));
            }

            else if (string.Compare(eventvalp[0], "LoadVideoRequest", true) == 0)
            {
                if (VideoLoadRequested != null)
                    VideoLoadRequested(new EONVideo(eventvalp[1]));
            }

            else if (string.Compare(eventvalp[0], "LoadWikiRequest", true) == 0)
            {
                if (WikiLoadRequested != null)
                    WikiLoadRequested(new EONWiki(eventvalp[1]));
            }

            else if (string.Compare(eventvalp[0], "LoadQwikiRequest", true) == 0)
            {
                if (QWikiLoadRequested != null)
                    QWikiLoadRequested(new EONQWiki(eventvalp[1]));
            }

            else if (string.Compare(eventvalp[0], "LoadHyperlinkRequest", true) == 0)
            {
                if (HyperlinkLoadRequested != null)
                    HyperlinkLoadRequested(new EONHyperlink(eventvalp[1]));
            }

            else if (string.Compare(eventvalp[0], "GateUpdateRequest", true) == 0)
            {
                if (GateUpdateRequest != null)
                    GateUpdateRequest(eventvalp[1]);
            }
            else if (string.Compare(eventvalp[0], "AddGateRequest", true) == 0)
            {
                if (AddGateRequest != null)
                    AddGateRequest();
            }
            else if (string.Compare(eventvalp[0], "EditVirtualTourPlan", true) == 0)
            {
                if (EditVirtualTourPlan != null)
                    EditVirtualTourPlan();
            }
            else
            {
                // Names not handled here go to the base class.
                base.ProcessOutEvent(_values);
            }
        }

        /// <summary>
        /// Like the other command senders here, this drops the command silently when no simulation
        /// is loaded.
        /// </summary>
        public void LoadObject(string objuri)
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(LoadObjectPrefix + objuri);
            }
        }

        public void TakeScreenGab()
        {
            // Make directory if not existed
            if (!Directory.Exists(Path.Combine(base.EOSInformation.WorkingDirectory, "Snapshot")))
            {
                Directory.CreateDirectory(Path.Combine(base.EOSInformation.WorkingDirectory, "Snapshot"));
            }

            // Delete the old snapshot file of the current plan
            var strPath = Path.Combine(base.EOSInformation.WorkingDirectory, "Snapshot\\plansnapshot.png");
            if (File.Exists(strPath))
            {
                try
                {
                    File.Delete(strPath);
                }
                catch
                {
                    log.Error("Fail to delete " + strPath);
                }
            }

            log.Debug("Take Snapshot");
            this._TalmeZoControl.SaveSnapshot(strPath);
            var timer = this.GetTimer(strPath);
            // Due time 0 and period 100 make the first check immediate, then one every 100 ms
            // until the file appears.
            timer.Change(0, 100);
        }

        /// <summary>
        /// Only one snapshot timer lives at a time: a newer request disposes the previous one, so
        /// only the latest path is polled. Both timeouts are Infinite, so the timer stays idle
        /// until Change starts it.
        /// </summary>
        private System.Threading.Timer GetTimer(string path)
        {
            if (_SnapshotTimer == null)
            {
                _SnapshotTimer = new System.Threading.Timer(this.TimerEslapseCallback, path,
                                                  System.Threading.Timeout.Infinite,
                                                  System.Threading.Timeout.Infinite);
            }
            else
            {
                _SnapshotTimer.Dispose();
                _SnapshotTimer = null;

                _SnapshotTimer = new System.Threading.Timer(this.TimerEslapseCallback, path,
                                                  System.Threading.Timeout.Infinite,
                                                  System.Threading.Timeout.Infinite);
            }
            return _SnapshotTimer;
        }

        /// <summary>
        /// Runs on a thread-pool thread, and ticks can overlap. The lock serializes them. Disposing
        /// the timer first stops further polling once the file is found.
        /// </summary>
        public void TimerEslapseCallback(object pathobj)
        {
            lock (this)
            {
                var snapshotFilePath = (String)pathobj;
                if (File.Exists(snapshotFilePath))
                {
                    _SnapshotTimer.Dispose();
                    _SnapshotTimer = null;
                    Thread.Sleep(500);
                    // Invoke blocks until SetSnapshotURL has run on the UI thread, so
                    // CurrentSnapshotURL is already set when ThumbnailCreated fires. That event is
                    // raised on the timer thread, not the UI thread.
                    Application.Current.Dispatcher.Invoke(
                        new Action<string>(SetSnapshotURL), snapshotFilePath);

                    //Raise the event
                    ThumbnailCreated();
                }
            }
        }

        private void SetSnapshotURL(string path)
        {
            base.EOSInformation.CurrentSnapshotURL = path;
        }

        /// <summary>
        /// The local collection is emptied before the engine starts the new plan, so objects
        /// reported for the new plan are not mixed with old ones.
        /// </summary>
        public void InitilizeNewPlan()
        {
            if (_IsSimulationLoaded)
            {
                CleanUp();
                base.SendEventToEon(NewPlanPrefix);
            }
        }

        /// <summary>
        /// Clears this class's collection, then lets the base class clean up its own state.
        /// </summary>
        protected override void CleanUp()
        {
            _SceneObjectCollection.Clear();
            base.CleanUp();
        }

        /// <summary>
        /// The source path is set and the info queued right after the command is sent. The later
        /// FileSaved reply dequeues it, so every call must be matched by one reply or the queue
        /// drifts.
        /// </summary>
        public void SavePlan()
        {
            if (_IsSimulationLoaded)
            {
                string strPath = Path.Combine(base.EOSInformation.WorkingDirectory, "plan.xml");
                log.Debug("Save plan to " + strPath);
                base.SendEventToEon(SaveAsPrefix + strPath);

                //Update the source information in EosInformation
                base.EOSInformation.Space.Source = strPath;
                _PendingEoSFileSaved.Enqueue(base.EOSInformation);
            }
        }

        public void CopySelectedObject()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(CopySelectedObjectPrefix);
            }
        }

        public void DeleteSelectedObject()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(DeleteSelectedObjectPrefix);
            }
        }

        public void LockSelectedObject(bool value)
        {
            if (_IsSimulationLoaded)
            {
                // bool.ToString sends "True" or "False".
                base.SendEventToEon(LockSelectedObjectPrefix + value.ToString());
            }
        }

        public void LockAllObjects()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(LockAllObjectsPrefix);
            }
        }

        public void UnlockAllObjects()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(UnlockAllObjectsPrefix);
            }
        }

        public void ScaleSelectedObject(double scale)
        {
            if (_IsSimulationLoaded)
            {
                // Invariant culture with two decimals keeps the decimal point a '.' whatever the
                // user's locale. For example, 1.256 is sent as "1.26".
                base.SendEventToEon(ScaleSelectedObjectPrefix + scale.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }

        public void ResetScale()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(ResetScalePrefix);
            }
        }

        public void EnableScale()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon("ScaleEnabled=1");
            }
        }
        public void DisableScale()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon("ScaleEnabled=0");
            }
        }

        public void ForceStereo()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(ForceStereoPrefix);
            }
        }

        public void ShowGrid()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(ShowGridPrefix);
            }
        }

        public void HideGrid()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(HideGridPrefix);
            }
        }

        public void LevelObjectToGrid()
        {
            if (_IsSimulationLoaded)
            {
                base.SendEventToEon(LevelObjectToGridPrefix);
            }
        }

        public void SaveCameraView(int ViewNumber)
        {
            if (_IsSimulationLoaded)
            {
                log.Debug("Save camera view");
                base.SendEventToEon(SaveCameraViewPrefix + ViewNumber);
            }
        }

        public void DeleteCameraView(int ViewNumber)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(DeleteCameraViewPrefix + ViewNumber);
            }
        }

        public void RenameCameraView(int ViewNumber, string Value)
        {
            if (_IsSimulationLoaded)
            {
                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);
                // JsonTextWriter escapes the name. The payload looks like {"index": 2, "name":
                // "Hall"}, indented. A null Value throws NullReferenceException at ToString.
                using (JsonWriter writer = new JsonTextWriter(sw))
                {
                    writer.Formatting = Formatting.Indented;

                    writer.WriteStartObject();
                    writer.WritePropertyName("index");
                    writer.WriteValue(ViewNumber);
                    writer.WritePropertyName("name");
                    writer.WriteValue(Value.ToString());
                    writer.WriteEndObject();
                }
                _EonEventSender.SendEventToEon(RenameCameraViewPrefix + sw.ToString());
            }
        }

        public void SelectScreen(ScreenSelectMode ScreenMode)
        {
            if (_IsSimulationLoaded)
            {
                // The enum goes out as its integer value.
                _EonEventSender.SendEventToEon(SelectScreenPrefix + (int)ScreenMode);
            }
        }

        public void SetStartupPos()
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(SetStartupPosPrefix);
            }
        }

        internal void HideScreen(ScreenSelectMode screenSelectMode)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(HideScreenPrefix + (int)screenSelectMode);
            }
        }

        public void SelectObject(string ObjectId)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(SelectObjectPrefix + ObjectId);
            }
        }

        public void UpdateObject(string JsonObject)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(UpdateObjectPrefix + JsonObject);
            }
        }

        public void UpdateObjectCollection(string jsonObject)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(UpdateObjectCollectionPrefix + jsonObject);
            }
        }

        public void ResponseLoadAudio(EONAudio audio)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadAudioResponsedPrefix + audio.ToJSONString());
            }
        }

        public void ResponseLoadPresentation(EONPresentation pre)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadPresentationResponsedPrefix + pre.ToJSONString());
            }
        }

        public void ResponseLoadVideo(EONVideo vid)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadVideoResponsedPrefix + vid.ToJSONString());
            }
        }

        public void ResponseLoadWiki(EONWiki wiki)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadWikiResponsedPrefix + wiki.ToJSONString());
            }
        }

        public void ResponseLoadQWiki(EONQWiki qwiki)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadQWikiResponsedPrefix + qwiki.ToJSONString());
            }
        }

        public void ResponseLoadHyperlink(EONHyperlink hyperlink)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadHyperlinkResponsedPrefix + hyperlink.ToJSONString());
            }
        }

        /// <summary>
        /// Unlike the other senders, this one runs without the _IsSimulationLoaded check. The three
        /// values are placed between quotes as they are.
        /// </summary>
        public void AddGate(EonContent gatecontent)
        {
            _EonEventSender
                .SendEventToEon("AddGate={\"destinationId\":\"" + gatecontent.ID + "\", "
                                + "\"destinationName\":\"" + gatecontent.Name + "\", "
                                + "\"destinationUrl\":\"" + gatecontent.ContentURL + "\"}");
        }

        /// <summary>
        /// Guid.ToString gives the hyphenated 36-character form.
        /// </summary>
        public void UpdateGate(Guid gateId, EonContent gatecontent)
        {
            _EonEventSender.SendEventToEon("GateUpdateResponse={\"id\":\"" + gateId.ToString() + "\", " 
                                           + "\"destinationId\":\"" + gatecontent.ID + "\", " 
                                           + "\"destinationName\":\"" + gatecontent.Name + "\", " 
                                           + "\"destinationUrl\":\"" + gatecontent.ContentURL + "\"}");
        }
    }
}
