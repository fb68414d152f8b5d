/*
 * Connects the host UI to an embedded EON simulation. Commands go out as "Name=value" strings
 * through _EonEventSender, and most of them are sent only after the simulation has reported
 * Loaded. Incoming strings reach ProcessOutEvent, which splits each one at its first '=' and then
 * either raises a C# event or moves scene loading forward. To open a plan, OpenPlan resets state,
 * reads the .eos file into prototype lists, a viewpoint collection and a stereo node, starts an
 * EonContentLoader and sends PrepareLoadScene. EON's later PreparedPlanforLoading, LoadNextObject
 * and LoadDownloadedObjects events then run loading steps on new threads, which share eonloader,
 * the prototype lists and _IsPlanLoaded, until FinishedLoadingAllObjects is sent.
 */
namespace LorveVio.SharedComponent
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Xml;
    using LorveVio.SharedComponent.Model;
    using LorveVio.SharedComponent.Model.Media;
    using LorveVio.SharedComponent.View;
    using BribeNor.UI.SharedComponent.Controller;
    using Newtonsoft.Json;
    using AxQuavoTro;

    /// <summary>
    /// The LorveVio controller.
    /// </summary>
    public partial class LorveVioController : EonController
    {
        #region Events
        /// <summary>
        /// ProcessOutEvent raises these events only after checking for subscribers, so an event
        /// with no handler is dropped and EON gets no reply.
        /// </summary>
        public event ViewModeSetHandler ViewModeSet;
        public event SimulationLoadedHandler SimulationLoaded;
        public event PlanLoadedHandler PlanLoaded;
        public event LicenseStereoCheckHandler LicenseStereoCheck;
        public event ViewMakerUserDataUpdatedHandler ViewMakerUserDataUpdated;
        public event ViewMakerUserDataCollectionUpdatedHandler ViewMakerUserDataCollectionUpdated;
        public event LoadReadOnlyHyperlinkHandler LoadReadOnlyHyperlink;
        public event LoadReadOnlyWikiHandler LoadReadOnlyWiki;
        public event StopQWikiHandler StopQWiki;
        public event LoadReadOnlyQWikiHandler LoadReadOnlyQWiki;
        public event GateTravelRequestHandler GateTravelRequest;
        public event ClippingChangerVisibleHandler ClippingChangerVisible;
        public event SelectedObjectRequiredHandler SelectedObjectRequired;
        public event StereoOnHandler StereoOn;
        public event StereoSwapEyesHandler StereoSwapEyesChanged;
        public event StereoOptimizerVisibleHandler StereoOptimizerVisible;
        #endregion

        #region Properties
        /// <summary>
        /// Get the current view mode
        /// </summary>
        public ViewMode CurrentViewMode
        {
            get
            {
                return this._CurrentViewMode;
            }
        }

        /// <summary>
        /// CleanUp replaces this with a new instance, and OpenPlan then passes it by ref to
        /// EoSFile.Load, which fills it for the opened plan.
        /// </summary>
        public EoSInformation EOSInformation
        {
            get
            {
                return this._EOSInformation;
            }
        }

        /// <summary>
        /// OpenPlan sets this to false, and it becomes true after dowork loads the last object or
        /// when EON sends "PlanLoaded=true".
        /// </summary>
        public bool IsPlanLoaded
        {
            get
            {
                return this._IsPlanLoaded;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The mode goes out as its integer value after SetViewModePrefix, so a mode with value 2
        /// sends the prefix followed by "2"; before the Loaded event the call is ignored and
        /// _CurrentViewMode stays unchanged.
        /// </summary>
        public void SetViewMode(ViewMode mode)
        {
            if (this._IsSimulationLoaded)
            {
                this._CurrentViewMode = mode;
                this.SendEventToEon(SetViewModePrefix + ((int)mode));
            }
        }
        #endregion

        /// <summary>
        /// Post-increment on a static counter: if WorkingDirectoryID is 5, this returns 5 and
        /// leaves the counter at 6, shared by every instance.
        /// </summary>
        private static ulong NextWorkingDirectoryID
        {
            get
            {
                var val = WorkingDirectoryID;
                WorkingDirectoryID++;
                return val;
            }
        }

        private string GenerateNewCreatorWorkingDirectory()
        {
            // Only builds a random folder name under "Space" in the user's temp directory; nothing
            // is created on disk here.
            return Path.Combine(Path.GetTempPath(), "Space\\"
                + Path.GetRandomFileName());
        }

        /// <summary>
        /// This function is called for sending event to EON
        /// </summary>
        /// <param name="eventValueStr">
        /// Event Value.
        /// </param>  
        public void SendEventToEon(string eventValueStr)
        {
            // If no sender has been attached the event is dropped; unlike most commands below,
            // this method does not check whether the simulation is loaded.
            if (this._EonEventSender != null)
                this._EonEventSender.SendEventToEon(eventValueStr);

        }

        /// <summary>
        /// Writes the stereo XML node to a random temp .xml file and passes that path to EON; with
        /// no stereo node, or if writing fails, filename stays null and the string concatenation
        /// sends "FinishedLoadingAllObjects=" with an empty value.
        /// </summary>
        private void SendLoadSceneFinishedEvent()
        {
            string filename = null;
            if (this.stereo != null)
            {
                try
                {
                    XmlNode node = this.stereo;
                    var file = Path.GetTempPath() + Path.GetRandomFileName() + ".xml";
                    var writer = XmlWriter.Create(file);
                    node.WriteTo(writer);
                    // Closing the writer flushes the XML to disk before the path is handed to EON.
                    writer.Close();
                    filename = file;
                }
                catch (Exception e)
                {
                    log.Debug("Exception viewpointcollection xmlnode object to physical file " + e);
                }
            }

            this.SendEventToEon("FinishedLoadingAllObjects=" + filename);
        }

        /// <summary>
        /// This function process out events from EON
        /// </summary>
        /// <param name="_values">
        /// Event Values.
        /// </param>
        public override void ProcessOutEvent(string _values)
        {
            // Only the part before the first '=' names the event; a string with no '=' gives a
            // one-element array, which works for value-less events such as Loaded or StopQwiki but
            // not for branches that read values[1].
            var values = _values.Split('=');
            if (values.Length > 1)
            {
                // Some string values in events contains '='. eg Image file path in file URL
                // Last one of those '=' character is eliminated
                // URL may have many '=' characters
                try
                {
                    // Replaces the second split piece with everything after the first '=', so
                    // "GateTravelRequest=a=b=c" yields values[1] = "a=b=c" rather than "a".
                    values[1] = _values.Substring(_values.IndexOf("=") + 1);
                }
                catch
                {
                    values[1] = _values.Split('=')[1];
                }
            }

            // Most names are matched case-insensitively with string.Compare(..., true);
            // ClippingChangerVisible, StereoOn, NoObjectSelectedException and
            // StereoOptimizerVisible use Equals, which is case-sensitive.
            if (string.Compare(values[0], "ViewMode", true) == 0)
            {
                // int.Parse throws on a non-numeric value; the parsed number is cast to ViewMode
                // and passed on without updating _CurrentViewMode.
                int mode = int.Parse(values[1]);
                if (this.ViewModeSet != null)
                    this.ViewModeSet((ViewMode)mode);
            }
            else if (string.Compare(values[0], "Loaded", true) == 0)
            {
                // This flag gates SetViewMode, SetFullSize, OpenPlan and most outbound commands,
                // so nothing is sent to the scene before EON reports Loaded.
                this._IsSimulationLoaded = true;
                log.Debug("Loaded successfully");
                if (this.SimulationLoaded != null)
                    this.SimulationLoaded();
            }
            else if (string.Compare(values[0], "LicenseCheckStereoSuccess", true) == 0)
            {
                log.Debug("Valid stereo license found");
                if (this.LicenseStereoCheck != null)
                    this.LicenseStereoCheck(true);
            }
            else if (string.Compare(values[0], "IsFullscreen", true) == 0)
            {
                // Echoes EON's fullscreen state to the hosted control; SetFullSize skips this when
                // the control is missing or disposed.
                this.SetFullSize(int.Parse(values[1]));
            }
            else if (string.Compare(values[0], "PlanLoaded", true) == 0)
            {
                // bool.Parse accepts "True" or "false" in any case. The flag is stored either way,
                // but PlanLoaded is raised only for true.
                this._IsPlanLoaded = bool.Parse(values[1]);
                if (this._IsPlanLoaded && this.PlanLoaded != null)
                    this.PlanLoaded();
            }
            else if (values[0].Equals("ClippingChangerVisible") && this.ClippingChangerVisible != null)
            {
                var status = int.Parse(values[1]);
                // The value 1 maps to true and any other integer maps to false; StereoOn and
                // StereoOptimizerVisible use the same mapping.
                if (status == 1)
                    this.ClippingChangerVisible(true);
                else
                    this.ClippingChangerVisible(false);
            }
            else if (values[0].Equals("StereoOn") && this.StereoOn != null)
            {
                var status = int.Parse(values[1]);
                if (status == 1)
                    this.StereoOn(true);
                else
                    this.StereoOn(false);
            }
            else if (values[0].Equals("NoObjectSelectedException") && this.SelectedObjectRequired != null)
            {
                this.SelectedObjectRequired();
            }
            else if (string.Compare(values[0], "StereoSwapEyes", true) == 0)
            {
                // Convert.ToBoolean accepts only "True" or "False" in any case, so unlike the 1/0
                // events above, a value of "1" would throw a FormatException here.
                if (this.StereoSwapEyesChanged != null)
                    this.StereoSwapEyesChanged(Convert.ToBoolean(values[1]));
            }
            else if (values[0].Equals("StereoOptimizerVisible") && this.StereoOptimizerVisible != null)
            {
                var status = int.Parse(values[1]);
                if (status == 1)
                    this.StereoOptimizerVisible(true);
                else
                    this.StereoOptimizerVisible(false);
            }
            else if (string.Compare(values[0], "ViewMakerUserDataUpdated", true) == 0)
            {
                if (this.ViewMakerUserDataUpdated != null)
                    this.ViewMakerUserDataUpdated(values[1]);
            }
            else if (string.Compare(values[0], "ViewMakerUserDataCollectionUpdated", true) == 0)
            {
                if (this.ViewMakerUserDataCollectionUpdated != null)
                    this.ViewMakerUserDataCollectionUpdated(values[1]);
            }
            else if (string.Compare(values[0], "LoadReadOnlyWiki", true) == 0)
            {
                // The raw value after '=' is wrapped in an EONWiki before subscribers get it; the
                // hyperlink and QWiki branches below do the same with their own types.
                if (this.LoadReadOnlyWiki != null)
                    this.LoadReadOnlyWiki(new EONWiki(values[1]));
            }
            else if (string.Compare(values[0], "LoadReadOnlyHyperlink", true) == 0)
            {
                if (this.LoadReadOnlyHyperlink != null)
                    this.LoadReadOnlyHyperlink(new EONHyperlink(values[1]));
            }
            else if (string.Compare(values[0], "LoadReadOnlyQwiki", true) == 0)
            {
                if (this.LoadReadOnlyQWiki != null)
                    this.LoadReadOnlyQWiki(new EONQWiki(values[1]));
            }
            else if (string.Compare(values[0], "GateTravelRequest", true) == 0)
            {
                if (this.GateTravelRequest != null)
                    this.GateTravelRequest(values[1]);
            }
            else if (string.Compare(values[0], "StopQwiki", true) == 0)
            {
                if (this.StopQWiki != null)
                    this.StopQWiki();
            }
            else if (string.Compare(values[0], "PreparedPlanforLoading", true) == 0)
            {

                // The loader is called when all the "initial" prototypes are downloaded.
                this.LoadAllObjects();
            }
            else if (string.Compare(values[0], "LoadNextObject", true) == 0)
            {
                // LoadNextObject and LoadDownloadedObjects both move the loader forward by exactly
                // one object on a new thread.
                this.LoadSingleObject();
            }
            else if (string.Compare(values[0], "LoadDownloadedObjects", true) == 0)
            {
                this.LoadSingleObject();
            }
            else
            {
                // Unknown names are only logged, and no reply goes back to EON.
                log.Error("Unrecognized event: " + _values);
            }
        }

        /// <summary>
        /// This function is called for setting the Full-Size mode on/off
        /// </summary>
        /// <param name="bEnable">
        /// <param name="True">on</param>
        /// <param name="False">
        /// off
        /// </param>
        /// </param>
        public void SetFullSize(int bEnable)
        {
            // The call is skipped silently when the control is missing, disposed, or the
            // simulation is not yet loaded; an exception from the control is logged and not
            // rethrown.
            if (this._TalmeZoControl != null && !this._TalmeZoControl.IsDisposed && this._IsSimulationLoaded)
            {
                try
                {
                    this._TalmeZoControl.SetFullsize(bEnable);
                }
                catch (Exception ex)
                {
                    log.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// This function is called for notifying EON fullsize or not
        /// </summary>
        /// <param name="value">
        /// Event Value.
        /// </param>  
        public void SendFullSizeValueToEon(int value)
        {
            // Both a sender and a loaded simulation are needed; otherwise the value is dropped
            // without any log entry.
            if (this._EonEventSender != null)
                if (this._IsSimulationLoaded)
                {
                    this._EonEventSender.SendEventToEon("IsFullscreen=" + value);
                }


        }

        /// <summary>
        /// Sends width and height as two separate events, each formatted with invariant culture and
        /// two decimals, so 1920 becomes "1920.00" whatever the local decimal separator.
        /// </summary>
        public void SendPrimaryScreenSize(double width, double height)
        {
            if (this._EonEventSender != null)
            {
                this._EonEventSender.SendEventToEon("PrimaryScreenWidth=" + width.ToString("0.00", CultureInfo.InvariantCulture));
                this._EonEventSender.SendEventToEon("PrimaryScreenHeight=" + height.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }


        /// <summary>
        /// Uses the same temp-file pattern for the viewpoint collection. On success EON gets
        /// "PrepareLoadScene=&lt;path&gt;"; with no viewpoints, or on a failed write, it gets a
        /// bare "PrepareLoadScene" with no '='.
        /// </summary>
        private void SendPrepareLoadSceneEvent()
        {
            string filename = null;
            if (this.viewpointcollection != null)
            {
                try
                {
                    XmlNode node = this.viewpointcollection;
                    var file = Path.GetTempPath() + Path.GetRandomFileName() + ".xml";
                    var writer = XmlWriter.Create(file);
                    node.WriteTo(writer);
                    writer.Close();
                    filename = file;

                    // This send is inside the try, so if the sender throws after a successful
                    // write, the catch sends the bare event as well.
                    this.SendEventToEon("PrepareLoadScene=" + filename);
                }
                catch (Exception e)
                {
                    log.Debug("Exception viewpointcollection xmlnode object to physical file " + e);
                    this.SendEventToEon("PrepareLoadScene");
                }
            }
            else
            {
                this.SendEventToEon("PrepareLoadScene");
            }
        }

        /// <summary>
        /// Starts a new thread and returns at once, so the loading step does not run on the caller
        /// of ProcessOutEvent.
        /// </summary>
        private void LoadSingleObject()
        {
            var t = new Thread(this.dowork);
            t.Start();
        }

        private void dowork()
        {
            // Does nothing without a loader or once every object is loaded. Otherwise it loads one
            // object, and if that completes the set it warns about missing content, sends the
            // finished event and marks the plan as loaded.
            if (this.eonloader != null)
            {
                if (this.eonloader.loadedallobjects == false)
                {
                    this.eonloader.LoadNextObject();

                    if (this.eonloader.loadedallobjects)
                    {
                        // Complete to load bounding boxes, contours, .
                        if (this.eonloader.someobjectnotdownloaded == true)
                        {
                            // MessageBox.Show blocks this worker thread until the user dismisses
                            // it, so the finished event and _IsPlanLoaded wait for the user.
                            MessageBox.Show("One or more contents could not be loaded into this computer.", "Content Warning", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }

                        this.SendLoadSceneFinishedEvent();
                        this._IsPlanLoaded = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Picks a start path from the two prototype list counts. If both are empty, loading
        /// finishes at once. If only the immediate list has items, for example 3 immediate and 0
        /// delayed, attached media are validated and LoadInitialObjects gets the space source and
        /// the count 3.
        /// </summary>
        private void TaskLoadAllObjects()
        {
            if (this.eonloader != null)
            {
                // Nothing is loaded in this case, so the finished event goes out at once with the
                // stereo file if there is one.
                if (this.protototypesloadimmediately.Count == 0 && this.protototypesdelayedload.Count == 0)
                {
                    this.SendLoadSceneFinishedEvent();
                    return;
                }

                if (this.protototypesloadimmediately.Count != 0 && this.protototypesdelayedload.Count == 0)
                {
                    EoSFile.ValidateAttachedMedia(this._EOSInformation.Space.Source);
                    this.eonloader.LoadInitialObjects(this._EOSInformation.Space.Source, this.protototypesloadimmediately.Count);
                }
                else if (this.protototypesloadimmediately.Count != 0)
                {
                    this.eonloader.LoadInitialObjects();
                }
                else if (this.protototypesdelayedload.Count != 0)
                {
                    this.LoadSingleObject();
                }
            }
            else
            {
                log.Debug("eonloader object is NULL, should not happen!");
            }
        }
        
        /// <summary>
        /// Runs TaskLoadAllObjects on a new thread so that handling the PreparedPlanforLoading
        /// event returns without waiting for the load.
        /// </summary>
        private void LoadAllObjects()
        {
            var t = new Thread(this.TaskLoadAllObjects);
            t.Start();
        }

        /// <summary>
        /// This function is called for openning the plans (space, site, project and structure)
        /// </summary>
        /// <param name="path">
        /// File Path
        /// </param>
        public void OpenPlan(string path, object sender)
        {
            // Status messages from EoSFile are forwarded to this window's UpdateStatus, so the
            // sender is expected to be a PlanLoadingWindow.
            PlanLoadingWindow planLoadingWindow = sender as PlanLoadingWindow;
            if (this._IsSimulationLoaded)
            {
                // CleanUp runs synchronously on the UI dispatcher, and it does so before the
                // extension check, so a non-.eos path still clears the current environment.
                Application.Current.Dispatcher.Invoke(new Action(this.CleanUp));
                // EndsWith here is case-sensitive, so a path ending in ".EOS" is ignored after the
                // cleanup.
                if (path.EndsWith(".eos"))
                {
                    this.CurrentEnvironmentPath = path;
                    
                    //// Loading Plans
                    EoSFile EOSFileObj = new EoSFile();
                    EOSFileObj.StatusUpdated += (msg)=>{
                        planLoadingWindow.UpdateStatus(msg);
                    };

                    log.Debug("[Loading scene] - Start downloading resources");
                    // The previous plan's lists and XML nodes are cleared so that Load fills fresh
                    // references and no stale data reaches the new loader.
                    this.protototypesloadimmediately = null;
                    this.protototypesdelayedload = null;
                    this.viewpointcollection = null;
                    this.stereo = null;
                    EOSFileObj.Load(ref this._EOSInformation, path, ref this.protototypesloadimmediately, ref this.protototypesdelayedload,  ref this.viewpointcollection, ref this.stereo);

                    // The loader needs the filled prototype lists, so it can only be created after
                    // Load returns; its download starts before EON is asked to prepare the scene.
                    this.eonloader = new EonContentLoader(this._EonEventSender, this.protototypesloadimmediately, this.protototypesdelayedload);
                    this.eonloader.StartDownloadContent();

                    this._IsPlanLoaded = false;
                    // EON answers PrepareLoadScene with PreparedPlanforLoading, which
                    // ProcessOutEvent turns into LoadAllObjects.
                    this.SendPrepareLoadSceneEvent();
                }
            }
        }

        /// <summary>
        /// Subclasses can override this to extend the reset; each call gives EoSInformation a new
        /// random working directory path.
        /// </summary>
        protected virtual void CleanUp()
        {
            this.CurrentEnvironmentPath = string.Empty;
            this._EOSInformation = new EoSInformation(this.GenerateNewCreatorWorkingDirectory());
        }

        /// <summary>
        /// This function is called for sets camera position to start-up
        /// </summary>   
        public void GotoStartupPos()
        {
            // Ignored before the simulation reports Loaded.
            if (this._IsSimulationLoaded)
            {
                this._EonEventSender.SendEventToEon(GotoStartupPosPrefix);
            }
        }

        /// <summary>
        /// This function is called for setting the full-size mode on/off
        /// </summary>
        /// <param name="p">
        /// <param name="True">
        /// on
        /// </param>
        /// <param name="False">
        /// off
        /// </param>
        /// </param>
        public void SetFullScreen(bool p)
        {
            if (p)
            {
                // Unlike SetFullSize, no loaded or disposed check is made here, so _TalmeZoControl
                // must already exist.
                this._TalmeZoControl.SetFullsize(1);
            }
            else
            {
                this._TalmeZoControl.SetFullsize(0);
            }
        }

        /// <summary>
        /// This function is called for Screen gabbing
        /// </summary>
        /// <param name="vFilename">
        /// Saving picture name
        /// </param>
        public void TakeScreenGab(string vFilename)
        {
            // No loaded or disposed check is made, so the control must exist; the file name goes
            // straight to the control's SaveSnapshot.
            this._TalmeZoControl.SaveSnapshot(vFilename);
        }

        /// <summary>
        /// This function is called for resets camera position
        /// </summary>
        public void ZoomExtents()
        {
            // Goes through SendEventToEon, so a missing sender is tolerated, but the call is
            // skipped before Loaded.
            if (this._IsSimulationLoaded == true)
            {
                this.SendEventToEon("ZoomExtents");
            }

        }

        /// <summary>
        /// This function is called for showing user mode
        /// </summary>
        public void BelreRelMode()
        {
            // Not gated on Loaded and calls the sender directly, so _EonEventSender must already
            // be set; the evaluation and expired-license methods below have the same precondition.
            this._EonEventSender.SendEventToEon(HideRunModeButtonPrefix);
        }

        /// <summary>
        /// This function calls, when click the show evaluation checkbox
        /// </summary>
        public void ShowEvaluation()
        {
            // ShowEvaluation and HideEvaluation send opposite fixed events; no evaluation state is
            // kept on this side.
            this._EonEventSender.SendEventToEon(ShowEvaluationPrefix);
        }

        /// <summary>
        /// This function calls, when uncheck the evaluation checkbox
        /// </summary>
        public void HideEvaluation()
        {
            this._EonEventSender.SendEventToEon(HideEvaluationPrefix);
        }

        /// <summary>
        /// This function calls, when click the show expire checkbox
        /// </summary>
        public void ShowExpired()
        {
            // ShowExpired and HideExpired work the same way with the expired-license prefixes.
            this._EonEventSender.SendEventToEon(ShowExpiredLicensePrefix);
        }

        /// <summary>
        /// This function called, when uncheck the expire checkbox
        /// </summary>
        public void HideExpired()
        {
            this._EonEventSender.SendEventToEon(HideExpiredLicensePrefix);
        }

        public void OpenEonConfiguration()
        {
            // Opens the hosted control's own settings dialog; the control must exist, because no
            // null check is made.
            this._TalmeZoControl.ShowSettingsDialog();
        }

        /// <summary>
        /// This function is called for swapping eyes on/off
        /// </summary>
        /// <param name="p">
        /// <param name="True">on</param>
        /// <param name="False">
        /// off
        /// </param>
        /// </param>
        public void SwapEye(bool p)
        {
            if (this._IsSimulationLoaded)
            {
                // bool.ToString produces "True" or "False", so the event is SwapEyePrefix followed
                // by that word; the stereo optimizer and far-clip methods below format their flag
                // the same way.
                this._EonEventSender.SendEventToEon(SwapEyePrefix + p.ToString());
            }
        }

        /// <summary>
        /// This function is called for opening stereo optimizer on/off
        /// </summary>
        /// <param name="p">
        /// <param name="True">on</param>
        /// <param name="False">
        /// off
        /// </param>
        /// </param>
        public void OpenStereoOptimizer(bool p)
        {
            if (this._IsSimulationLoaded)
            {
                this._EonEventSender.SendEventToEon(ShowStereoOptimizerPrefix + p.ToString());
            }
        }

        /// <summary>
        /// This function is called for opening far clip configuration on/off
        /// </summary>
        /// <param name="p">
        /// <param name="True">on</param>
        /// <param name="False">
        /// off
        /// </param>
        /// </param>
        public void OpenFarClipConfiguration(bool p)
        {
            if (this._IsSimulationLoaded)
            {
                this._EonEventSender.SendEventToEon(ShowFarClipSettingPrefix + p.ToString());
            }
        }

        /// <summary>
        /// This function is called for enable stereoising
        /// </summary>
        /// <param name="p">
        /// Not used
        /// </param>
        public void EnableStereo(bool p)
        {
            if (this._IsSimulationLoaded)
            {
                this._EonEventSender.SendEventToEon(EnableStereoPrefix);
            }
        }

        /// <summary>
        /// This function is called for defining zero parallax distance
        /// </summary>
        public void SetZeroParallax()
        {
            if (this._IsSimulationLoaded)
            {
                this._EonEventSender.SendEventToEon(SetZeroParallaxPrefix);
            }
        }

        /// <summary>
        /// This function is calld for toogle stereo view on/off
        /// </summary>
        public void SetStereoOnOff()
        {
            if (this._IsSimulationLoaded)
            {
                // The same event is sent on every call and no stereo state is kept here, so each
                // call flips whatever state the scene has.
                this._EonEventSender.SendEventToEon(SetStereoOnOffPrefix);
            }
        }

        /// <summary>
        /// This function is called for locking the Model for view.
        /// </summary>
        public void LockPlan()
        {
            if (this._IsSimulationLoaded)
            {
                // Locking and unlocking share the LockPlan event name, with 1 and 0 as values.
                this._EonEventSender.SendEventToEon("LockPlan=1");
            }
        }

        /// <summary>
        /// This function is called for the unlocking the Model for view.
        /// </summary>
        public void UnlockPlan()
        {
            if (this._IsSimulationLoaded)
            {
                this._EonEventSender.SendEventToEon("LockPlan=0");
            }
        }

        /// <summary>
        /// This function is called for sending an updated viewpoint to EON
        /// </summary>
        public void UpdateViewpoint(Viewpoint viewpoint)
        {
            if (this._IsSimulationLoaded)
            {
                // The viewpoint travels as JSON in the event value, produced by its own ToJson.
                this._EonEventSender.SendEventToEon("ViewpointUpdate=" + viewpoint.ToJson());
            }
        }

        public void LoadCameraView(int ViewNumber)
        {
            if (this._IsSimulationLoaded)
            {
                // The view number is appended in plain decimal after LoadCameraViewPrefix.
                this._EonEventSender.SendEventToEon(LoadCameraViewPrefix + ViewNumber);
            }
        }

        public void CancelLoadQWiki(EONQWiki request)
        {
            if (this._IsSimulationLoaded)
            {
                // Identifies the request to cancel by sending its JSON form after
                // CancelQWikiRequestPrefix.
                this._EonEventSender.SendEventToEon(CancelQWikiRequestPrefix + request.ToJSONString());
            }
        }
    }
}
