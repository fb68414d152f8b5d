/*
 * Binds managed code to a COM coclass: constructing EvoVoIPClass with new makes the runtime create
 * the COM object registered under the class GUID, and every method and event here is an extern
 * stub that the runtime forwards to that object. The class declares no fields, so all state lives
 * in the COM object, and the managed side only marshals arguments and results, turning strings
 * into BSTRs and bools into the COM interop default form. Code reaches the object through the
 * interfaces the class implements, and late-bound callers can reach the same members by their
 * DispId numbers. Events travel the other way, from the object's connection point to the
 * subscribed delegates.
 */
namespace ZenteVex
{
    /// <summary>
    /// ComImport tells the runtime that this type is declared elsewhere in COM and that the runtime
    /// supplies its members. For that reason every member must stay extern with no body, and a
    /// field or a method body added here would not compile.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("C5965029-FF48-4E31-A7ED-727EFC34DEF1")]
    [System.Runtime.InteropServices.ComSourceInterfaces("ZenteVex.IEvoVoIPEvents\0\0")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class EvoVoIPClass : IEvoVoIP, EvoVoIP, IEvoVoIPEvents_Event
    {
        /// <summary>
        /// The IEvoVoIPEvents events. The runtime hands each add and remove to the event provider
        /// named on IEvoVoIPEvents_Event, which advises the engine's connection point.
        /// </summary>
        public virtual extern event IEvoVoIPEvents_OnConnectSuccessEventHandler OnConnectSuccess;

        /// <summary>
        /// Each event has its own delegate type, so a handler must match that type's parameter list
        /// exactly. A handler with a mismatched signature fails at compile time when it is added,
        /// not later at the COM boundary.
        /// </summary>
        public virtual extern event IEvoVoIPEvents_OnConnectFailedEventHandler OnConnectFailed;

        public virtual extern event IEvoVoIPEvents_OnConnectionLostEventHandler OnConnectionLost;

        public virtual extern event IEvoVoIPEvents_OnAcceptedEventHandler OnAccepted;

        public virtual extern event IEvoVoIPEvents_OnKickedEventHandler OnKicked;

        public virtual extern event IEvoVoIPEvents_OnAddUserEventHandler OnAddUser;

        public virtual extern event IEvoVoIPEvents_OnUpdateUserEventHandler OnUpdateUser;

        public virtual extern event IEvoVoIPEvents_OnRemoveUserEventHandler OnRemoveUser;

        public virtual extern event IEvoVoIPEvents_OnAddChannelEventHandler OnAddChannel;

        public virtual extern event IEvoVoIPEvents_OnUpdateChannelEventHandler OnUpdateChannel;

        public virtual extern event IEvoVoIPEvents_OnRemoveChannelEventHandler OnRemoveChannel;

        public virtual extern event IEvoVoIPEvents_OnCommandErrorEventHandler OnCommandError;

        public virtual extern event IEvoVoIPEvents_OnJoinedChannelEventHandler OnJoinedChannel;

        public virtual extern event IEvoVoIPEvents_OnChannelMessageEventHandler OnChannelMessage;

        public virtual extern event IEvoVoIPEvents_OnUserMessageEventHandler OnUserMessage;

        public virtual extern event IEvoVoIPEvents_OnUserTalkingEventHandler OnUserTalking;

        public virtual extern event IEvoVoIPEvents_OnUserStoppedTalkingEventHandler OnUserStoppedTalking;

        public virtual extern event IEvoVoIPEvents_OnHotKeyToggleEventHandler OnHotKeyToggle;

        public virtual extern event IEvoVoIPEvents_OnServerUpdateEventHandler OnServerUpdate;

        public virtual extern event IEvoVoIPEvents_OnTestKeyToggleEventHandler OnTestKeyToggle;

        public virtual extern event IEvoVoIPEvents_OnBroadcastMessageEventHandler OnBroadcastMessage;

        public virtual extern event IEvoVoIPEvents_OnLoggedOutEventHandler OnLoggedOut;

        public virtual extern event IEvoVoIPEvents_OnLeftChannelEventHandler OnLeftChannel;

        public virtual extern event IEvoVoIPEvents_OnFileTransferBeginEventHandler OnFileTransferBegin;

        public virtual extern event IEvoVoIPEvents_OnFileTransferCompletedEventHandler OnFileTransferCompleted;

        public virtual extern event IEvoVoIPEvents_OnFileTransferFailedEventHandler OnFileTransferFailed;

        public virtual extern event IEvoVoIPEvents_OnListCommandCompletedEventHandler OnListCommandCompleted;

        public virtual extern event IEvoVoIPEvents_OnAddFileEventHandler OnAddFile;

        public virtual extern event IEvoVoIPEvents_OnRemoveFileEventHandler OnRemoveFile;

        public virtual extern event IEvoVoIPEvents_OnUserAudioDataEventHandler OnUserAudioData;

        public virtual extern event IEvoVoIPEvents_OnUserLoggedInEventHandler OnUserLoggedIn;

        public virtual extern event IEvoVoIPEvents_OnUserLoggedOutEventHandler OnUserLoggedOut;

        public virtual extern event IEvoVoIPEvents_OnSoundDeviceErrorEventHandler OnSoundDeviceError;

        /// <summary>
        /// DispId 1 is the member id that a late-bound IDispatch caller would use for this method.
        /// InternalCall marks the runtime as the source of the body, which for this class means a
        /// call into the COM object. PreserveSig is absent, so the bool is the method's retval, and
        /// a failing HRESULT is thrown as an exception rather than returned as false. The same
        /// holds for every method below.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool InitVoIP(
            [System.Runtime.InteropServices.In] bool bLowLevelMouseHook);

        /// <summary>
        /// Takes no arguments. Because the wrapper keeps no state, this call does not release the
        /// COM object itself. That object stays alive until its runtime callable wrapper is
        /// released, either by Marshal.ReleaseComObject or by garbage collection.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool CloseVoIP();

        /// <summary>
        /// All six arguments go in by value, and only the bool comes back. The two device ID
        /// parameters have the same int type that GetInputDeviceID and GetOutputDeviceID return,
        /// and nSoundSystem is the argument those methods take, so values read there can be passed
        /// straight in.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool LaunchSoundSystem(
            [System.Runtime.InteropServices.In] int nSoundSystem,
            [System.Runtime.InteropServices.In] int nInputDeviceID,
            [System.Runtime.InteropServices.In] int nOutputDeviceID,
            [System.Runtime.InteropServices.In] int nRecorderFreq,
            [System.Runtime.InteropServices.In] int nQuality,
            [System.Runtime.InteropServices.In] bool bStereoPlayback);

