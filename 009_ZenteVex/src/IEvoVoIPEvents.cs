/*
 * Declares the managed COM interop surface for a VoIP engine: a dispatch-only source interface of
 * 33 callbacks that the engine fires by DISPID, one delegate per callback, an event interface that
 * exposes those callbacks as .NET events, and the structs and enums passed across the boundary.
 * Data flows one way here. The engine invokes IEvoVoIPEvents methods, and a subscriber to
 * IEvoVoIPEvents_Event receives the same arguments through the delegate of the same name. The
 * DispId on each member and the layout attributes on the structs tie this code to the unmanaged
 * side, so they must stay in step with it.
 */
namespace ZenteVex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// InterfaceType 2 makes this a pure dispinterface, so the engine reaches each method through
    /// IDispatch::Invoke by DispId rather than by vtable slot, and method order does not matter.
    /// TypeLibType 4096 is the dispatchable flag. The GUID is the interface ID that a sink must
    /// answer to when it is advised on the engine's connection point.
    /// </summary>
    [ComImport, TypeLibType(((short) 4096)), InterfaceType((short) 2), Guid("7C7D1D80-E51F-4CFC-AE12-92910B503B73")]
    public interface IEvoVoIPEvents
    {
        /// <summary>
        /// DispIds run from 1 to 0x21 (33) with no gaps or repeats, written in a mix of decimal and
        /// hex. Calls are routed by number, so changing one DispId sends that event to a different
        /// method while every name stays the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OnConnectSuccess();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void OnConnectFailed();
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void OnConnectionLost();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void OnAccepted([In] int nUserID);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void OnKicked();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void OnAddUser([In] int nUserID, [In] int nChannelID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void OnUpdateUser([In] int nUserID, [In] int nChannelID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void OnRemoveUser([In] int nUserID, [In] int nChannelID);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void OnAddChannel([In] int nChannelID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void OnUpdateChannel([In] int nChannelID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void OnRemoveChannel([In] int nChannelID);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        void OnCommandError([In] int nError);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void OnJoinedChannel([In] int nChannelID);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void OnChannelMessage([In] int nChannelID, [In] int nFromUserID, [In, MarshalAs(UnmanagedType.BStr)] string szMessage);
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        void OnUserMessage([In] int nUserID, [In, MarshalAs(UnmanagedType.BStr)] string szMessage);
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        void OnUserTalking([In] int nUserID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        void OnUserStoppedTalking([In] int nUserID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        void OnHotKeyToggle([In] int nHotKeyID, [In] bool bActive);
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall)]
        void OnServerUpdate();
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
        void OnTestKeyToggle([In] int nKeyCode, [In] bool bActive);
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall)]
        void OnBroadcastMessage([In] int nUserID, [In, MarshalAs(UnmanagedType.BStr)] string szMessage);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)]
        void OnLoggedOut();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)]
        void OnLeftChannel([In] int nChannelID);
        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)]
        void OnFileTransferBegin([In] int nTransferID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)]
        void OnFileTransferCompleted([In] int nTransferID);
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)]
        void OnFileTransferFailed([In] int nTransferID, [In] int nErrorNum);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        void OnListCommandCompleted();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        void OnAddFile([In] int nChannelID, [In] int nFileID);
        [DispId(0x1d), MethodImpl(MethodImplOptions.InternalCall)]
        void OnRemoveFile([In] int nChannelID, [In] int nFileID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
        void OnUserAudioData([In] int nUserID, [In] int nSampleRate, [In] ref Array pRawAudio, [In] int nSamples);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
        void OnUserLoggedIn([In] int nUserID);
        [DispId(0x20), MethodImpl(MethodImplOptions.InternalCall)]
        void OnUserLoggedOut([In] int nUserID);
        [DispId(0x21), MethodImpl(MethodImplOptions.InternalCall)]
        void OnSoundDeviceError([In] int nDeviceID);
    }
    /// <summary>
    /// Each delegate repeats the parameter list and marshaling attributes of the interface method
    /// with the same name. ComVisible(false) keeps the delegates out of any type library exported
    /// from this assembly.
    /// </summary>
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnAcceptedEventHandler([In] int nUserID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnAddChannelEventHandler([In] int nChannelID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnAddFileEventHandler([In] int nChannelID, [In] int nFileID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnAddUserEventHandler([In] int nUserID, [In] int nChannelID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnBroadcastMessageEventHandler([In] int nUserID, [In, MarshalAs(UnmanagedType.BStr)] string szMessage);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnChannelMessageEventHandler([In] int nChannelID, [In] int nFromUserID, [In, MarshalAs(UnmanagedType.BStr)] string szMessage);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnCommandErrorEventHandler([In] int nError);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnConnectFailedEventHandler();
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnConnectSuccessEventHandler();
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnConnectionLostEventHandler();
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnFileTransferBeginEventHandler([In] int nTransferID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnFileTransferCompletedEventHandler([In] int nTransferID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnFileTransferFailedEventHandler([In] int nTransferID, [In] int nErrorNum);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnHotKeyToggleEventHandler([In] int nHotKeyID, [In] bool bActive);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnJoinedChannelEventHandler([In] int nChannelID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnKickedEventHandler();
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnLeftChannelEventHandler([In] int nChannelID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnListCommandCompletedEventHandler();
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnLoggedOutEventHandler();
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnRemoveChannelEventHandler([In] int nChannelID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnRemoveFileEventHandler([In] int nChannelID, [In] int nFileID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnRemoveUserEventHandler([In] int nUserID, [In] int nChannelID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnServerUpdateEventHandler();
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnSoundDeviceErrorEventHandler([In] int nDeviceID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnTestKeyToggleEventHandler([In] int nKeyCode, [In] bool bActive);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnUpdateChannelEventHandler([In] int nChannelID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnUpdateUserEventHandler([In] int nUserID, [In] int nChannelID);
    /// <summary>
    /// The by-reference Array is kept in the delegate too, so a subscriber sees the same ref
    /// parameter that the interface method receives.
    /// </summary>
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnUserAudioDataEventHandler([In] int nUserID, [In] int nSampleRate, [In] ref Array pRawAudio, [In] int nSamples);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnUserLoggedInEventHandler([In] int nUserID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnUserLoggedOutEventHandler([In] int nUserID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnUserMessageEventHandler([In] int nUserID, [In, MarshalAs(UnmanagedType.BStr)] string szMessage);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnUserStoppedTalkingEventHandler([In] int nUserID);
    [ComVisible(false)]
    public delegate void IEvoVoIPEvents_OnUserTalkingEventHandler([In] int nUserID);
    /// <summary>
    /// Managed event view of IEvoVoIPEvents, one event per delegate above. The event provider
    /// named here turns each subscription into an Advise on the engine's connection point.
    /// </summary>
    [ComEventInterface(typeof(IEvoVoIPEvents), typeof(IEvoVoIPEvents_EventProvider)), ComVisible(false), TypeLibType(((short) 16))]
    public interface IEvoVoIPEvents_Event
    {
        /// <summary>
        /// The 33 events match the 33 interface methods one to one, by name and by delegate
        /// signature.
        /// </summary>
        event IEvoVoIPEvents_OnConnectSuccessEventHandler OnConnectSuccess;
        event IEvoVoIPEvents_OnConnectFailedEventHandler OnConnectFailed;
        event IEvoVoIPEvents_OnConnectionLostEventHandler OnConnectionLost;
        event IEvoVoIPEvents_OnAcceptedEventHandler OnAccepted;
        event IEvoVoIPEvents_OnKickedEventHandler OnKicked;
        event IEvoVoIPEvents_OnAddUserEventHandler OnAddUser;
        event IEvoVoIPEvents_OnUpdateUserEventHandler OnUpdateUser;
        event IEvoVoIPEvents_OnRemoveUserEventHandler OnRemoveUser;
        event IEvoVoIPEvents_OnAddChannelEventHandler OnAddChannel;
        event IEvoVoIPEvents_OnUpdateChannelEventHandler OnUpdateChannel;
        event IEvoVoIPEvents_OnRemoveChannelEventHandler OnRemoveChannel;
        event IEvoVoIPEvents_OnCommandErrorEventHandler OnCommandError;
        event IEvoVoIPEvents_OnJoinedChannelEventHandler OnJoinedChannel;
        event IEvoVoIPEvents_OnChannelMessageEventHandler OnChannelMessage;
        event IEvoVoIPEvents_OnUserMessageEventHandler OnUserMessage;
        event IEvoVoIPEvents_OnUserTalkingEventHandler OnUserTalking;
        event IEvoVoIPEvents_OnUserStoppedTalkingEventHandler OnUserStoppedTalking;
        event IEvoVoIPEvents_OnHotKeyToggleEventHandler OnHotKeyToggle;
        event IEvoVoIPEvents_OnServerUpdateEventHandler OnServerUpdate;
        event IEvoVoIPEvents_OnTestKeyToggleEventHandler OnTestKeyToggle;
        event IEvoVoIPEvents_OnBroadcastMessageEventHandler OnBroadcastMessage;
        event IEvoVoIPEvents_OnLoggedOutEventHandler OnLoggedOut;
        event IEvoVoIPEvents_OnLeftChannelEventHandler OnLeftChannel;
        event IEvoVoIPEvents_OnFileTransferBeginEventHandler OnFileTransferBegin;
        event IEvoVoIPEvents_OnFileTransferCompletedEventHandler OnFileTransferCompleted;
        event IEvoVoIPEvents_OnFileTransferFailedEventHandler OnFileTransferFailed;
        event IEvoVoIPEvents_OnListCommandCompletedEventHandler OnListCommandCompleted;
        event IEvoVoIPEvents_OnAddFileEventHandler OnAddFile;
        event IEvoVoIPEvents_OnRemoveFileEventHandler OnRemoveFile;
        event IEvoVoIPEvents_OnUserAudioDataEventHandler OnUserAudioData;
        event IEvoVoIPEvents_OnUserLoggedInEventHandler OnUserLoggedIn;
        event IEvoVoIPEvents_OnUserLoggedOutEventHandler OnUserLoggedOut;
        event IEvoVoIPEvents_OnSoundDeviceErrorEventHandler OnSoundDeviceError;
    }
    /// <summary>
    /// Pack = 4 caps field alignment at 4 bytes. In a 32-bit process, where each BStr is a 4-byte
    /// pointer, the layout runs as follows: the names sit at offsets 0 and 4, the two shorts at 8
    /// and 10, and nMaxUsers at 12. bShowAllUsers sits at 16, followed by two padding bytes, then
    /// the three ints at 20, 24 and 28 and szServerProtocol at 32, for 36 bytes in total.
    /// Reordering fields or widening a short to int moves every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ServerProperties
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string szServerName;
        [MarshalAs(UnmanagedType.BStr)]
        public string szMOTD;
        /// <summary>
        /// The b-prefixed fields are 16-bit shorts, not bool, so callers test them against zero
        /// themselves. They must stay short to keep the offsets above.
        /// </summary>
        public short bAllowChannels;
        public short bAllowOperators;
        public int nMaxUsers;
        public short bShowAllUsers;
        public int nTcpPort;
        public int nUdpPort;
        public int nUserTimeout;
        [MarshalAs(UnmanagedType.BStr)]
        public string szServerProtocol;
    }
    /// <summary>
    /// The same packing applies here. On 32-bit, ints and BStr pointers alternate in 4-byte slots
    /// from 0 to 44, then bForwarding, bTalking and bAdmin sit at 48, 50 and 52. Two padding bytes
    /// round the size up to 56.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct User
    {
        public int nUserID;
        [MarshalAs(UnmanagedType.BStr)]
        public string szNickName;
        public int nStatusMode;
        [MarshalAs(UnmanagedType.BStr)]
        public string szStatusMsg;
        public int nChannelID;
        [MarshalAs(UnmanagedType.BStr)]
        public string szIPAddress;
        public int nUdpPort;
        [MarshalAs(UnmanagedType.BStr)]
        public string szVersion;
        public int nFrequency;
        public int nPacketsLost;
        public int nPacketsCount;
        public int nPlayingPacket;
        /// <summary>
        /// These three flags are packed back to back as shorts, so inserting an int between them
        /// adds padding and shifts them.
        /// </summary>
        public short bForwarding;
        public short bTalking;
        public short bAdmin;
    }
    /// <summary>
    /// The values are consecutive from 0 to 3 and are not bit flags, so a mode is always exactly
    /// one of the four values.
    /// </summary>
    public enum _PlaybackMode
    {
        PLAYBACKMODE_STABLE = 0,
        PLAYBACKMODE_LOWLATENCY = 1,
        PLAYBACKMODE_VARIABLE = 2,
        PLAYBACKMODE_JITTER = 3
    }

    /// <summary>
    /// AUDIO, USER_MSG, CHANNEL_MSG and BROADCAST_MSG each take one bit (1, 2, 4 and 8) and combine
    /// with |. For example, AUDIO | CHANNEL_MSG gives 5. SUBSCRIBE_ALL sets all eight low bits. The
    /// enum has no [Flags] attribute, so ToString on a combined value such as 5 returns "5" rather
    /// than the member names.
    /// </summary>
    public enum _Subscriptions
    {
        SUBSCRIBE_AUDIO = 1,
        SUBSCRIBE_ALL = 0xff,
        SUBSCRIBE_BROADCAST_MSG = 8,
        SUBSCRIBE_CHANNEL_MSG = 4,
        /// <summary>
        /// SUBSCRIBE_NONE is zero, so (value &amp; SUBSCRIBE_NONE) is zero for every value. Check
        /// for no subscriptions with an equality test instead.
        /// </summary>
        SUBSCRIBE_NONE = 0,
        SUBSCRIBE_USER_MSG = 2
    }
}
