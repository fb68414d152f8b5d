/*
 * Declares managed COM interop views of a native control, its event source, several engine and
 * window interfaces, and a converter, so managed code can drive these objects through runtime
 * callable wrappers. Calls go outward through IControl2 and the IUnknown-based interfaces.
 * Notifications come back through _IControlEvent, which _IControlEvent_Event turns into ordinary
 * managed events. Control2 and EonConverter4 let code write `new` on an interface: the runtime
 * creates the class named in CoClass and returns its default interface. No member has a body; each
 * is InternalCall, so the runtime marshals every call to the COM object by vtable slot or DispId.
 */
namespace QuavoTro

{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

        /// <summary>
        /// A pure dispatch interface, so the native source reaches a managed sink only through
        /// IDispatch::Invoke with these DispIds. Declaration order is therefore irrelevant here,
        /// which is why DispId 1 can appear fourth. TypeLibType 4096 is the TypeLibTypeFlags value
        /// FDispatchable.
        /// </summary>
        [ComImport]
        [Guid("FFA99433-D477-4CBE-9299-5A4E7145ADA9")]
        [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
        [TypeLibType(4096)]
        public interface _IControlEvent
        {
            /// <summary>
            /// DispId 2 carries no arguments, so a handler learns only that the notification
            /// arrived, not anything about its outcome.
            /// </summary>
            [System.Runtime.InteropServices.DispId(2)]
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.InternalCall)]
            void OnStartComplete();