        /// <summary>
        /// Takes no arguments and returns only the bool retval. IsSoundSystemInitialized is the
        /// separate call that reads the related flag back.
        /// </summary>
        [System.Runtime.InteropServices.DispId(4), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool ShutdownSoundSystem();

        /// <summary>
        /// szAddress is marshaled as a BSTR: the marshaler builds a BSTR copy of the managed string
        /// for the call and frees it afterwards, so under COM [in] rules the object must not keep
        /// that pointer. The four ports are plain 32-bit ints that the wrapper does not check, so a
        /// value outside 0 to 65535 reaches the object unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool Connect(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szAddress,
            [System.Runtime.InteropServices.In] int nTcpPort,
            [System.Runtime.InteropServices.In] int nUdpPort,
            [System.Runtime.InteropServices.In] int nLocalTcpPort,
            [System.Runtime.InteropServices.In] int nLocalUdpPort);

        [System.Runtime.InteropServices.DispId(6), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool Disconnect();

        /// <summary>
        /// Returns a plain int for the given nSoundSystem. GetInputDeviceID and GetInputDeviceName
        /// take that same nSoundSystem plus an nIndex. The wrapper passes nIndex through unchecked,
        /// so any bound on it is enforced only by the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetInputDeviceCount(
            [System.Runtime.InteropServices.In] int nSoundSystem);

