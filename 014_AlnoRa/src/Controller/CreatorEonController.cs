/*
 * Connects the application to a scene simulation through text events. Most outgoing commands
 * append a payload to a prefix constant and are sent only while _IsSimulationLoaded is set.
 * ProcessOutEvent parses each incoming "Name=payload" string, updates the shared
 * _SceneObjectCollection and raises the matching .NET event for the UI; any name it does not
 * recognise goes to the base controller. Saving takes two steps: SavePlan queues the scene
 * information, and a later FileSaved reply dequeues it in first-in, first-out order. A snapshot is
 * written as a PNG through the control on the UI dispatcher, and a FileSystemWatcher converts the
 * finished file to JPEG, stores its path and raises ThumbnailCreated.
 */
using CylaDor.ExperienceServices.CreatorServices;
using AlnoRa.Model;
using AlnoRa.Model.Media;
using LorveVio.Control.ContentRepository;
using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent.Model.Media;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;

namespace AlnoRa.Controller
{
    public partial class CreatorEonController : LorveVioController
    {
        #region "Events"
        /// <summary>
        /// These events are raised from ProcessOutEvent when the matching incoming name arrives.
        /// ThumbnailCreated is the exception: watcher_Changed raises it on the watcher's thread
        /// after the JPEG is written and the snapshot path is stored.
        /// </summary>
        public event FileSavedHandler FileSaved;
        public event FileOpenedHandler FileOpened;
        public event ThumbnailCreatedHandler ThumbnailCreated;
        public event LockPlanHandler LockPlanEvent;
        public event IsShowGridHandler OnIsShowGridChanged;
        public event IsWaitingForObjectLoadedHandler OnIsWaitingForObjectLoadedChanged;

        /// <summary>
        /// The request events carry the raw incoming payload wrapped in a media object built from
        /// that payload. The matching ResponseLoad method further down sends the completed object
        /// back to the simulation.
        /// </summary>
        public event AudioLoadRequestedHandler AudioLoadRequested;
        public event PresentationLoadRequestedHandler PresentationLoadRequested;
        public event VideoLoadRequestedHandler VideoLoadRequested;
        public event WikiLoadRequestedHandler WikiLoadRequested;
        public event QWikiLoadRequestedHandler QWikiLoadRequested;
        public event HyperlinkLoadRequestedHandler HyperlinkLoadRequested;
        public event YoutubeLoadRequestedHandler YoutubeLoadRequested;
        public event GateUpdateRequestHandler GateUpdateRequest;
        public event AddGateRequestHandler AddGateRequest;
        public event EditVirtualTourPlanHandler EditVirtualTourPlan;
        public event ObjectAddedHandler ObjectAdded;
        public event ObjectRemovedHandler ObjectRemoved;
        public event ChangeBackgroundColorHandler ChangeBackgroundColor;
        public event UpdateBackgroundColorHandler UpdateBackgroundColor;
        public event UpdateAlwaysShowBackgroundColorHandler UpdateAlwaysShowBackgroundColor;
        public event UpdateIsObjectBackgroundColorHandler UpdateIsObjectBackgroundColor;
        public event AnnotationConfigHandler AnnotationConfig;
        public event StopVideoRecordingHandler StopVideoRecording;
        public event AddEditQuestionEventHandler AddEditQuestionEvent;
        public event EditPivotPointEventHandler EditPivotPointEvent;
        #endregion

        #region "Custom Property"
        /// <summary>
        /// Read-only access to the collection that ProcessOutEvent fills from JSON payloads and
        /// CleanUp clears. Callers see whatever state the most recent incoming event left.
        /// </summary>
        internal SceneObjectCollection SceneObjectCollection
        {
            get
            {
                return _SceneObjectCollection;
            }
        }
        #endregion

