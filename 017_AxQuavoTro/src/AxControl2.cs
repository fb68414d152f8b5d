/*
 * Exposes a COM control through Windows Forms AxHost hosting, with typed pass-through access to
 * its properties and methods and its callbacks turned into .NET events. AxControl2 gets its
 * interface pointer in AttachInterfaces and keeps it in ocx. Every property and method checks ocx
 * for null and then makes exactly one call on the COM interface. CreateSink connects an
 * AxControl2EventMulticaster to the control's _IControlEvent connection point, and DetachSink
 * disconnects it. When the control calls back, the multicaster builds the argument object and
 * calls the matching internal RaiseOn method on AxControl2, which fires the public event with the
 * AxControl2 as sender.
 */
namespace AxQuavoTro {
    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    /// <summary>
    ///AxHost wrapper class for the component 'QuavoTro.Control2'
    /// </summary>
    [DefaultEvent("OnEvent")]
    [DesignTimeVisible(true)]
    [ClsidAttribute("{ea01689f-0dc8-333f-b5ee-005850c0c48a}")]
    public class AxControl2 : AxHost {
        
        /// <summary>
        /// The typed COM interface of the hosted control. It stays null until AttachInterfaces
        /// casts GetOcx() successfully. Until then, every property and method below throws
        /// InvalidActiveXStateException, naming the member and the access kind, instead of making
        /// the call.
        /// </summary>
        private QuavoTro.IControl2 ocx;
        
        /// <summary>
        /// The sink object that the COM control calls back into. It is created in CreateSink and
        /// held here together with the cookie that connects it.
        /// </summary>
        private AxControl2EventMulticaster eventMulticaster;
        
        /// <summary>
        /// The handle for the connection-point advise made in CreateSink, which DetachSink uses to
        /// disconnect. It stays null if CreateSink failed before the cookie was built.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// Passes AxHost the same CLSID that ClsidAttribute declares on the class; AxHost creates
        /// the COM object from this string, so keep the two in step.
        /// </summary>
        public AxControl2() : 
                base("ea01689f-0dc8-333f-b5ee-005850c0c48a") {
        }
        
        /// <summary>
        ///DispId 1 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.Codebase  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(1)]
        public virtual string Codebase {
            // DesignerSerializationVisibility.Hidden stops the Forms designer from writing this
            // property into generated code, so it has to be set at run time, once ocx is non-null.
            // No value is cached on this side, and each read is a fresh call to the control.
            get {
                if ((this.ocx == null)) {
                    // The exception carries the member name and PropertyGet, so the caller can
                    // tell a failed read from a failed write (PropertySet) of the same property.
                    throw new AxHost.InvalidActiveXStateException("Codebase", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Codebase;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Codebase", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The string reaches the COM side unchanged, with no validation or null handling
                // here; if the control rejects it, interop surfaces the failure as an exception
                // from this assignment.
                this.ocx.Codebase = value;
            }
        }
        
        /// <summary>
        ///DispId 2 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.SimulationFile  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(2)]
        public virtual string SimulationFile {
            // Works the same way as Codebase: a null guard, then a direct read from the control.
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SimulationFile", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SimulationFile;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SimulationFile", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The value is forwarded as given; no file-system check or path resolution happens
                // in the wrapper.
                this.ocx.SimulationFile = value;
            }
        }
        
        /// <summary>
        ///DispId 3 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.AutoPlay  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(3)]
        public virtual int AutoPlay {
            // The COM interface types this property as int rather than bool, and the wrapper
            // passes the integer through unchanged, so the caller must supply values the control
            // accepts.
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AutoPlay", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoPlay;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AutoPlay", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // There is no conversion or range check before the write; whatever the control
                // does with an unexpected integer is up to the control.
                this.ocx.AutoPlay = value;
            }
        }
        
        /// <summary>
        ///DispId 4 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.Toolbar  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(4)]
        public virtual int Toolbar {
            // An int property, like AutoPlay, read directly from the control on each access.
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Toolbar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Toolbar;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Toolbar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Forwarded unchanged to the control.
                this.ocx.Toolbar = value;
            }
        }
        