        [System.Runtime.InteropServices.DispId(8), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetOutputDeviceCount(
            [System.Runtime.InteropServices.In] int nSoundSystem);

        /// <summary>
        /// Returns the device identifier as an int that can be handed to LaunchSoundSystem,
        /// StartSoundLoopbackTest or RestartSoundSystem as nInputDeviceID.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetInputDeviceID(
            [System.Runtime.InteropServices.In] int nSoundSystem,
            [System.Runtime.InteropServices.In] int nIndex);

        [System.Runtime.InteropServices.DispId(10), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetOutputDeviceID(
            [System.Runtime.InteropServices.In] int nSoundSystem,
            [System.Runtime.InteropServices.In] int nIndex);

        /// <summary>
        /// The return attribute marks the result as a BSTR. The marshaler builds a managed string
        /// from it and frees the BSTR, so the caller has nothing to release. A null BSTR comes back
        /// as a null string rather than an empty one, so check for null before using the result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(11), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetInputDeviceName(
            [System.Runtime.InteropServices.In] int nSoundSystem,
            [System.Runtime.InteropServices.In] int nIndex);

        /// <summary>
        /// Same marshaling as GetInputDeviceName, keyed by nSoundSystem and nIndex; the output-side
        /// ID from GetOutputDeviceID is the matching value for the nOutputDeviceID parameters.
        /// </summary>
        [System.Runtime.InteropServices.DispId(12), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetOutputDeviceName(
            [System.Runtime.InteropServices.In] int nSoundSystem,
            [System.Runtime.InteropServices.In] int nIndex);

        /// <summary>
        /// Volume comes back as a plain int. SetMasterVolume takes the same type, and the wrapper
        /// never clamps it, so the accepted range is decided entirely on the COM side.
        /// </summary>
        [System.Runtime.InteropServices.DispId(13), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetMasterVolume();

        [System.Runtime.InteropServices.DispId(14), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetMasterVolume(
            [System.Runtime.InteropServices.In] int nVolume);

        /// <summary>
        /// In COM interop a bool parameter marshals by default as VARIANT_BOOL, with true as -1 and
        /// false as 0. The object therefore sees those values, not 1 and 0, and the bool retvals
        /// come back through the same conversion.
        /// </summary>
        [System.Runtime.InteropServices.DispId(15), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetMuteAll(
            [System.Runtime.InteropServices.In] bool bEnable);

        [System.Runtime.InteropServices.DispId(16), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetMuteAll();

        /// <summary>
        /// The setting methods from here through GetDenoising come in pairs. The Set method takes
        /// the value and returns a bool retval, and the Get method returns the current value.
        /// Neither touches managed state, so each read is a fresh cross-boundary call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(17), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetVoiceActivated(
            [System.Runtime.InteropServices.In] bool bEnable);

        [System.Runtime.InteropServices.DispId(18), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetVoiceActivated();

        [System.Runtime.InteropServices.DispId(19), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetVoiceActivationLevel(
            [System.Runtime.InteropServices.In] int nLevel);

        [System.Runtime.InteropServices.DispId(20), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetVoiceActivationLevel();

        [System.Runtime.InteropServices.DispId(21), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetVoiceGainLevel(
            [System.Runtime.InteropServices.In] int nLevel);

        [System.Runtime.InteropServices.DispId(22), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetVoiceGainLevel();

        [System.Runtime.InteropServices.DispId(23), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetDenoising(
            [System.Runtime.InteropServices.In] bool bEnable);

        [System.Runtime.InteropServices.DispId(24), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetDenoising();

        /// <summary>
        /// Returns an int read from the object at the moment of the call. Repeated reads are
        /// separate COM calls, so sampling it often costs one interop call per sample.
        /// </summary>
        [System.Runtime.InteropServices.DispId(25), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetCurrentInputLevel();

        /// <summary>
        /// IsConnecting and IsConnected are separate calls. A caller that reads one after the other
        /// can see the object change state between the two reads.
        /// </summary>
        [System.Runtime.InteropServices.DispId(26), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool IsConnecting();

        [System.Runtime.InteropServices.DispId(27), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool IsConnected();

        [System.Runtime.InteropServices.DispId(28), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool IsSoundSystemInitialized();

        /// <summary>
        /// The four modifier flags and the virtual key are sent as independent values, so any
        /// combination, such as Ctrl plus Shift with no Alt or Win, is expressed by the bools
        /// alone. nHotKeyID has the same name and type as the single argument UnregisterHotKey
        /// takes.
        /// </summary>
        [System.Runtime.InteropServices.DispId(29), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool RegisterHotKey(
            [System.Runtime.InteropServices.In] int nHotKeyID,
            [System.Runtime.InteropServices.In] bool bCtrl,
            [System.Runtime.InteropServices.In] bool bAlt,
            [System.Runtime.InteropServices.In] bool bShift,
            [System.Runtime.InteropServices.In] bool bWin,
            [System.Runtime.InteropServices.In] int nVirtualKey);

        [System.Runtime.InteropServices.DispId(30), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool UnregisterHotKey(
            [System.Runtime.InteropServices.In] int nHotKeyID);

        /// <summary>
        /// Takes the first four arguments of LaunchSoundSystem in the same order, without the
        /// nQuality and bStereoPlayback values. StopSoundLoopbackTest, its counterpart by name,
        /// takes no arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispId(31), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool StartSoundLoopbackTest(
            [System.Runtime.InteropServices.In] int nSoundSystem,
            [System.Runtime.InteropServices.In] int nInputDeviceID,
            [System.Runtime.InteropServices.In] int nOutputDeviceID,
            [System.Runtime.InteropServices.In] int nRecorderFreq);

        [System.Runtime.InteropServices.DispId(32), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool StopSoundLoopbackTest();

        /// <summary>
        /// GetSamplesPerPacket and GetPacketSize both take only nRecorderFreq and nQuality, the
        /// same pair LaunchSoundSystem takes. They can therefore be called with the values intended
        /// for it. Each result comes from the COM object, and the wrapper does no arithmetic of its
        /// own.
        /// </summary>
        [System.Runtime.InteropServices.DispId(33), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetSamplesPerPacket(
            [System.Runtime.InteropServices.In] int nRecorderFreq,
            [System.Runtime.InteropServices.In] int nQuality);

        [System.Runtime.InteropServices.DispId(34), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetPacketSize(
            [System.Runtime.InteropServices.In] int nRecorderFreq,
            [System.Runtime.InteropServices.In] int nQuality);

        /// <summary>
        /// Each string argument is marshaled into its own BSTR, which is freed once the call
        /// returns. The wrapper does no validation, so an empty or null string is passed on as it
        /// is.
        /// </summary>
        [System.Runtime.InteropServices.DispId(35), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoLogin(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szNickName,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szServerPassword);

        /// <summary>
        /// The four strings are matched by position only. Swapping szPassword and szOpPassword, for
        /// example, compiles without any warning, and only the COM object can notice the mistake.
        /// </summary>
        [System.Runtime.InteropServices.DispId(36), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoJoinChannel(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szChannelPath,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szPassword,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szTopic,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szOpPassword);

        /// <summary>
        /// One BSTR argument and a bool retval, marshaled like the other string parameters.
        /// </summary>
        [System.Runtime.InteropServices.DispId(37), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoChangeNick(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szNewNickName);

        /// <summary>
        /// Pairs an int mode with a BSTR message. The wrapper does not check the int against any
        /// set of values before sending it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(38), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoChangeStatus(
            [System.Runtime.InteropServices.In] int nStatusMode,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szStatusMsg);

        /// <summary>
        /// nToUserID has the same int type that GetMyUserID returns and that GetUser takes, so ids
        /// obtained from those calls fit here directly.
        /// </summary>
        [System.Runtime.InteropServices.DispId(39), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoUserMessage(
            [System.Runtime.InteropServices.In] int nToUserID,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szContent);

        [System.Runtime.InteropServices.DispId(40), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoChannelMessage(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szContent);

        /// <summary>
        /// DoChannelOp and DoKickUser each take only a user id. The channel is not an argument
        /// here, unlike IsChannelOperator, which takes both ids.
        /// </summary>
        [System.Runtime.InteropServices.DispId(41), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoChannelOp(
            [System.Runtime.InteropServices.In] int nUserID);

        [System.Runtime.InteropServices.DispId(42), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoKickUser(
            [System.Runtime.InteropServices.In] int nUserID);

        /// <summary>
        /// ServerProperties is returned directly as the retval. Its layout and marshaling come from
        /// that type's own declaration, not from any attribute here.
        /// </summary>
        [System.Runtime.InteropServices.DispId(43), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual ServerProperties GetServerProperties();

        /// <summary>
        /// GetRootChannelID and GetMyChannelID return ints of the same type that GetChannel,
        /// GetChannelPath and GetChannelFilesCount take, so their results can be passed to those
        /// calls without conversion.
        /// </summary>
        [System.Runtime.InteropServices.DispId(44), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetRootChannelID();

        [System.Runtime.InteropServices.DispId(45), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetMyChannelID();

        [System.Runtime.InteropServices.DispId(46), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual Channel GetChannel(
            [System.Runtime.InteropServices.In] int nChannelID);

        /// <summary>
        /// Takes the user id before the channel id. Both are ints, so arguments given in the wrong
        /// order still compile and are caught, if at all, only by the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(47), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool IsChannelOperator(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In] int nChannelID);

        [System.Runtime.InteropServices.DispId(48), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetMyUserID();

        [System.Runtime.InteropServices.DispId(49), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual User GetUser(
            [System.Runtime.InteropServices.In] int nUserID);

        /// <summary>
        /// Per-user volume and mute follow the Set/Get pairing. Each Set call takes the user id
        /// first and then the value, and each Get call takes the user id alone.
        /// </summary>
        [System.Runtime.InteropServices.DispId(50), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetUserVolume(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In] int nVolume);

        [System.Runtime.InteropServices.DispId(51), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetUserVolume(
            [System.Runtime.InteropServices.In] int nUserID);

        [System.Runtime.InteropServices.DispId(52), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetUserMute(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In] bool bMute);

        [System.Runtime.InteropServices.DispId(53), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetUserMute(
            [System.Runtime.InteropServices.In] int nUserID);

        /// <summary>
        /// The coordinates are 32-bit floats passed by value. GetUserPosition reads them back
        /// through ref parameters.
        /// </summary>
        [System.Runtime.InteropServices.DispId(54), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetUserPosition(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In] float x,
            [System.Runtime.InteropServices.In] float y,
            [System.Runtime.InteropServices.In] float z);

        /// <summary>
        /// x, y and z are [In, Out] ref floats, so C# requires each one to be assigned before the
        /// call. Their values go in, and whatever the object writes comes back into the caller's
        /// variables when the call returns. The bool retval is separate from these outputs.
        /// </summary>
        [System.Runtime.InteropServices.DispId(55), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetUserPosition(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref float x,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref float y,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref float z);

        [System.Runtime.InteropServices.DispId(56), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetForwardToAll(
            [System.Runtime.InteropServices.In] bool bEnable);

        [System.Runtime.InteropServices.DispId(57), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetForwardToAll();

        /// <summary>
        /// StartTransmitting and StopTransmitting take no arguments. IsTransmitting, further down,
        /// is the separate read of the related flag.
        /// </summary>
        [System.Runtime.InteropServices.DispId(58), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool StartTransmitting();

        [System.Runtime.InteropServices.DispId(59), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool StopTransmitting();

        /// <summary>
        /// GetBytesReceived and GetBytesSent return signed 32-bit ints, so the largest value either
        /// can return is 2,147,483,647.
        /// </summary>
        [System.Runtime.InteropServices.DispId(60), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetBytesReceived();

        [System.Runtime.InteropServices.DispId(61), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetBytesSent();

        /// <summary>
        /// Returns a BSTR converted to a managed string. DoJoinChannel takes a string named
        /// szChannelPath, so the result can be passed there directly.
        /// </summary>
        [System.Runtime.InteropServices.DispId(62), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetChannelPath(
            [System.Runtime.InteropServices.In] int nChannelID);

        [System.Runtime.InteropServices.DispId(63), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetMixerName(
            [System.Runtime.InteropServices.In] int nMixerID);

        [System.Runtime.InteropServices.DispId(64), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetMixerCount();

        /// <summary>
        /// Maps an int code to a BSTR message, converted and freed by the marshaler. The wrapper
        /// does not check the code against any list before sending it.
        /// </summary>
        [System.Runtime.InteropServices.DispId(65), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetErrorMessage(
            [System.Runtime.InteropServices.In] int nCmdError);

        [System.Runtime.InteropServices.DispId(66), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool ProcessMessageQueue(
            [System.Runtime.InteropServices.In] bool bAllMessages);

        [System.Runtime.InteropServices.DispId(67), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoLogout();

        [System.Runtime.InteropServices.DispId(68), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoLeaveChannel();

        /// <summary>
        /// Mixer setters take nMixerIndex first, then the device, then the value, and the matching
        /// getters leave off the last argument. For example, SetMixerWaveOutVolume(m, d, v) pairs
        /// with GetMixerWaveOutVolume(m, d), and SetMixerWaveOutMute(m, d, b) pairs with
        /// GetMixerWaveOutMute(m, d).
        /// </summary>
        [System.Runtime.InteropServices.DispId(69), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetMixerWaveOutMute(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDevice,
            [System.Runtime.InteropServices.In] bool bMute);

        [System.Runtime.InteropServices.DispId(70), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetMixerWaveOutMute(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDevice);

        [System.Runtime.InteropServices.DispId(71), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetMixerWaveOutVolume(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDevice,
            [System.Runtime.InteropServices.In] int nVolume);

        [System.Runtime.InteropServices.DispId(72), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetMixerWaveOutVolume(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDevice);

        /// <summary>
        /// Unlike the other mixer setters, this one takes no value argument, only the mixer index
        /// and the device. GetMixerWaveInSelected takes the same pair.
        /// </summary>
        [System.Runtime.InteropServices.DispId(73), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetMixerWaveInSelected(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDevice);

        [System.Runtime.InteropServices.DispId(74), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetMixerWaveInSelected(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDevice);

        [System.Runtime.InteropServices.DispId(75), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetMixerWaveInVolume(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDevice,
            [System.Runtime.InteropServices.In] int nVolume);

        [System.Runtime.InteropServices.DispId(76), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetMixerWaveInVolume(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDevice);

        /// <summary>
        /// SetMixerWaveInBoost is keyed by the mixer index alone, with no device argument, and
        /// GetMixerWaveInBoost reads it back with just that index.
        /// </summary>
        [System.Runtime.InteropServices.DispId(77), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetMixerWaveInBoost(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] bool bEnable);

        [System.Runtime.InteropServices.DispId(78), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetMixerWaveInBoost(
            [System.Runtime.InteropServices.In] int nMixerIndex);

        /// <summary>
        /// These wave-in device methods name their second argument nDeviceIndex, while the wave-out
        /// and wave-in volume methods above name it nDevice. Both are plain ints, so the compiler
        /// does not tell the two apart.
        /// </summary>
        [System.Runtime.InteropServices.DispId(79), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetMixerWaveInDeviceCount(
            [System.Runtime.InteropServices.In] int nMixerIndex);

        [System.Runtime.InteropServices.DispId(80), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetMixerWaveInDeviceName(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDeviceIndex);

        [System.Runtime.InteropServices.DispId(81), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetMixerWaveInDeviceSelected(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDeviceIndex);

        [System.Runtime.InteropServices.DispId(82), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetMixerWaveInDeviceSelected(
            [System.Runtime.InteropServices.In] int nMixerIndex,
            [System.Runtime.InteropServices.In] int nDeviceIndex);

        /// <summary>
        /// The local path is sent as a BSTR string. The wrapper neither checks that the file exists
        /// nor normalizes the path before the call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(83), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoSendFile(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szLocalFilePath);

        /// <summary>
        /// Takes the file id first and then the local path. The id has the same int type that
        /// DoDeleteFile and GetChannelFile take.
        /// </summary>
        [System.Runtime.InteropServices.DispId(84), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoRecvFile(
            [System.Runtime.InteropServices.In] int nFileID,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szLocalFilePath);

        [System.Runtime.InteropServices.DispId(85), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoDeleteFile(
            [System.Runtime.InteropServices.In] int nFileID);

        /// <summary>
        /// GetChannelFile looks a file up by nFileID and GetChannelFileFromIndex by nFileIndex.
        /// Both are ints, so passing one where the other belongs compiles. With no using directives
        /// in this file, FileInfo resolves within the ZenteVex scope and is not System.IO.FileInfo.
        /// </summary>
        [System.Runtime.InteropServices.DispId(86), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetChannelFilesCount(
            [System.Runtime.InteropServices.In] int nChannelID);

        [System.Runtime.InteropServices.DispId(87), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual FileInfo GetChannelFile(
            [System.Runtime.InteropServices.In] int nChannelID,
            [System.Runtime.InteropServices.In] int nFileID);

        [System.Runtime.InteropServices.DispId(88), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual FileInfo GetChannelFileFromIndex(
            [System.Runtime.InteropServices.In] int nChannelID,
            [System.Runtime.InteropServices.In] int nFileIndex);

        /// <summary>
        /// GetFileTransfer and CancelFileTransfer both take an nTransferID int. GetFileTransfer
        /// returns a FileTransfer value, whose marshaling is set by that type's own declaration.
        /// </summary>
        [System.Runtime.InteropServices.DispId(89), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual FileTransfer GetFileTransfer(
            [System.Runtime.InteropServices.In] int nTransferID);

        [System.Runtime.InteropServices.DispId(90), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool CancelFileTransfer(
            [System.Runtime.InteropServices.In] int nTransferID);

        /// <summary>
        /// InstallTestKeyHook and UninstallTestKeyHook take no arguments and return only the bool
        /// retval.
        /// </summary>
        [System.Runtime.InteropServices.DispId(91), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool InstallTestKeyHook();

        [System.Runtime.InteropServices.DispId(92), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool UninstallTestKeyHook();

        /// <summary>
        /// Takes the first three arguments of LaunchSoundSystem in the same order, without the
        /// recorder frequency, quality or stereo flag.
        /// </summary>
        [System.Runtime.InteropServices.DispId(93), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool RestartSoundSystem(
            [System.Runtime.InteropServices.In] int nSoundSystem,
            [System.Runtime.InteropServices.In] int nInputDeviceID,
            [System.Runtime.InteropServices.In] int nOutputDeviceID);

        [System.Runtime.InteropServices.DispId(94), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool IsAuthorized();

        /// <summary>
        /// Sends one BSTR string and returns the bool retval, with the same marshaling as the other
        /// string parameters.
        /// </summary>
        [System.Runtime.InteropServices.DispId(95), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoBroadcastMessage(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szMessage);

        /// <summary>
        /// The address is passed as a BSTR string. The wrapper does not parse or validate it, so
        /// the format it must have is decided only by the COM object.
        /// </summary>
        [System.Runtime.InteropServices.DispId(96), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetLocalBindIP(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szIPAddress);

        /// <summary>
        /// RegisterTalkingCallback and UnregisterTalkingCallback take no arguments, and the managed
        /// side holds no callback object of its own for them.
        /// </summary>
        [System.Runtime.InteropServices.DispId(97), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool RegisterTalkingCallback();

        [System.Runtime.InteropServices.DispId(98), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool UnregisterTalkingCallback();

        /// <summary>
        /// The per-user gain follows the same Set/Get pairing as the per-user volume: the user id
        /// comes first, and the getter takes the id alone.
        /// </summary>
        [System.Runtime.InteropServices.DispId(99), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetUserGainLevel(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In] int nGainLevel);

        [System.Runtime.InteropServices.DispId(100), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetUserGainLevel(
            [System.Runtime.InteropServices.In] int nUserID);

        /// <summary>
        /// The text comes back as a BSTR converted into a managed string, and the BSTR is freed by
        /// the marshaler.
        /// </summary>
        [System.Runtime.InteropServices.DispId(101), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public extern virtual string GetVersion();

        /// <summary>
        /// _PlaybackMode is marshaled as its underlying integer. The wrapper does not check that
        /// the value is a defined member, so a value cast from an int outside the enum still
        /// crosses the boundary.
        /// </summary>
        [System.Runtime.InteropServices.DispId(102), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetPlaybackMode(
            [System.Runtime.InteropServices.In] _PlaybackMode nPlaybackMode);

        [System.Runtime.InteropServices.DispId(103), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual _PlaybackMode GetPlaybackMode();

        /// <summary>
        /// uSubscriptions is unsigned, so a value such as 0x80000000 needs no cast, unlike the int
        /// parameters elsewhere. DoUserUnsubscribe takes the same pair of user id and unsigned
        /// value.
        /// </summary>
        [System.Runtime.InteropServices.DispId(104), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoUserSubscribe(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In] uint uSubscriptions);

        [System.Runtime.InteropServices.DispId(105), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool DoUserUnsubscribe(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In] uint uSubscriptions);

        [System.Runtime.InteropServices.DispId(106), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool EnableAGC(
            [System.Runtime.InteropServices.In] bool bEnable);

        /// <summary>
        /// pAGC is a ref parameter marked only [In], so C# requires an assigned AGC variable before
        /// the call. GetAGCSettings returns the settings as a separate value instead of through
        /// this parameter.
        /// </summary>
        [System.Runtime.InteropServices.DispId(107), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetAGCSettings(
            [System.Runtime.InteropServices.In] ref AGC pAGC);

        [System.Runtime.InteropServices.DispId(108), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual AGC GetAGCSettings();

        /// <summary>
        /// The interval is a plain int, and GetTcpKeepAliveInterval returns the same type.
        /// SetServerTimeout and GetServerTimeout, just below, follow the same int Set/Get pattern.
        /// </summary>
        [System.Runtime.InteropServices.DispId(109), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetTcpKeepAliveInterval(
            [System.Runtime.InteropServices.In] int nPingIntervalSec);

        [System.Runtime.InteropServices.DispId(110), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetTcpKeepAliveInterval();

        [System.Runtime.InteropServices.DispId(111), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetServerTimeout(
            [System.Runtime.InteropServices.In] int nTimeoutSec);

        [System.Runtime.InteropServices.DispId(112), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual int GetServerTimeout();

        /// <summary>
        /// Takes the wave file path as a BSTR plus a bool flag. StopTransmittingWaveFile takes no
        /// arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispId(113), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool StartTransmittingWaveFile(
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string szWaveFilePath,
            [System.Runtime.InteropServices.In] bool bEchoWaveFile);

        [System.Runtime.InteropServices.DispId(114), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool StopTransmittingWaveFile();

        [System.Runtime.InteropServices.DispId(115), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool IsTransmitting();

        /// <summary>
        /// The left and right flags are independent bools, so all four combinations can be sent,
        /// and each one crosses the boundary as a VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispId(116), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool SetUserStereo(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In] bool bLeftSpeaker,
            [System.Runtime.InteropServices.In] bool bRightSpeaker);

        /// <summary>
        /// The two bools are [In, Out] ref parameters, marshaled as pointers to VARIANT_BOOL. The
        /// caller must assign both before the call, and the object's values are written back when
        /// it returns.
        /// </summary>
        [System.Runtime.InteropServices.DispId(117), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern virtual bool GetUserStereo(
            [System.Runtime.InteropServices.In] int nUserID,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool lpbLeftSpeaker,
            [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] ref bool lpbRightSpeaker);
    }
}
