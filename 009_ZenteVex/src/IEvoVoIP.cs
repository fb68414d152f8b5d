/*
 * Declares, for COM interop, the managed view of an unmanaged object whose methods set up sound
 * devices, connect to TCP and UDP ports, and handle logins, channels, users, messages, mixer lines
 * and file transfers. The interface has no InterfaceType attribute, so the runtime treats it as
 * dual. Early-bound calls therefore go through vtable slots taken in declaration order, and
 * late-bound callers use the DispId numbers. Any state lives in the unmanaged object behind the
 * runtime callable wrapper. Most methods report success as bool or return an int or string, and
 * several come as Set/Get or Start/Stop pairs.
 */
namespace ZenteVex
{
    using System;
    using System.Runtime.InteropServices;


    /// <summary>
    /// ComImport with this Guid ties the interface to the object's existing COM definition. The
    /// vtable layout depends on member order, so reordering, inserting or deleting members would
    /// make calls land on the wrong native method; new members belong only at the end, with the
    /// next DispId.
    /// </summary>
    [ComImport, Guid("C465C687-0ED3-4B1C-94C6-3F2CDD62D537"), TypeLibType(4288)]
    public interface IEvoVoIP
    {
        /// <summary>
        /// Like every bool in this interface, this value is marshaled with the COM interop default,
        /// VARIANT_BOOL, and not as a 4-byte Win32 BOOL.
        /// </summary>
        [DispId(1)]
        bool InitVoIP([In] bool bLowLevelMouseHook);
        [DispId(2)]
        bool CloseVoIP();
        /// <summary>
        /// Six int and bool arguments are passed by value. Device IDs come from GetInputDeviceID
        /// and GetOutputDeviceID, whose first argument is the same nSoundSystem value as here.
        /// </summary>
        [DispId(3)]
        bool LaunchSoundSystem([In] int nSoundSystem, [In] int nInputDeviceID, [In] int nOutputDeviceID, [In] int nRecorderFreq, [In] int nQuality, [In] bool bStereoPlayback);
        [DispId(4)]
        bool ShutdownSoundSystem();
        /// <summary>
        /// The address crosses as a BSTR that the marshaler allocates and frees around the call, so
        /// the caller keeps ownership of the managed string.
        /// </summary>
        [DispId(5)]
        bool Connect([In, MarshalAs(UnmanagedType.BStr)] string szAddress, [In] int nTcpPort, [In] int nUdpPort, [In] int nLocalTcpPort, [In] int nLocalUdpPort);
        [DispId(6)]
        bool Disconnect();
        /// <summary>
        /// Count and ID lookups take nSoundSystem plus an index. A caller can walk indexes from 0
        /// to count minus 1 and map each to an ID for LaunchSoundSystem.
        /// </summary>
        [DispId(7)]
        int GetInputDeviceCount([In] int nSoundSystem);
        [DispId(8)]
        int GetOutputDeviceCount([In] int nSoundSystem);
        [DispId(9)]
        int GetInputDeviceID([In] int nSoundSystem, [In] int nIndex);
        [DispId(10)]
        int GetOutputDeviceID([In] int nSoundSystem, [In] int nIndex);
        /// <summary>
        /// The returned BSTR is copied into a managed string and then freed by the marshaler, so
        /// the caller receives an ordinary string with no native memory to release.
        /// </summary>
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetInputDeviceName([In] int nSoundSystem, [In] int nIndex);
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetOutputDeviceName([In] int nSoundSystem, [In] int nIndex);
        [DispId(13)]
        int GetMasterVolume();
        [DispId(14)]
        bool SetMasterVolume([In] int nVolume);
        [DispId(15)]
        bool SetMuteAll([In] bool bEnable);
        /// <summary>
        /// DispIds are written partly in hex and partly in decimal: 0x10 is 16, following 15, and
        /// 20 follows 0x13 (19). The numbers rise by one per member, so a new member would take
        /// 0x76.
        /// </summary>
        [DispId(0x10)]
        bool GetMuteAll();
        [DispId(0x11)]
        bool SetVoiceActivated([In] bool bEnable);
        [DispId(0x12)]
        bool GetVoiceActivated();
        [DispId(0x13)]
        bool SetVoiceActivationLevel([In] int nLevel);
        [DispId(20)]
        int GetVoiceActivationLevel();
        [DispId(0x15)]
        bool SetVoiceGainLevel([In] int nLevel);
        [DispId(0x16)]
        int GetVoiceGainLevel();
        [DispId(0x17)]
        bool SetDenoising([In] bool bEnable);
        [DispId(0x18)]
        bool GetDenoising();
        [DispId(0x19)]
        int GetCurrentInputLevel();
        [DispId(0x1a)]
        bool IsConnecting();
        [DispId(0x1b)]
        bool IsConnected();
        [DispId(0x1c)]
        bool IsSoundSystemInitialized();
        [DispId(0x1d)]
        bool RegisterHotKey([In] int nHotKeyID, [In] bool bCtrl, [In] bool bAlt, [In] bool bShift, [In] bool bWin, [In] int nVirtualKey);
        [DispId(30)]
        bool UnregisterHotKey([In] int nHotKeyID);
        /// <summary>
        /// Takes the same device and frequency arguments as LaunchSoundSystem, but without quality
        /// or stereo. It is paired with StopSoundLoopbackTest.
        /// </summary>
        [DispId(0x1f)]
        bool StartSoundLoopbackTest([In] int nSoundSystem, [In] int nInputDeviceID, [In] int nOutputDeviceID, [In] int nRecorderFreq);
        [DispId(0x20)]
        bool StopSoundLoopbackTest();
        [DispId(0x21)]
        int GetSamplesPerPacket([In] int nRecorderFreq, [In] int nQuality);
        [DispId(0x22)]
        int GetPacketSize([In] int nRecorderFreq, [In] int nQuality);
        [DispId(0x23)]
        bool DoLogin([In, MarshalAs(UnmanagedType.BStr)] string szNickName, [In, MarshalAs(UnmanagedType.BStr)] string szServerPassword);
        [DispId(0x24)]
        bool DoJoinChannel([In, MarshalAs(UnmanagedType.BStr)] string szChannelPath, [In, MarshalAs(UnmanagedType.BStr)] string szPassword, [In, MarshalAs(UnmanagedType.BStr)] string szTopic, [In, MarshalAs(UnmanagedType.BStr)] string szOpPassword);
        [DispId(0x25)]
        bool DoChangeNick([In, MarshalAs(UnmanagedType.BStr)] string szNewNickName);
        [DispId(0x26)]
        bool DoChangeStatus([In] int nStatusMode, [In, MarshalAs(UnmanagedType.BStr)] string szStatusMsg);
        [DispId(0x27)]
        bool DoUserMessage([In] int nToUserID, [In, MarshalAs(UnmanagedType.BStr)] string szContent);
        [DispId(40)]
        bool DoChannelMessage([In, MarshalAs(UnmanagedType.BStr)] string szContent);
        [DispId(0x29)]
        bool DoChannelOp([In] int nUserID);
        [DispId(0x2a)]
        bool DoKickUser([In] int nUserID);
        /// <summary>
        /// Return types such as ServerProperties, Channel and User come back from the native call
        /// as values the wrapper converts into those managed types.
        /// </summary>
        [DispId(0x2b)]
        ServerProperties GetServerProperties();
        [DispId(0x2c)]
        int GetRootChannelID();
        [DispId(0x2d)]
        int GetMyChannelID();
        [DispId(0x2e)]
        Channel GetChannel([In] int nChannelID);
        [DispId(0x2f)]
        bool IsChannelOperator([In] int nUserID, [In] int nChannelID);
        [DispId(0x30)]
        int GetMyUserID();
        [DispId(0x31)]
        User GetUser([In] int nUserID);
        [DispId(50)]
        bool SetUserVolume([In] int nUserID, [In] int nVolume);
        [DispId(0x33)]
        int GetUserVolume([In] int nUserID);
        [DispId(0x34)]
        bool SetUserMute([In] int nUserID, [In] bool bMute);
        [DispId(0x35)]
        bool GetUserMute([In] int nUserID);
        [DispId(0x36)]
        bool SetUserPosition([In] int nUserID, [In] float x, [In] float y, [In] float z);
        /// <summary>
        /// The three ref floats must be assigned before the call, as C# requires for ref. [In, Out]
        /// copies them into the call and copies the results back, while the bool return reports
        /// success separately.
        /// </summary>
        [DispId(0x37)]
        bool GetUserPosition([In] int nUserID, [In, Out] ref float x, [In, Out] ref float y, [In, Out] ref float z);
        [DispId(0x38)]
        bool SetForwardToAll([In] bool bEnable);
        [DispId(0x39)]
        bool GetForwardToAll();
        [DispId(0x3a)]
        bool StartTransmitting();
        [DispId(0x3b)]
        bool StopTransmitting();
        [DispId(60)]
        int GetBytesReceived();
        [DispId(0x3d)]
        int GetBytesSent();
        [DispId(0x3e)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetChannelPath([In] int nChannelID);
        [DispId(0x3f)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMixerName([In] int nMixerID);
        [DispId(0x40)]
        int GetMixerCount();
        [DispId(0x41)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetErrorMessage([In] int nCmdError);
        /// <summary>
        /// Exposes the object's message queue to the caller, with bAllMessages as the single option
        /// the signature offers for how much to process.
        /// </summary>
        [DispId(0x42)]
        bool ProcessMessageQueue([In] bool bAllMessages);
        [DispId(0x43)]
        bool DoLogout();
        [DispId(0x44)]
        bool DoLeaveChannel();
        [DispId(0x45)]
        bool SetMixerWaveOutMute([In] int nMixerIndex, [In] int nDevice, [In] bool bMute);
        [DispId(70)]
        bool GetMixerWaveOutMute([In] int nMixerIndex, [In] int nDevice);
        [DispId(0x47)]
        bool SetMixerWaveOutVolume([In] int nMixerIndex, [In] int nDevice, [In] int nVolume);
        [DispId(0x48)]
        int GetMixerWaveOutVolume([In] int nMixerIndex, [In] int nDevice);
        [DispId(0x49)]
        bool SetMixerWaveInSelected([In] int nMixerIndex, [In] int nDevice);
        [DispId(0x4a)]
        bool GetMixerWaveInSelected([In] int nMixerIndex, [In] int nDevice);
        [DispId(0x4b)]
        bool SetMixerWaveInVolume([In] int nMixerIndex, [In] int nDevice, [In] int nVolume);
        [DispId(0x4c)]
        int GetMixerWaveInVolume([In] int nMixerIndex, [In] int nDevice);
        [DispId(0x4d)]
        bool SetMixerWaveInBoost([In] int nMixerIndex, [In] bool bEnable);
        [DispId(0x4e)]
        bool GetMixerWaveInBoost([In] int nMixerIndex);
        [DispId(0x4f)]
        int GetMixerWaveInDeviceCount([In] int nMixerIndex);
        [DispId(80)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMixerWaveInDeviceName([In] int nMixerIndex, [In] int nDeviceIndex);
        [DispId(0x51)]
        bool SetMixerWaveInDeviceSelected([In] int nMixerIndex, [In] int nDeviceIndex);
        [DispId(0x52)]
        bool GetMixerWaveInDeviceSelected([In] int nMixerIndex, [In] int nDeviceIndex);
        [DispId(0x53)]
        bool DoSendFile([In, MarshalAs(UnmanagedType.BStr)] string szLocalFilePath);
        [DispId(0x54)]
        bool DoRecvFile([In] int nFileID, [In, MarshalAs(UnmanagedType.BStr)] string szLocalFilePath);
        [DispId(0x55)]
        bool DoDeleteFile([In] int nFileID);
        [DispId(0x56)]
        int GetChannelFilesCount([In] int nChannelID);
        [DispId(0x57)]
        FileInfo GetChannelFile([In] int nChannelID, [In] int nFileID);
        [DispId(0x58)]
        FileInfo GetChannelFileFromIndex([In] int nChannelID, [In] int nFileIndex);
        [DispId(0x59)]
        FileTransfer GetFileTransfer([In] int nTransferID);
        [DispId(90)]
        bool CancelFileTransfer([In] int nTransferID);
        [DispId(0x5b)]
        bool InstallTestKeyHook();
        [DispId(0x5c)]
        bool UninstallTestKeyHook();
        [DispId(0x5d)]
        bool RestartSoundSystem([In] int nSoundSystem, [In] int nInputDeviceID, [In] int nOutputDeviceID);
        [DispId(0x5e)]
        bool IsAuthorized();
        [DispId(0x5f)]
        bool DoBroadcastMessage([In, MarshalAs(UnmanagedType.BStr)] string szMessage);
        [DispId(0x60)]
        bool SetLocalBindIP([In, MarshalAs(UnmanagedType.BStr)] string szIPAddress);
        [DispId(0x61)]
        bool RegisterTalkingCallback();
        [DispId(0x62)]
        bool UnregisterTalkingCallback();
        [DispId(0x63)]
        bool SetUserGainLevel([In] int nUserID, [In] int nGainLevel);
        [DispId(100)]
        int GetUserGainLevel([In] int nUserID);
        [DispId(0x65)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion();
        /// <summary>
        /// _PlaybackMode is passed and returned as its underlying integer, so its member values
        /// must match the numbers the native object uses.
        /// </summary>
        [DispId(0x66)]
        bool SetPlaybackMode([In] _PlaybackMode nPlaybackMode);
        [DispId(0x67)]
        _PlaybackMode GetPlaybackMode();
        [DispId(0x68)]
        bool DoUserSubscribe([In] int nUserID, [In] uint uSubscriptions);
        [DispId(0x69)]
        bool DoUserUnsubscribe([In] int nUserID, [In] uint uSubscriptions);
        [DispId(0x6a)]
        bool EnableAGC([In] bool bEnable);
        /// <summary>
        /// The AGC structure is passed by reference and marked [In]. GetAGCSettings returns the
        /// same structure type by value.
        /// </summary>
        [DispId(0x6b)]
        bool SetAGCSettings([In] ref AGC pAGC);
        [DispId(0x6c)]
        AGC GetAGCSettings();
        [DispId(0x6d)]
        bool SetTcpKeepAliveInterval([In] int nPingIntervalSec);
        [DispId(110)]
        int GetTcpKeepAliveInterval();
        [DispId(0x6f)]
        bool SetServerTimeout([In] int nTimeoutSec);
        [DispId(0x70)]
        int GetServerTimeout();
        /// <summary>
        /// Takes a file path as a BSTR plus a bool flag. It is paired with
        /// StopTransmittingWaveFile, and IsTransmitting is the matching status query.
        /// </summary>
        [DispId(0x71)]
        bool StartTransmittingWaveFile([In, MarshalAs(UnmanagedType.BStr)] string szWaveFilePath, [In] bool bEchoWaveFile);
        [DispId(0x72)]
        bool StopTransmittingWaveFile();
        [DispId(0x73)]
        bool IsTransmitting();
        [DispId(0x74)]
        bool SetUserStereo([In] int nUserID, [In] bool bLeftSpeaker, [In] bool bRightSpeaker);
        /// <summary>
        /// Uses the same [In, Out] ref pattern as GetUserPosition, here with two bools, one for
        /// each speaker set by SetUserStereo.
        /// </summary>
        [DispId(0x75)]
        bool GetUserStereo([In] int nUserID, [In, Out] ref bool lpbLeftSpeaker, [In, Out] ref bool lpbRightSpeaker);
    }
    /// <summary>
    /// Coclass interface: the default interface IEvoVoIP and the IEvoVoIPEvents events under one
    /// name. It carries IEvoVoIP's GUID, so a cast to it asks the object for IEvoVoIP.
    /// </summary>
    [ComImport, Guid("C465C687-0ED3-4B1C-94C6-3F2CDD62D537"), CoClass(typeof(EvoVoIPClass))]
    public interface EvoVoIP : IEvoVoIP, IEvoVoIPEvents_Event
    {
    }
}