        /// <summary>
        ///DispId 9 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.Background  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(9)]
        public virtual string Background {
            // A string property with the same guard-then-forward pattern; nothing is remembered
            // locally between calls.
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Background", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Background;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Background", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Forwarded unchanged; no null or empty check is done here.
                this.ocx.Background = value;
            }
        }
        
        /// <summary>
        ///DispId 10 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.Progressbar  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(10)]
        public virtual int Progressbar {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Progressbar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Returns the control's current integer value, not a value the wrapper stored.
                return this.ocx.Progressbar;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Progressbar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Forwarded unchanged to the control.
                this.ocx.Progressbar = value;
            }
        }
        
        /// <summary>
        ///DispId 11 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.SettingsButton  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(11)]
        public virtual int SettingsButton {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SettingsButton", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Read straight from the COM property on each access.
                return this.ocx.SettingsButton;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SettingsButton", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Forwarded unchanged to the control.
                this.ocx.SettingsButton = value;
            }
        }
        
        /// <summary>
        ///DispId 20 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.PrototypebaseURL  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(20)]
        public virtual string PrototypebaseURL {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrototypebaseURL", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // A string read from the control; the wrapper does not parse or check its format.
                return this.ocx.PrototypebaseURL;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrototypebaseURL", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // No URI validation takes place here; the text goes to the control exactly as
                // given.
                this.ocx.PrototypebaseURL = value;
            }
        }
        
        /// <summary>
        ///DispId 23 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.TrackerURL  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(23)]
        public virtual string TrackerURL {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TrackerURL", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // A string read from the control each time, with no local copy.
                return this.ocx.TrackerURL;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TrackerURL", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Forwarded verbatim, like PrototypebaseURL.
                this.ocx.TrackerURL = value;
            }
        }
        
        /// <summary>
        ///DispId 24 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.ConfigurationScheme  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(24)]
        public virtual string ConfigurationScheme {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ConfigurationScheme", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Each read asks the control; the wrapper holds no copy of a previously set value.
                return this.ocx.ConfigurationScheme;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ConfigurationScheme", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Forwarded unchanged to the control.
                this.ocx.ConfigurationScheme = value;
            }
        }
        
        /// <summary>
        ///DispId 27 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get/Set property QuavoTro.Control2.SchemeValues  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(27)]
        public virtual string SchemeValues {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SchemeValues", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // A string read directly from the control on each access.
                return this.ocx.SchemeValues;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SchemeValues", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Forwarded unchanged; no parsing of the text happens on this side.
                this.ocx.SchemeValues = value;
            }
        }
        
        /// <summary>
        ///DispId 28 ::  - default VB_INVOKE_PROPERPUT 
        ///<para> Get property QuavoTro.Control2.Version  </para>  
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(28)]
        public virtual object Version {
            // Read-only because there is no setter. The result comes back as object, so callers
            // must check its runtime type before converting it.
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Version", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Version;
            }
        }
        
        /// <summary>
        ///Default Event :: Method QuavoTro._IControlEvent.OnEvent 
        ///<para> Add an event handler for event QuavoTro._IControlEvent.OnEvent </para>
        /// </summary>
        public event _IControlEvent_OnEventEventHandler OnEvent;
        
        /// <summary>
        ///Event :: Method QuavoTro._IControlEvent.OnStartComplete 
        ///<para> Add an event handler for event QuavoTro._IControlEvent.OnStartComplete </para>
        /// </summary>
        public event EventHandler OnStartComplete;
        
        /// <summary>
        ///Event :: Method QuavoTro._IControlEvent.OnStopComplete 
        ///<para> Add an event handler for event QuavoTro._IControlEvent.OnStopComplete </para>
        /// </summary>
        public event EventHandler OnStopComplete;
        
        /// <summary>
        ///Event :: Method QuavoTro._IControlEvent.OnDownloadFilesComplete 
        ///<para> Add an event handler for event QuavoTro._IControlEvent.OnDownloadFilesComplete </para>
        /// </summary>
        public event EventHandler OnDownloadFilesComplete;
        
        /// <summary>
        ///Event :: Method QuavoTro._IControlEvent.OnShutdownComplete 
        ///<para> Add an event handler for event QuavoTro._IControlEvent.OnShutdownComplete </para>
        /// </summary>
        public event EventHandler OnShutdownComplete;
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Start </para>  
        /// </summary>
        public virtual void Start() {
            // Methods follow the same pattern as the properties: guard on ocx, then one direct COM
            // call. Any COM error reaches the caller as an exception, and nothing is retried.
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Start", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Returns as soon as the COM call returns; the wrapper does not wait for
            // OnStartComplete.
            this.ocx.Start();
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Stop </para>  
        /// </summary>
        public virtual void Stop() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Stop", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Returns when the COM call returns, independently of any later OnStopComplete
            // callback.
            this.ocx.Stop();
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.DownloadFiles </para>  
        /// </summary>
        public virtual void DownloadFiles() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("DownloadFiles", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper does not wait for OnDownloadFilesComplete; it only returns what the COM
            // call returns.
            this.ocx.DownloadFiles();
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.SendEvent </para>  
        /// </summary>
        public virtual void SendEvent(string bstrNodeName, ref object pvarNodeValue) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SendEvent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pvarNodeValue is passed by reference, so after the call the caller's variable holds
            // whatever the control left in it.
            this.ocx.SendEvent(bstrNodeName, ref pvarNodeValue);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.GetNumberOfInEvents </para>  
        /// </summary>
        public virtual int GetNumberOfInEvents() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetNumberOfInEvents", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The count and the index-based getters below are separate COM calls. Nothing here
            // checks that an index passed to GetInEventName or GetInEventType is below this count,
            // so range handling is left to the control.
            int result = this.ocx.GetNumberOfInEvents();
            return result;
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.GetNumberOfOutEvents </para>  
        /// </summary>
        public virtual int GetNumberOfOutEvents() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetNumberOfOutEvents", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int result = this.ocx.GetNumberOfOutEvents();
            return result;
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.GetInEventName </para>  
        /// </summary>
        public virtual string GetInEventName(int index) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetInEventName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The index is forwarded without a bounds check.
            string result = this.ocx.GetInEventName(index);
            return result;
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.GetInEventType </para>  
        /// </summary>
        public virtual int GetInEventType(int index) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetInEventType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The same index as GetInEventName, but fetched by a separate call, so name and type
            // are two round trips.
            int result = this.ocx.GetInEventType(index);
            return result;
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.GetOutEventName </para>  
        /// </summary>
        public virtual string GetOutEventName(int index) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetOutEventName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The outgoing counterpart of GetInEventName; the index goes unchecked to the control.
            string result = this.ocx.GetOutEventName(index);
            return result;
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.GetOutEventType </para>  
        /// </summary>
        public virtual int GetOutEventType(int index) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetOutEventType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The type for an out index, fetched separately from its name.
            int result = this.ocx.GetOutEventType(index);
            return result;
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.ShowSettingsDialog </para>  
        /// </summary>
        public virtual void ShowSettingsDialog() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ShowSettingsDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // A single call with no return value; the wrapper does nothing before or after it.
            this.ocx.ShowSettingsDialog();
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Pause </para>  
        /// </summary>
        public virtual void Pause(int bNewVal) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Pause", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // bNewVal is an int in the COM interface and is forwarded with no conversion.
            this.ocx.Pause(bNewVal);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.SetFullsize </para>  
        /// </summary>
        public virtual void SetFullsize(int bEnable) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetFullsize", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // bEnable is forwarded as an int, like Pause's argument.
            this.ocx.SetFullsize(bEnable);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.GetFullsize </para>  
        /// </summary>
        public virtual int GetFullsize() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetFullsize", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Reads the control's current state, not a copy of what SetFullsize last passed; the
            // wrapper stores neither.
            int result = this.ocx.GetFullsize();
            return result;
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.GetConfigurationProperty </para>  
        /// </summary>
        public virtual object GetConfigurationProperty(string scheme, string configObject, string property) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetConfigurationProperty", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The three strings select the setting and go to the control unchanged; no lookup or
            // caching happens here. The result is an untyped object.
            object result = this.ocx.GetConfigurationProperty(scheme, configObject, property);
            return result;
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.SetConfigurationProperty </para>  
        /// </summary>
        public virtual void SetConfigurationProperty(string scheme, string configObject, string property, ref object newVal) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetConfigurationProperty", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // newVal is passed by reference, as in SendEvent, so the control may write back into
            // the caller's variable.
            this.ocx.SetConfigurationProperty(scheme, configObject, property, ref newVal);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.SaveSnapshot </para>  
        /// </summary>
        public virtual void SaveSnapshot(string filename) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SaveSnapshot", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The file name is forwarded as given, with no path handling in the wrapper.
            this.ocx.SaveSnapshot(filename);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Stop2 </para>  
        /// </summary>
        public virtual void Stop2(int syncMode) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Stop2", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // syncMode is forwarded unchanged and not checked here; the wrapper returns when the
            // COM call returns and does not wait for OnStopComplete.
            this.ocx.Stop2(syncMode);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Start2 </para>  
        /// </summary>
        public virtual void Start2(int syncMode) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Start2", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Like Stop2: syncMode passes through, and the wrapper does not wait for
            // OnStartComplete.
            this.ocx.Start2(syncMode);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.DownloadFiles2 </para>  
        /// </summary>
        public virtual void DownloadFiles2(int syncMode) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("DownloadFiles2", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // syncMode passes through unchanged; any completion notice arrives separately, through
            // the multicaster, as OnDownloadFilesComplete.
            this.ocx.DownloadFiles2(syncMode);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Shutdown </para>  
        /// </summary>
        public virtual void Shutdown(int syncMode) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Shutdown", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // syncMode passes through unchanged; the wrapper does not wait for OnShutdownComplete.
            this.ocx.Shutdown(syncMode);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Load </para>  
        /// </summary>
        public virtual void Load(int syncMode) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Load", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // A pass-through with an unchecked syncMode argument.
            this.ocx.Load(syncMode);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Initialize </para>  
        /// </summary>
        public virtual void Initialize(int syncMode) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Initialize", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // A pass-through with an unchecked syncMode argument.
            this.ocx.Initialize(syncMode);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Reset </para>  
        /// </summary>
        public virtual void Reset(int syncMode) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Reset", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // A pass-through with an unchecked syncMode argument.
            this.ocx.Reset(syncMode);
        }
        
        /// <summary>
        ///<para> Invoke method QuavoTro.Control2.Unload </para>  
        /// </summary>
        public virtual void Unload(int syncMode) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Unload", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // A pass-through with an unchecked syncMode argument.
            this.ocx.Unload(syncMode);
        }
        
        /// <summary>
        /// AxHost calls this override to connect event sinks. It builds the multicaster and then
        /// advises it on the _IControlEvent connection point of ocx. The empty catch swallows any
        /// failure, which leaves the control usable but means none of the five events is ever
        /// raised.
        /// </summary>
        protected override void CreateSink() {
            try {
                // The multicaster is built before the cookie, because the advise inside the cookie
                // constructor hands this sink to the COM object.
                this.eventMulticaster = new AxControl2EventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(QuavoTro._IControlEvent));
            }
            catch (System.Exception) {
            }
        }
        
        protected override void DetachSink() {
            try {
                // Undoes the advise made in CreateSink. If CreateSink failed, cookie is null and
                // the resulting exception is caught as well, so this method does not throw.
                this.cookie.Disconnect();
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// AxHost calls this override once the COM object exists, and the cast queries it for
        /// IControl2.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                // If the cast throws, the exception is swallowed and ocx stays null, so the
                // failure shows up at the first property or method use as
                // InvalidActiveXStateException rather than here.
                this.ocx = ((QuavoTro.IControl2)(this.GetOcx()));
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// Called only by the multicaster. The null check skips the raise when nothing is
        /// subscribed. Handlers run synchronously inside the COM callback, so anything they change
        /// in e is seen by the caller afterwards.
        /// </summary>
        internal void RaiseOnOnEvent(object sender, _IControlEvent_OnEventEvent e) {
            if ((this.OnEvent != null)) {
                this.OnEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Uses the same pattern for the argument-free completion events. The sender passed in is
        /// this AxControl2, not the COM object.
        /// </summary>
        internal void RaiseOnOnStartComplete(object sender, System.EventArgs e) {
            if ((this.OnStartComplete != null)) {
                this.OnStartComplete(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern as RaiseOnOnStartComplete.
        /// </summary>
        internal void RaiseOnOnStopComplete(object sender, System.EventArgs e) {
            if ((this.OnStopComplete != null)) {
                this.OnStopComplete(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern as RaiseOnOnStartComplete.
        /// </summary>
        internal void RaiseOnOnDownloadFilesComplete(object sender, System.EventArgs e) {
            if ((this.OnDownloadFilesComplete != null)) {
                this.OnDownloadFilesComplete(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern as RaiseOnOnStartComplete.
        /// </summary>
        internal void RaiseOnOnShutdownComplete(object sender, System.EventArgs e) {
            if ((this.OnShutdownComplete != null)) {
                this.OnShutdownComplete(sender, e);
            }
        }
    }
    
    /// <summary>
    ///EventArgs for Event _IControlEvent.OnEvent
    /// </summary>
    public class _IControlEvent_OnEventEvent {
        
        /// <summary>
        /// Public fields rather than properties, so handlers read and write them directly.
        /// </summary>
        public string bstrNodeName;
        
        /// <summary>
        /// A handler may overwrite this field; the multicaster copies it back into the COM ref
        /// parameter after all handlers return.
        /// </summary>
        public object pvarNodeValue;
        
        /// <summary>
        /// Holds both values as received from the multicaster.
        /// </summary>
        public _IControlEvent_OnEventEvent(string bstrNodeName, object pvarNodeValue) {
            this.bstrNodeName = bstrNodeName;
            this.pvarNodeValue = pvarNodeValue;
        }
    }
    
    /// <summary>
    ///Event multicaster for the COM component 'QuavoTro.Control2'. 
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxControl2EventMulticaster : QuavoTro._IControlEvent {
        
        /// <summary>
        /// The back-reference that routes every callback into the matching RaiseOn method of the
        /// owning control.
        /// </summary>
        private AxControl2 parent;
        
        public AxControl2EventMulticaster(AxControl2 parent) {
            this.parent = parent;
        }
        
        /// <summary>
        /// The order matters: the argument object is built from the incoming value, the handlers
        /// run, and only then is e.pvarNodeValue written back to the ref parameter. For example, if
        /// the control passes 10 and a handler sets e.pvarNodeValue to 20, the control sees 20
        /// after the callback returns; with no subscriber, the 10 goes back unchanged.
        /// </summary>
        public virtual void OnEvent(string bstrNodeName, ref object pvarNodeValue) {
            _IControlEvent_OnEventEvent e = new _IControlEvent_OnEventEvent(bstrNodeName, pvarNodeValue);
            this.parent.RaiseOnOnEvent(this.parent, e);
            pvarNodeValue = e.pvarNodeValue;
        }
        
        public virtual void OnStartComplete() {
            // A fresh, empty EventArgs is made for each callback, because these notifications
            // carry no data from the control.
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnStartComplete(this.parent, e);
        }
        
        public virtual void OnStopComplete() {
            // Same as OnStartComplete, routed to OnStopComplete.
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnStopComplete(this.parent, e);
        }
        
        public virtual void OnDownloadFilesComplete() {
            // Same as OnStartComplete, routed to OnDownloadFilesComplete.
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnDownloadFilesComplete(this.parent, e);
        }
        
        public virtual void OnShutdownComplete() {
            // Same as OnStartComplete, routed to OnShutdownComplete.
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnOnShutdownComplete(this.parent, e);
        }
    }
    
    /// <summary>
    ///Delegate to handle event _IControlEvent.OnEvent
    /// </summary>
    public delegate void _IControlEvent_OnEventEventHandler(object sender, _IControlEvent_OnEventEvent e);
}