        #region "Public Methods"
        /// <summary>
        /// Process the received event from EON
        /// </summary>
        /// <param name="_values">Event Name/Value</param>
        public override void ProcessOutEvent(string _values)
        {
            // Null, empty or whitespace-only input returns at once and is not passed to the base
            // controller.
            if (string.IsNullOrWhiteSpace(_values))
            {
                return;
            }

            // A split on '=' alone would cut payloads that themselves contain '=', so evt[1] is
            // rebuilt just below when there is at least one '='. Input with no '=' gives a
            // one-element array, so only branches that never read evt[1] can handle it safely.
            string[] evt = _values.Split(new char[] { '=' });
            if (evt.Length > 1)
            {
                try
                {
                    // Everything after the first '=' becomes the payload. For example,
                    // "ObjectUpdated={\"a\":\"x=y\"}" splits into three pieces, but evt[1] becomes
                    // the whole {"a":"x=y"} text.
                    evt[1] = _values.Substring(_values.IndexOf("=") + 1);
                }
                catch
                {
                    evt[1] = _values.Split(new char[] { '=' })[1];
                }
            }

            // Names are compared case-insensitively, and the first matching branch wins. Bare
            // names such as AddGateRequest, EditVirtualTourPlan, BackgroundColorRequest,
            // ObjectPositionChanged and the startup-position names need no payload.
            if (string.Compare(evt[0], "IsWaitingForObjectLoaded", true) == 0)
            {
                // Convert.ToBoolean on a string accepts only "true" or "false" in any casing. A
                // payload such as "1" throws FormatException.
                OnIsWaitingForObjectLoadedChanged(Convert.ToBoolean(evt[1]));
            }
            else if (string.Compare(evt[0], "ObjectAdded", true) == 0)
            {
                // ObjectAdded, GateAdded and InteractiveShapeAdded are handled the same way. The
                // JSON entry is added to the collection before ObjectAdded fires, so subscribers
                // already see the new object.
                _SceneObjectCollection.AddSceneObjectJSON(evt[1]);
                if (ObjectAdded != null)
                {
                    ObjectAdded();
                }
            }
            else if (string.Compare(evt[0], "GateAdded", true) == 0)
            {
                _SceneObjectCollection.AddSceneObjectJSON(evt[1]);
                if (ObjectAdded != null)
                {
                    ObjectAdded();
                }
            }
            else if (string.Compare(evt[0], "InteractiveShapeAdded", true) == 0)
            {
                _SceneObjectCollection.AddSceneObjectJSON(evt[1]);
                if (ObjectAdded != null)
                {
                    ObjectAdded();
                }
            }
            else if (string.Compare(evt[0], "ObjectUpdated", true) == 0)
            {
                // An update changes only the collection and raises no event.
                _SceneObjectCollection.UpdateSceneObjectJSON(evt[1]);
            }
            else if (string.Compare(evt[0], "ObjectPositionChanged", true) == 0)
            {
                // A position change edits nothing locally. It reuses the ObjectAdded notification
                // so subscribers refresh from the collection.
                if (ObjectAdded != null)
                {
                    ObjectAdded();
                }
            }
            else if (string.Compare(evt[0], "ObjectRemoved", true) == 0)
            {
                log.Info("Object removed");
                // The entry is removed from the collection before ObjectRemoved fires, so handlers
                // see the collection without it.
                _SceneObjectCollection.RemoveSceneObjectJSON(evt[1]);
                if (ObjectRemoved != null)
                {
                    ObjectRemoved();
                }
            }
            else if (string.Compare(evt[0], "LockPlan", true) == 0)
            {
                LockPlanEvent(Convert.ToBoolean(evt[1]));
            }
            else if (string.Compare(evt[0], "IsShowGrid", true) == 0)
            {
                OnIsShowGridChanged(Convert.ToBoolean(evt[1]));
            }
            else if (string.Compare(evt[0], "ObjectSelected", true) == 0)
            {
                // Selection is recorded in the collection only, from the JSON payload.
                _SceneObjectCollection.SelectSceneObjectJSON(evt[1]);
            }
            else if (string.Compare(evt[0], "ObjectCollectionUpdated", true) == 0)
            {
                // The whole payload is handed to PopulateSceneObjectsJSON in one call, unlike the
                // single-object branches above.
                _SceneObjectCollection.PopulateSceneObjectsJSON(evt[1]);
            }
            else if (string.Compare(evt[0], "ScreenSelected", true) == 0)
            {
                // int.Parse throws FormatException when the payload is not an integer. The parsed
                // value is only used for the debug log that follows.
                int screen = int.Parse(evt[1]);
                log.Debug("Screen is selected");
            }
            else if (string.Compare(evt[0], "ScreenHidden", true) == 0)
            {
                int screen = int.Parse(evt[1]);
                log.Debug("Screen is hidden");
            }
            else if (string.Compare(evt[0], "StartupPositionSet", true) == 0)
            {
                log.Debug("Startup Position Set");
            }
            else if (string.Compare(evt[0], "StartupPositionReached", true) == 0)
            {
                log.Debug("Startup Position Reached");
            }
            else if (string.Compare(evt[0], "FileSaved", true) == 0)
            {
                // Each SavePlan enqueues one entry and each FileSaved reply dequeues one, so
                // replies are matched to saves in the order the saves were sent. If the queue is
                // empty, the current EOSInformation is reported instead.
                FileSaved(Convert.ToBoolean(evt[1]), _PendingEoSFileSaved.Count > 0 ? _PendingEoSFileSaved.Dequeue() : EOSInformation);
            }
            else if (string.Compare(evt[0], "FileOpened", true) == 0)
            {
                FileOpened(Convert.ToBoolean(evt[1]));
            }
            else if (string.Compare(evt[0], "LoadAudioRequest", true) == 0)
            {
                if (AudioLoadRequested != null)
                {
                    // The raw payload is parsed by the media object's constructor, and nothing is
                    // built when no handler is subscribed.
                    AudioLoadRequested(new EONAudio(evt[1]));
                }
            }
            else if (string.Compare(evt[0], "LoadPresentationRequest", true) == 0)
            {
                if (PresentationLoadRequested != null)
                {
                    PresentationLoadRequested(new EONPresentation(evt[1]));
                }
            }
            else if (string.Compare(evt[0], "LoadVideoRequest", true) == 0)
            {
                if (VideoLoadRequested != null)
                {
                    VideoLoadRequested(new EONVideo(evt[1]));
                }
            }
            else if (string.Compare(evt[0], "LoadWikiRequest", true) == 0)
            {
                if (WikiLoadRequested != null)
                {
                    WikiLoadRequested(new EONWiki(evt[1]));
                }
            }
            else if (string.Compare(evt[0], "LoadQwikiRequest", true) == 0)
            {
                if (QWikiLoadRequested != null)
                {
                    QWikiLoadRequested(new EONQWiki(evt[1]));
                }
            }
            else if (string.Compare(evt[0], "LoadHyperlinkRequest", true) == 0)
            {
                if (HyperlinkLoadRequested != null)
                {
                    HyperlinkLoadRequested(new EONHyperlink(evt[1]));
                }
            }
            else if (string.Compare(evt[0], "LoadYoutubeRequest", true) == 0)
            {
                if (YoutubeLoadRequested != null)
                {
                    YoutubeLoadRequested(new EONYoutube(evt[1]));
                }
            }
            else if (string.Compare(evt[0], "GateUpdateRequest", true) == 0)
            {
                if (GateUpdateRequest != null)
                {
                    // The gate payload is passed on as an unparsed string. UpdateGate is the
                    // outgoing call that carries the answer back.
                    GateUpdateRequest(evt[1]);
                }
            }
            else if (string.Compare(evt[0], "AddGateRequest", true) == 0)
            {
                if (AddGateRequest != null)
                {
                    AddGateRequest();
                }
            }
            else if (string.Compare(evt[0], "EditVirtualTourPlan", true) == 0)
            {
                if (EditVirtualTourPlan != null)
                {
                    EditVirtualTourPlan();
                }
            }
            else if (string.Compare(evt[0], "BackgroundColorRequest", true) == 0)
            {
                if (ChangeBackgroundColor != null)
                {
                    ChangeBackgroundColor();
                }
            }
            else if (string.Compare(evt[0], "SetBackgroundColor", true) == 0)
            {
                if (UpdateBackgroundColor != null)
                {
                    UpdateBackgroundColor(evt[1]);
                }
            }
            else if (string.Compare(evt[0], "SetIsSceneBackgroundColor", true) == 0)
            {
                if (UpdateAlwaysShowBackgroundColor != null)
                {
                    UpdateAlwaysShowBackgroundColor(Convert.ToBoolean(evt[1]));
                }
            }
            else if (string.Compare(evt[0], "SetIsObjectBackgroundColor", true) == 0)
            {
                if (UpdateIsObjectBackgroundColor != null)
                {
                    UpdateIsObjectBackgroundColor(Convert.ToBoolean(evt[1]));
                }
            }
            else if (string.Compare(evt[0], StopVideoRecordPrefix, true) == 0)
            {
                // The incoming name is matched against the same constant that StopVideoRecord
                // sends. Receiving it therefore requires evt[0] to equal that constant exactly,
                // ignoring case.
                if (StopVideoRecording != null)
                {
                    StopVideoRecording();
                }
            }
            else if (string.Compare(evt[0], "AnnotationConfig", true) == 0)
            {
                if (AnnotationConfig != null)
                {
                    // Any exception, whether from parsing the payload or from the handler itself,
                    // is swallowed. A malformed configuration therefore produces no callback and
                    // no error.
                    try
                    {
                        AnnotationSetting config = new AnnotationSetting(evt[1]);
                        AnnotationConfig(config);
                    }
                    catch { }
                }
            }
            else if (string.Compare(evt[0], "AddEditQuestionRequest", true) == 0)
            {
                if (AddEditQuestionEvent != null)
                {
                    AddEditQuestionEvent(evt[1]);
                }
            }
            else if (string.Compare(evt[0], "EditPivotPoint", true) == 0)
            {
                if (EditPivotPointEvent != null)
                {
                    EditPivotPointEvent(Convert.ToBoolean(evt[1]));
                }
            }
            else
            {
                // The original unsplit string is forwarded, so the base controller parses it on
                // its own terms.
                base.ProcessOutEvent(_values);
            }
        }
        /// <summary>
        /// Load object to EON
        /// </summary>
        /// <param name="objuri">location of the object file</param>
        public void LoadObject(string objuri)
        {
            // Like most commands here, the call is silently dropped while no simulation is loaded.
            if (_IsSimulationLoaded)
            {
                // Only the file name of objuri is kept and is re-rooted under the prototypes
                // folder. For example, C:\x\chair.obj becomes PrototypesPath\chair.obj, so the
                // file must already exist there under the same name.
                string objpath = Path.Combine(Configurations.PrototypesPath, Path.GetFileName(objuri));
                SendEventToEon(LoadObjectPrefix + objpath);
            }
        }
        /// <summary>
        /// Take screenshot on the scene
        /// </summary>
        public void TakeScreenGab()
        {
            // Snapshots go to a fixed Snapshot subfolder of the working directory, which is
            // emptied before each capture.
            var snapshotDir = new DirectoryInfo(
                Path.Combine(this.EOSInformation.WorkingDirectory, "Snapshot"));

            if (!snapshotDir.Exists)
            {
                snapshotDir.Create();
            }
            else
            {
                // clear the directory
                try
                {
                    // The first file that cannot be deleted ends the loop. Files after it stay in
                    // place, and only an error is logged.
                    foreach (var file in snapshotDir.GetFiles())
                    {
                        file.Delete();
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Unable to clear the directory", ex);
                }
            }

            // The control always writes to this fixed name, which watcher_Changed filters on.
            var png_snapshot = Path.Combine(this.EOSInformation.WorkingDirectory, "Snapshot", "plansnapshot.png");

            // A new watcher is attached before SaveSnapshot runs, so the write cannot finish
            // before anyone is listening. The watcher detaches and disposes itself once it has
            // handled a complete file.
            var snapshotWatcher = new FileSystemWatcher(snapshotDir.FullName, "*.png");
            snapshotWatcher.Changed += watcher_Changed;
            snapshotWatcher.EnableRaisingEvents = true;
            // Dispatcher.Invoke runs the save on the UI thread and blocks until it returns. The
            // conversion to JPEG still happens later, on the watcher's thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                log.Debug("Take Snapshot: " + png_snapshot);
                _TalmeZoControl.SaveSnapshot(png_snapshot);
            }));
        }

        void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Changed can fire several times while a file is being written. These checks ignore
            // other files, empty files and files still held open, and wait for a later event
            // instead.
            if (e.Name != "plansnapshot.png")
                return;

            var fileInfo = new FileInfo(e.FullPath);

            if (fileInfo.Length <= 0)
                return;

            if (Utility.IsFileLocked(e.FullPath))
                return;

            var snapshotWatcher = sender as FileSystemWatcher;
            if (snapshotWatcher != null)
            { 
                // The handler unhooks and disposes the watcher before converting. After the first
                // complete write, later Changed events for the same snapshot are no longer
                // received.
                snapshotWatcher.Changed -= watcher_Changed;
                snapshotWatcher.Dispose(); 
            }
            // Blocks the watcher's callback thread for one second before the PNG is opened.
            System.Threading.Thread.Sleep(1000);

            // The JPEG sits next to the PNG with the same base name. For example,
            // ...\Snapshot\plansnapshot.png becomes ...\Snapshot\plansnapshot.jpg.
            var snapshot = e.FullPath.Replace("plansnapshot.png", "plansnapshot.jpg");

            // Given the exact Name check above, this condition holds whenever execution reaches
            // it.
            if (e.FullPath.EndsWith("plansnapshot.png", StringComparison.InvariantCultureIgnoreCase))
            {
                // Disposing the image releases its hold on the PNG file once the JPEG has been
                // saved.
                using (var img = System.Drawing.Image.FromFile(e.FullPath))
                {
                    img.Save(snapshot, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }

            // The path is set on the UI thread, and Invoke waits for it. ThumbnailCreated, raised
            // next on the watcher thread, therefore sees the new CurrentSnapshotURL.
            Application.Current.Dispatcher.Invoke(new Action<string>(SetSnapshotURL), snapshot);
            ThumbnailCreated();
        }

        void SetSnapshotURL(string path)
        {
            // Runs on the UI thread via the dispatcher, because watcher events do not arrive
            // there.
            EOSInformation.CurrentSnapshotURL = path;
        }

        /// <summary>
        /// Initialize a new plan to EON
        /// </summary>
        public void InitilizeNewPlan()
        {
            // CleanUp runs before the new-plan command is sent. Objects reported for the new plan
            // therefore start from an empty collection instead of mixing with the old plan's
            // entries.
            if (_IsSimulationLoaded)
            {
                CleanUp();
                SendEventToEon(NewPlanPrefix);
            }
        }
        /// <summary>
        /// Clean up java script and stop simulation
        /// </summary>
        protected override void CleanUp()
        {
            // The local collection is emptied before the base cleanup runs.
            _SceneObjectCollection.Clear();
            base.CleanUp();
        }
        /// <summary>
        /// Save plan to EON
        /// </summary>
        public void SavePlan()
        {
            if (_IsSimulationLoaded)
            {
                // Every save targets the same plan.xml in the working directory, so each save
                // replaces the previous file.
                string filePath = Path.Combine(this.EOSInformation.WorkingDirectory, "plan.xml");
                log.Debug("Save plan to " + filePath);
                SendEventToEon(SaveAsPrefix + filePath);

                // The source path is recorded before the information is queued, so the FileSaved
                // reply reports the path this save used.
                base.EOSInformation.SceneMetadata.Source = filePath;
                _PendingEoSFileSaved.Enqueue(EOSInformation);
            }
        }
        /// <summary>
        /// Copy selected object in EON
        /// </summary>
        public void CopySelectedObject()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(CopySelectedObjectPrefix);
            }
        }
        /// <summary>
        /// Start video record in EON
        /// </summary>
        public void StartVideoRecord()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(StartVideoRecordPrefix);
            }
        }
        /// <summary>
        /// Stop video record in EON
        /// </summary>
        public void StopVideoRecord()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(StopVideoRecordPrefix);
            }
        }
        /// <summary>
        /// Delete selected object in EON
        /// </summary>
        public void DeleteSelectedObject()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(DeleteSelectedObjectPrefix);
            }
        }
        /// <summary>
        /// Lock selected object in EON
        /// </summary>
        public void LockSelectedObject(bool value)
        {
            if (_IsSimulationLoaded)
            {
                // bool.ToString yields "True" or "False", and that text is appended directly to
                // the prefix.
                SendEventToEon(LockSelectedObjectPrefix + value.ToString());
            }
        }
        /// <summary>
        /// Lock all object in EON
        /// </summary>
        public void LockAllObjects()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(LockAllObjectsPrefix);
            }
        }
        /// <summary>
        /// Unlock all object in EON
        /// </summary>
        public void UnlockAllObjects()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(UnlockAllObjectsPrefix);
            }
        }
        /// <summary>
        /// Scale selected object in EON
        /// </summary>
        /// <param name="scale">scale value</param>
        public void ScaleSelectedObject(double scale)
        {
            if (_IsSimulationLoaded)
            {
                // The scale is rounded to two decimals with a dot separator whatever the user's
                // culture. For example, 1.234 is sent as "1.23" and 0.5 as "0.50".
                SendEventToEon(ScaleSelectedObjectPrefix + scale.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Reset scale value
        /// </summary>
        public void ResetScale()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(ResetScalePrefix);
            }
        }
        /// <summary>
        /// Enable scale slide bar
        /// </summary>
        public void EnableScale()
        {
            if (_IsSimulationLoaded)
            {
                // The flag is sent as 1 to enable and 0 to disable (see DisableScale), not as True
                // or False.
                SendEventToEon("ScaleEnabled=1");
            }
        }
        /// <summary>
        /// Disable scale slide bar
        /// </summary>
        public void DisableScale()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon("ScaleEnabled=0");
            }
        }
        /// <summary>
        /// Force 3D render
        /// </summary>
        public void ForceStereo()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(ForceStereoPrefix);
            }
        }
        /// <summary>
        /// Show grid
        /// </summary>
        public void ShowGrid()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(ShowGridPrefix);
            }
        }
        /// <summary>
        /// Hide Grid
        /// </summary>
        public void HideGrid()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(HideGridPrefix);
            }
        }
        /// <summary>
        /// Level selected object to grid
        /// </summary>
        public void LevelObjectToGrid()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon(LevelObjectToGridPrefix);
            }
        }
        /// <summary>
        /// Save camera view
        /// </summary>
        /// <param name="ViewNumber">Index</param>
        public void SaveCameraView(int ViewNumber)
        {
            if (_IsSimulationLoaded)
            {
                log.Debug("Save camera view");
                // ViewNumber is appended as a plain decimal integer, the same index used by
                // DeleteCameraView and RenameCameraView.
                SendEventToEon(SaveCameraViewPrefix + ViewNumber.ToString());
            }
        }
        /// <summary>
        /// Delete camera view
        /// </summary>
        /// <param name="ViewNumber">Index</param>
        public void DeleteCameraView(int ViewNumber)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(DeleteCameraViewPrefix + ViewNumber.ToString());
            }
        }
        /// <summary>
        /// Rename camera view
        /// </summary>
        /// <param name="ViewNumber">Index</param>
        /// <param name="Value">Name of the view</param>
        public void RenameCameraView(int ViewNumber, string Value)
        {
            if (_IsSimulationLoaded)
            {
                // JsonTextWriter builds the payload, so quotes or backslashes in the view name are
                // escaped. Index 2 with name Front gives an indented object with "index": 2 and
                // "name": "Front".
                StringBuilder b = new StringBuilder();
                StringWriter sw = new StringWriter(b);

                using (JsonWriter writer = new JsonTextWriter(sw))
                {
                    writer.Formatting = Newtonsoft.Json.Formatting.Indented;
                    writer.WriteStartObject();
                    writer.WritePropertyName("index");
                    writer.WriteValue(ViewNumber);
                    writer.WritePropertyName("name");
                    writer.WriteValue(Value.ToString());
                    writer.WriteEndObject();
                }

                // sw is read after the writer has been disposed. StringWriter keeps its
                // accumulated text after it is closed, so ToString still returns the full JSON.
                _EonEventSender.SendEventToEon(RenameCameraViewPrefix + sw.ToString());
            }
        }
        /// <summary>
        /// Select screen
        /// </summary>
        /// <param name="ScreenMode">Screen orientation</param>
        public void SelectScreen(ScreenSelectMode ScreenMode)
        {
            if (_IsSimulationLoaded)
            {
                // The enum is sent as its integer value, so both sides must agree on the
                // ScreenSelectMode numbering.
                _EonEventSender.SendEventToEon(SelectScreenPrefix + ((int)ScreenMode).ToString());
            }
        }
        /// <summary>
        /// Set default position
        /// </summary>
        public void SetStartupPos()
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(SetStartupPosPrefix);
            }
        }
        /// <summary>
        /// Hide screen
        /// </summary>
        /// <param name="screenSelectMode">Screen orientation</param>
        internal void HideScreen(ScreenSelectMode screenSelectMode)
        {
            if (_IsSimulationLoaded)
            {
                // Uses the same integer encoding of ScreenSelectMode as SelectScreen.
                _EonEventSender.SendEventToEon(HideScreenPrefix + ((int)screenSelectMode).ToString());
            }
        }
        /// <summary>
        /// Select object in EON
        /// </summary>
        /// <param name="ObjectId">Object Id</param>
        public void SelectObject(string ObjectId)
        {
            if (_IsSimulationLoaded)
            {
                // The ID is appended as given, with no quoting or validation.
                _EonEventSender.SendEventToEon(SelectObjectPrefix + ObjectId);
            }
        }
        /// <summary>
        /// Update object values in EON
        /// </summary>
        public void UpdateObject(string JsonObject)
        {
            if (_IsSimulationLoaded)
            {
                // The JSON text is passed through unchanged. Callers must supply the form the
                // simulation expects, which UpdateSceneObjectJSON also reads on the way back.
                _EonEventSender.SendEventToEon(UpdateObjectPrefix + JsonObject);
            }
        }
        /// <summary>
        /// Update all object values in EON
        /// </summary>
        public void UpdateObjectCollection(string jsonObject)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(UpdateObjectCollectionPrefix + jsonObject);
            }
        }
        /// <summary>
        /// Update audio media object in EON
        /// </summary>
        public void ResponseLoadAudio(EONAudio audio)
        {
            if (_IsSimulationLoaded)
            {
                // Each ResponseLoad method answers the matching Load request event by sending the
                // media object's own JSON form.
                _EonEventSender.SendEventToEon(LoadAudioResponsedPrefix + audio.ToJSONString());
            }
        }
        /// <summary>
        /// Update presentaion media object in EON
        /// </summary>
        public void ResponseLoadPresentation(EONPresentation pre)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadPresentationResponsedPrefix + pre.ToJSONString());
            }
        }
        /// <summary>
        /// Update video media object in EON
        /// </summary>
        public void ResponseLoadVideo(EONVideo vid)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadVideoResponsedPrefix + vid.ToJSONString());
            }
        }
        /// <summary>
        /// Update wiki media object in EON
        /// </summary>
        public void ResponseLoadWiki(EONWiki wiki)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadWikiResponsedPrefix + wiki.ToJSONString());
            }
        }
        /// <summary>
        /// Update qwiki media object in EON
        /// </summary>
        public void ResponseLoadQWiki(EONQWiki qwiki)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadQWikiResponsedPrefix + qwiki.ToJSONString());
            }
        }
        /// <summary>
        /// Update hyperlink media object in EON
        /// </summary>
        public void ResponseLoadHyperlink(EONHyperlink hyperlink)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadHyperlinkResponsedPrefix + hyperlink.ToJSONString());
            }
        }
        /// <summary>
        /// Update youtube media object in EON
        /// </summary>
        public void ResponseLoadYoutube(EONYoutube youtube)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(LoadYoutubeResponsedPrefix + youtube.ToJSONString());
            }
        }

        public void AddGate(EonContent gatecontent)
        {
            // Unlike most commands, this is sent without checking _IsSimulationLoaded. The JSON is
            // built by concatenation with values inserted as they are, giving
            // AddGate={"destinationId":"…", "destinationName":"…", "destinationUrl":"…"}.
            _EonEventSender.SendEventToEon("AddGate={" + "\"destinationId\":\"" + gatecontent.ID + "\", " + "\"destinationName\":\"" + gatecontent.Name + "\", " + "\"destinationUrl\":\"" + gatecontent.ContentURL + "\"}");
        }

        public void UpdateGate(Guid gateId, EonContent gatecontent)
        {
            // Same shape as AddGate, with the gate's Guid added as "id" so the simulation can tell
            // which existing gate the new destination belongs to.
            _EonEventSender.SendEventToEon("GateUpdateResponse={" + "\"id\":\"" + gateId.ToString() + "\", "
                + "\"destinationId\":\"" + gatecontent.ID + "\", " + "\"destinationName\":\"" + gatecontent.Name + "\", " + "\"destinationUrl\":\"" + gatecontent.ContentURL + "\"}");
        }
        /// <summary>
        /// Set annotation settings
        /// </summary>
        /// <param name="config">AnnotationSetting</param>
        public void SetAnnotationSetting(AnnotationSetting config)
        {
            // A null setting sends nothing. There is no _IsSimulationLoaded check here.
            if (config != null)
            {
                _EonEventSender.SendEventToEon(AnnotationConfigPrefix + config.ToJSONString());
            }
        }

        public void RequestAnnotationSetting()
        {
            // Sent as a bare name with no payload. An incoming AnnotationConfig event is parsed in
            // ProcessOutEvent and raised as AnnotationConfig.
            _EonEventSender.SendEventToEon("AnnotationConfigRequest");
        }
        #endregion
    }
}