            /// <summary>
            /// DispId 3; like the other completion notifications it has no payload.
            /// </summary>
            [System.Runtime.InteropServices.DispId(3)]
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.InternalCall)]
            void OnStopComplete();

            /// <summary>
            /// DispId 4, with no payload.
            /// </summary>
            [System.Runtime.InteropServices.DispId(4)]
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.InternalCall)]
            void OnDownloadFilesComplete();

            /// <summary>
            /// The one notification with data: a BSTR name and a VARIANT value passed by reference.
            /// PreserveSig keeps this signature exactly as written instead of applying the HRESULT
            /// transformation used by the other four members.
            /// </summary>
            [System.Runtime.InteropServices.DispId(1)]
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
            void OnEvent([System.Runtime.InteropServices.In()]
            [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)]
            System.String bstrNodeName, [System.Runtime.InteropServices.In()]
            [System.Runtime.InteropServices.MarshalAs(UnmanagedType.Struct)]
            ref System.Object pvarNodeValue);

            /// <summary>
            /// DispId 5 is the highest id the source uses; it also has no payload.
            /// </summary>
            [System.Runtime.InteropServices.DispId(5)]
            [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.InternalCall)]
            void OnShutdownComplete();
        }

        /// <summary>
        /// The delegate signatures must match the interface members exactly, including marshaling
        /// attributes, because each managed event is raised with the arguments of the matching
        /// dispatch call. ComVisible(false) keeps the delegates out of anything exported to COM.
        /// </summary>
        [ComVisible(false)]
        public delegate void _IControlEvent_OnDownloadFilesCompleteEventHandler();

        /// <summary>
        /// Repeats OnEvent's BStr and Struct marshaling so the name arrives as a string and the
        /// VARIANT arrives as an object, both passed through unchanged to handlers.
        /// </summary>
        [ComVisible(false)]
        public delegate void _IControlEvent_OnEventEventHandler([System.Runtime.InteropServices.In()]
            [System.Runtime.InteropServices.MarshalAs(UnmanagedType.BStr)]
            System.String bstrNodeName, [System.Runtime.InteropServices.In()]
            [System.Runtime.InteropServices.MarshalAs(UnmanagedType.Struct)]
            ref System.Object pvarNodeValue);

        /// <summary>
        /// Parameterless, matching DispId 5.
        /// </summary>
        [ComVisible(false)]
        public delegate void _IControlEvent_OnShutdownCompleteEventHandler();

        /// <summary>
        /// Parameterless, matching DispId 2.
        /// </summary>
        [ComVisible(false)]
        public delegate void _IControlEvent_OnStartCompleteEventHandler();

        /// <summary>
        /// Parameterless, matching DispId 3.
        /// </summary>
        [ComVisible(false)]
        public delegate void _IControlEvent_OnStopCompleteEventHandler();

        /// <summary>
        /// Managed event view of _IControlEvent, one event per delegate above. The event provider
        /// named here turns each subscription into an Advise on the source's connection point.
        /// </summary>
        [ComEventInterface(typeof(_IControlEvent), typeof(_IControlEvent_EventProvider))]
        [ComVisible(false)]
        [TypeLibType(16)]
        public interface _IControlEvent_Event
        {
            /// <summary>
            /// Handlers receive the node name and value from each DispId 1 call. The value is
            /// passed by reference, so a handler can replace the object it was given.
            /// </summary>
            event _IControlEvent_OnEventEventHandler OnEvent;

            /// <summary>
            /// Raised once for each DispId 2 call from the source.
            /// </summary>
            event _IControlEvent_OnStartCompleteEventHandler OnStartComplete;

            /// <summary>
            /// Raised once for each DispId 3 call from the source.
            /// </summary>
            event _IControlEvent_OnStopCompleteEventHandler OnStopComplete;

            /// <summary>
            /// Raised once for each DispId 4 call from the source.
            /// </summary>
            event _IControlEvent_OnDownloadFilesCompleteEventHandler OnDownloadFilesComplete;

            /// <summary>
            /// Raised once for each DispId 5 call from the source.
            /// </summary>
            event _IControlEvent_OnShutdownCompleteEventHandler OnShutdownComplete;
        }

        /// <summary>
        /// A dual interface: managed calls go through the vtable in declaration order, while script
        /// clients can use IDispatch with the DispIds. TypeLibType 4160 combines the
        /// TypeLibTypeFlags values FDual and FDispatchable. Adding or reordering members shifts
        /// every later vtable slot.
        /// </summary>
        [ComImport]
        [GuidAttribute("4A257F07-A815-46BD-B744-CC2470282C52")]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
        [TypeLibType(4160)]
        public interface IControl2
        {
            /// <summary>
            /// Properties 017's AxControl2 reads and writes. Each sits at its DispId position so the
            /// vtable keeps the order of the dispatch ids.
            /// </summary>
            [DispId(1)]
            System.String Codebase
            {
                // The getter comes back as a BSTR that the marshaler converts to a managed string.
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                return: MarshalAsAttribute(UnmanagedType.BStr)]
                get;
                // The setter takes a separate vtable slot, placed after the getter, so accessor
                // order matters as much as member order.
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                param: MarshalAsAttribute(UnmanagedType.BStr)]
                set;
            }

            /// <summary>
            /// A BSTR property read and written the same way as Codebase.
            /// </summary>
            [DispId(2)]
            System.String SimulationFile
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                return: MarshalAsAttribute(UnmanagedType.BStr)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                param: MarshalAsAttribute(UnmanagedType.BStr)]
                set;
            }

            /// <summary>
            /// A plain 32-bit integer, so it needs no MarshalAs. What nonzero values mean is
            /// defined by the native object.
            /// </summary>
            [DispId(3)]
            System.Int32 AutoPlay
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                set;
            }

            /// <summary>
            /// A 32-bit integer property, marshaled unchanged in both directions.
            /// </summary>
            [DispId(4)]
            System.Int32 Toolbar
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                set;
            }

            /// <summary>
            /// Takes no arguments and has no PreserveSig, so a failure HRESULT from the object
            /// surfaces as a COMException rather than a return value.
            /// </summary>
            [DispId(5)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Start();

            /// <summary>
            /// Parameterless, like Start; its syncMode variant is Stop2 below.
            /// </summary>
            [DispId(6)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Stop();

            /// <summary>
            /// Parameterless; DownloadFiles2 is the variant that takes a syncMode.
            /// </summary>
            [DispId(7)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void DownloadFiles();

            /// <summary>
            /// The outgoing counterpart of _IControlEvent.OnEvent, with the same name and VARIANT
            /// shapes, so values read from one can be passed back through the other.
            /// </summary>
            [DispId(8)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SendEvent([System.Runtime.InteropServices.In()]
            [
            MarshalAsAttribute(UnmanagedType.BStr)] System.String bstrNodeName, [System.Runtime.InteropServices.In()]
            [
            MarshalAsAttribute(UnmanagedType.Struct)] ref System.Object pvarNodeValue);

            /// <summary>
            /// A single BSTR, whereas ISimulationEngine.SetBackground takes a color, an image URL
            /// and a type in one call.
            /// </summary>
            [DispId(9)]
            System.String Background
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                return: MarshalAsAttribute(UnmanagedType.BStr)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                param: MarshalAsAttribute(UnmanagedType.BStr)]
                set;
            }

            /// <summary>
            /// A 32-bit integer property, like Toolbar.
            /// </summary>
            [DispId(10)]
            System.Int32 Progressbar
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                set;
            }

            /// <summary>
            /// A 32-bit integer property; ShowSettingsDialog is the related method further down.
            /// </summary>
            [DispId(11)]
            System.Int32 SettingsButton
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                set;
            }

            /// <summary>
            /// Works with GetInEventName and GetInEventType: read the count first, then query each
            /// index. Which indexes are valid is decided by the native object.
            /// </summary>
            [DispId(12)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetNumberOfInEvents();

            /// <summary>
            /// The outgoing-event count, paired with GetOutEventName and GetOutEventType the same
            /// way.
            /// </summary>
            [DispId(13)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetNumberOfOutEvents();

            /// <summary>
            /// Returns the name for one index as a BSTR. It is a separate round trip from
            /// GetInEventType, whereas ISimulationEngine.GetInEvent returns both values in one
            /// call.
            /// </summary>
            [DispId(14)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            [
            return: MarshalAsAttribute(UnmanagedType.BStr)]
            System.String GetInEventName([System.Runtime.InteropServices.In()]
            System.Int32 index);

            /// <summary>
            /// Returns the type as a raw Int32, while ISimulationEngine reports the same kind of
            /// value as FieldTypes.
            /// </summary>
            [DispId(15)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetInEventType([System.Runtime.InteropServices.In()]
            System.Int32 index);

            /// <summary>
            /// The outgoing counterpart of GetInEventName, indexed the same way.
            /// </summary>
            [DispId(16)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            [
            return: MarshalAsAttribute(UnmanagedType.BStr)]
            System.String GetOutEventName([System.Runtime.InteropServices.In()]
            System.Int32 index);

            /// <summary>
            /// The outgoing counterpart of GetInEventType, also returning a raw Int32.
            /// </summary>
            [DispId(17)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetOutEventType([System.Runtime.InteropServices.In()]
            System.Int32 index);

            /// <summary>
            /// Parameterless; any dialog behavior belongs entirely to the native object.
            /// </summary>
            [DispId(18)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void ShowSettingsDialog();

            /// <summary>
            /// A flag passed as a 32-bit integer rather than a marshaled bool, so the native side
            /// sees the exact value given.
            /// </summary>
            [DispId(19)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Pause([System.Runtime.InteropServices.In()]
            System.Int32 bNewVal);

            /// <summary>
            /// A BSTR property accessed the same way as Codebase.
            /// </summary>
            [DispId(20)]
            System.String PrototypebaseURL
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                return: MarshalAsAttribute(UnmanagedType.BStr)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                param: MarshalAsAttribute(UnmanagedType.BStr)]
                set;
            }

            /// <summary>
            /// Enable is passed as an Int32. GetFullsize reads the state back through a separate
            /// call rather than through a property.
            /// </summary>
            [DispId(21)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SetFullsize([System.Runtime.InteropServices.In()]
            System.Int32 bEnable);

            /// <summary>
            /// Returns the value set through SetFullsize as a raw Int32.
            /// </summary>
            [DispId(22)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetFullsize();

            /// <summary>
            /// A BSTR property, read and written like the others.
            /// </summary>
            [DispId(23)]
            System.String TrackerURL
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                return: MarshalAsAttribute(UnmanagedType.BStr)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                param: MarshalAsAttribute(UnmanagedType.BStr)]
                set;
            }

            /// <summary>
            /// A BSTR property. It appears to name a scheme also passed to the
            /// configuration-property methods, though this code does not link them.
            /// </summary>
            [DispId(24)]
            System.String ConfigurationScheme
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                return: MarshalAsAttribute(UnmanagedType.BStr)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                param: MarshalAsAttribute(UnmanagedType.BStr)]
                set;
            }

            /// <summary>
            /// The property is addressed by three strings: scheme, object and property name. The
            /// value returns as a VARIANT, so callers must check the runtime type of the returned
            /// object.
            /// </summary>
            [DispId(25)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            [
            return: MarshalAsAttribute(UnmanagedType.Struct)]
            System.Object GetConfigurationProperty([System.Runtime.InteropServices.In()]
            
            [
            MarshalAsAttribute(UnmanagedType.BStr)] System.String scheme, [System.Runtime.InteropServices.In()]
            
            [
            MarshalAsAttribute(UnmanagedType.BStr)] System.String configObject, [System.Runtime.InteropServices.In()]
            
            [
            MarshalAsAttribute(UnmanagedType.BStr)] System.String @property);

            /// <summary>
            /// Takes the same three-string address as GetConfigurationProperty, plus the new value
            /// passed by reference as a VARIANT.
            /// </summary>
            [DispId(26)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SetConfigurationProperty([System.Runtime.InteropServices.In()]
            
            [
            MarshalAsAttribute(UnmanagedType.BStr)] System.String scheme, [System.Runtime.InteropServices.In()]
            
            [
            MarshalAsAttribute(UnmanagedType.BStr)] System.String configObject, [System.Runtime.InteropServices.In()]
            
            [
            MarshalAsAttribute(UnmanagedType.BStr)] System.String @property, [System.Runtime.InteropServices.In()]
            [
            MarshalAsAttribute(UnmanagedType.Struct)] ref System.Object newVal);

            /// <summary>
            /// A BSTR property with both accessors.
            /// </summary>
            [DispId(27)]
            System.String SchemeValues
            {
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                return: MarshalAsAttribute(UnmanagedType.BStr)]
                get;
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                param: MarshalAsAttribute(UnmanagedType.BStr)]
                set;
            }

            /// <summary>
            /// Read-only: the version comes back as a VARIANT.
            /// </summary>
            [DispId(28)]
            System.Object Version
            {
                // Only a getter is declared, so this property occupies a single vtable slot.
                [
                MethodImplAttribute(MethodImplOptions.InternalCall)]
                [
                return: MarshalAsAttribute(UnmanagedType.Struct)]
                get;
            }

            /// <summary>
            /// The filename is marshaled as a BSTR. Any failure HRESULT is thrown as a
            /// COMException.
            /// </summary>
            [DispId(29)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SaveSnapshot(
            [
            MarshalAs(UnmanagedType.BStr)] System.String filename);

            /// <summary>
            /// This method and the seven after it each take a syncMode as a raw Int32.
            /// ISimulationEngine's methods with matching names take TALMEZOSyncMode instead, so the
            /// numeric values must agree between the two.
            /// </summary>
            [DispId(30)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Stop2([System.Runtime.InteropServices.In()]
            System.Int32 syncMode);

            /// <summary>
            /// Start2 with an explicit syncMode, alongside the parameterless Start.
            /// </summary>
            [DispId(31)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Start2([System.Runtime.InteropServices.In()]
            System.Int32 syncMode);

            /// <summary>
            /// DownloadFiles2 with an explicit syncMode, alongside the parameterless DownloadFiles.
            /// </summary>
            [DispId(32)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void DownloadFiles2([System.Runtime.InteropServices.In()]
            System.Int32 syncMode);

            /// <summary>
            /// Declared only in this syncMode form; OnShutdownComplete is the event with the
            /// related name.
            /// </summary>
            [DispId(33)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Shutdown([System.Runtime.InteropServices.In()]
            System.Int32 syncMode);

            /// <summary>
            /// Load, Initialize, Reset and Unload appear here and in ISimulationEngine, in the same
            /// order.
            /// </summary>
            [DispId(34)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Load([System.Runtime.InteropServices.In()]
            System.Int32 syncMode);

            /// <summary>
            /// Takes a syncMode the same way as Load.
            /// </summary>
            [DispId(35)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Initialize([System.Runtime.InteropServices.In()]
            System.Int32 syncMode);

            /// <summary>
            /// Takes a syncMode the same way as Load.
            /// </summary>
            [DispId(36)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Reset([System.Runtime.InteropServices.In()]
            System.Int32 syncMode);

            /// <summary>
            /// The last slot of IControl2; anything added to this interface has to go after it.
            /// </summary>
            [DispId(37)]
            [
            MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Unload([System.Runtime.InteropServices.In()]
            System.Int32 syncMode);
        }

        /// <summary>
        /// Coclass interface: the default interface IControl2 and the _IControlEvent events under
        /// one name. It carries IControl2's GUID, so a cast to it asks the object for IControl2.
        /// </summary>
        [ComImport]
        [GuidAttribute("4A257F07-A815-46BD-B744-CC2470282C52")]
        [CoClass(typeof(Control2Class))]
        public interface Control2 : IControl2, _IControlEvent_Event
        {
        }

        /// <summary>
        /// IUnknown-only, so it can be reached only by casting the wrapper (QueryInterface with
        /// this GUID) and cannot be called late-bound. Its nine methods map to vtable slots in the
        /// order written.
        /// </summary>
        [ComImport]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        [
        ComConversionLoss()]
        [GuidAttribute("D3B5E230-5ED8-11D3-9B53-00001C0007B3")]
        public interface IEONXWindow
        {
            /// <summary>
            /// Returns Int32 values instead of out parameters, so each HRESULT is checked and
            /// thrown by the runtime.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 IsFixedSize();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 IsFixedAspectRatio();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 FixedWidth();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 FixedHeight();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 FixedAspectX();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 FixedAspectY();

            /// <summary>
            /// Paired with SetFullScreen; both use a raw Int32 state.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetFullScreen();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SetFullScreen([System.Runtime.InteropServices.In()]
            System.Int32 newVal);

            /// <summary>
            /// Returns a pointer-sized window handle as IntPtr. IEONXWindowAut.GetSimulationWindow
            /// returns Int32 instead.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [
            return: ComAliasName("QuavoTro.wireHWND")]
            System.IntPtr GetSimulationWindow();
        }

        /// <summary>
        /// Has a separate GUID, so it is obtained by a cast on the same wrapper.
        /// </summary>
        [ComImport]
        [Guid("0372454D-24D9-11D3-92CD-0050045B8711")]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IEONX2MOA
        {
            /// <summary>
            /// The delay is passed as a raw Int32; this code sets no unit or range for it.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SetUpdateDelay([System.Runtime.InteropServices.In()]
            System.Int32 iDelay);

            /// <summary>
            /// The value comes back through an out parameter because the COM return slot carries
            /// the HRESULT.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void GetUpdateDelay(out System.Int32 piDelay);
        }

        /// <summary>
        /// IUnknown-based, and TypeLibType 256 is TypeLibTypeFlags.FOleAutomation. Many operations
        /// mirror IControl2, but here sync modes and field types use named types rather than Int32.
        /// </summary>
        [ComImport]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        [
        TypeLibType(256)]
        [GuidAttribute("134C36FF-D1A6-4A63-A3AA-BEADEBAD3F18")]
        public interface ISimulationEngine
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void RecalcLayout([System.Runtime.InteropServices.In()]
            System.Int32 width, [System.Runtime.InteropServices.In()]
            System.Int32 height);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void OnAxCtlPropertyChanged();

            /// <summary>
            /// The state is returned as a raw Int32 with no named states in this code.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetState();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Start([System.Runtime.InteropServices.In()]
            TALMEZOSyncMode syncMode);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Stop([System.Runtime.InteropServices.In()]
            TALMEZOSyncMode syncMode);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void DownloadFiles([System.Runtime.InteropServices.In()]
            TALMEZOSyncMode syncMode);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Pause([System.Runtime.InteropServices.In()]
            System.Int32 bNewVal);

            /// <summary>
            /// The same name and VARIANT shape as IControl2.SendEvent.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SendEvent([System.Runtime.InteropServices.In()]
            [
            MarshalAs(UnmanagedType.BStr)] System.String name, [System.Runtime.InteropServices.In()]
            [
            MarshalAs(UnmanagedType.Struct)] ref System.Object value);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Quit([System.Runtime.InteropServices.In()]
            TALMEZOSyncMode syncMode);

            /// <summary>
            /// The order here is out-events then in-events, the reverse of IControl2. Slot order
            /// follows this interface's own declaration, not IControl2's.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetNumberOfOutEvents();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetNumberOfInEvents();

            /// <summary>
            /// Returns name and type together through out parameters for one index; read the count
            /// from GetNumberOfInEvents first.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void GetInEvent([System.Runtime.InteropServices.In()]
            System.Int32 index, 
            [
            MarshalAs(UnmanagedType.BStr)] out System.String pName, out FieldTypes pFieldType);

            /// <summary>
            /// The outgoing counterpart of GetInEvent, with the same out-parameter shape.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void GetOutEvent([System.Runtime.InteropServices.In()]
            System.Int32 index, 
            [
            MarshalAs(UnmanagedType.BStr)] out System.String pName, out FieldTypes pFieldType);

            /// <summary>
            /// Returns a raw Int32 that this code never interprets.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetSimRoot();

            /// <summary>
            /// Combines color, image URL and background type in one call.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SetBackground([System.Runtime.InteropServices.In()]
            System.Int32 color, [System.Runtime.InteropServices.In()]
            [
            MarshalAs(UnmanagedType.BStr)] System.String imageURL, [System.Runtime.InteropServices.In()]
            System.Int32 backgroundType);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void ShowSettingsDialog();

            /// <summary>
            /// The lifecycle quartet repeats here, each taking TALMEZOSyncMode and kept in the same
            /// order as IControl2's.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Load([System.Runtime.InteropServices.In()]
            TALMEZOSyncMode syncMode);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Initialize([System.Runtime.InteropServices.In()]
            TALMEZOSyncMode syncMode);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Reset([System.Runtime.InteropServices.In()]
            TALMEZOSyncMode syncMode);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void Unload([System.Runtime.InteropServices.In()]
            TALMEZOSyncMode syncMode);
        }

        /// <summary>
        /// Its first eight methods match IEONXWindow in name and order, but it has its own GUID. An
        /// object answers QueryInterface for each interface separately.
        /// </summary>
        [ComImport]
        [TypeLibType(256)]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        [GuidAttribute("714DE6C5-10CA-4760-BE28-06A5F9C50150")]
        public interface IEONXWindowAut
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 IsFixedSize();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 IsFixedAspectRatio();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 FixedWidth();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 FixedHeight();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 FixedAspectX();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 FixedAspectY();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetFullScreen();

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SetFullScreen([System.Runtime.InteropServices.In()]
            System.Int32 newVal);

            /// <summary>
            /// Returns the handle as Int32, unlike IEONXWindow's IntPtr.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 GetSimulationWindow();

            /// <summary>
            /// A separate flag pair for fake fullscreen, read back through IsFakedFullScreen.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void SetFakedFullScreen([System.Runtime.InteropServices.In()]
            System.Int32 fullscreen);

            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            System.Int32 IsFakedFullScreen();
        }

        /// <summary>
        /// IUnknown-based, so calls are bound to vtable slots in declaration order.
        /// </summary>
        [ComImport]
        [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
        [GuidAttribute("99E75B28-7E50-4A5B-90F8-FFB505F0B300")]
        public interface IEonConverter
        {
            /// <summary>
            /// Returns nothing and has no PreserveSig. The caller sees only whether a failure
            /// HRESULT is thrown as a COMException; any success code is dropped.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void IsDepreciated([System.Runtime.InteropServices.In()]
            ref System.Guid pCLSID);

            /// <summary>
            /// Takes a CLSID by reference and returns a replacement CLSID and a DLL name as a BSTR
            /// through out parameters.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void MapNode([System.Runtime.InteropServices.In()]
            ref System.Guid pCLSID, out System.Guid pNewCLSID, 
            [
            MarshalAs(UnmanagedType.BStr)] out System.String strDLLName);

            /// <summary>
            /// The array arrives as a raw IntPtr that the marshaler does not manage. The caller
            /// must lay out the dwCount elements and keep the memory valid for the whole call.
            /// </summary>
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            void ConversionNeeded([System.Runtime.InteropServices.In()]
            System.IntPtr pArray, [System.Runtime.InteropServices.In()]
            System.UInt32 dwCount);
        }

        /// <summary>
        /// Coclass interface over the default interface IEonConverter, with its GUID; the class
        /// has no event source.
        /// </summary>
        [ComImport]
        [GuidAttribute("99E75B28-7E50-4A5B-90F8-FFB505F0B300")]
        [CoClass(typeof(EonConverter4Class))]
        public interface EonConverter4 : IEonConverter
        {
        }

        /// <summary>
        /// Sequential with Pack=4: a 4-byte fContext followed by the 4-byte union at offset 4, for
        /// 8 bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=4)]
        public struct _RemotableHandle
        {
            /// <summary>
            /// Both fields are Int32, so the struct has the same size on 32-bit and 64-bit
            /// processes.
            /// </summary>
            public System.Int32 fContext;

            public __MIDL_IWinTypes_0009 u;
        }

        /// <summary>
        /// Explicit layout with both fields at offset 0, so they share storage and writing one
        /// overwrites the other.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack=4)]
        public struct __MIDL_IWinTypes_0009
        {
            [FieldOffset(0)]
            public System.Int32 hInproc;

            [FieldOffset(0)]
            public System.Int32 hRemote;
        }
}
