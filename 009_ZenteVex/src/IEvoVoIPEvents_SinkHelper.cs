/*
 * Receives event callbacks through the IEvoVoIPEvents interface and passes each one on to a
 * managed delegate kept in a matching public field. Every callback method checks its own field and
 * returns without doing anything when that field is null, so an event with no handler is dropped.
 * The constructor starts with every field null and the cookie at zero. Events reach handlers only
 * after other code assigns the fields, and one instance can serve any mix of handled and unhandled
 * events.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Runtime.CompilerServices;

#pragma warning disable 0108

namespace ZenteVex
{
	/// <summary>
	/// ClassInterfaceType.None means COM gets no class interface for this type, so COM clients
	/// reach it only through IEvoVoIPEvents. FHidden marks the type as hidden in type library
	/// browsers.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IEvoVoIPEvents_SinkHelper: IEvoVoIPEvents
	{
		/// <summary>
		/// This class sets the cookie to zero in its constructor and never reads it. Any other
		/// value it holds is stored by code outside this class.
		/// </summary>
		public int m_dwCookie;
		
		/// <summary>
		/// There is one delegate field per event, and each is public so outside code can assign,
		/// combine or clear handlers directly. Because delegates are multicast, one field can hold
		/// several handlers, which run in the order they were added. An exception thrown by any
		/// handler stops the remaining handlers and propagates back to whoever called the callback.
		/// </summary>
		public IEvoVoIPEvents_OnConnectSuccessEventHandler m_OnConnectSuccessDelegate;
		public IEvoVoIPEvents_OnConnectFailedEventHandler m_OnConnectFailedDelegate;
		public IEvoVoIPEvents_OnConnectionLostEventHandler m_OnConnectionLostDelegate;
		public IEvoVoIPEvents_OnAcceptedEventHandler m_OnAcceptedDelegate;
		public IEvoVoIPEvents_OnKickedEventHandler m_OnKickedDelegate;
		public IEvoVoIPEvents_OnAddUserEventHandler m_OnAddUserDelegate;
		public IEvoVoIPEvents_OnUpdateUserEventHandler m_OnUpdateUserDelegate;
		public IEvoVoIPEvents_OnRemoveUserEventHandler m_OnRemoveUserDelegate;
		public IEvoVoIPEvents_OnAddChannelEventHandler m_OnAddChannelDelegate;
		public IEvoVoIPEvents_OnUpdateChannelEventHandler m_OnUpdateChannelDelegate;
		public IEvoVoIPEvents_OnRemoveChannelEventHandler m_OnRemoveChannelDelegate;
		public IEvoVoIPEvents_OnCommandErrorEventHandler m_OnCommandErrorDelegate;
		public IEvoVoIPEvents_OnJoinedChannelEventHandler m_OnJoinedChannelDelegate;
		public IEvoVoIPEvents_OnChannelMessageEventHandler m_OnChannelMessageDelegate;
		public IEvoVoIPEvents_OnUserMessageEventHandler m_OnUserMessageDelegate;
		public IEvoVoIPEvents_OnUserTalkingEventHandler m_OnUserTalkingDelegate;
		public IEvoVoIPEvents_OnUserStoppedTalkingEventHandler m_OnUserStoppedTalkingDelegate;
		public IEvoVoIPEvents_OnHotKeyToggleEventHandler m_OnHotKeyToggleDelegate;
		public IEvoVoIPEvents_OnServerUpdateEventHandler m_OnServerUpdateDelegate;
		public IEvoVoIPEvents_OnTestKeyToggleEventHandler m_OnTestKeyToggleDelegate;
		public IEvoVoIPEvents_OnBroadcastMessageEventHandler m_OnBroadcastMessageDelegate;
		public IEvoVoIPEvents_OnLoggedOutEventHandler m_OnLoggedOutDelegate;
		public IEvoVoIPEvents_OnLeftChannelEventHandler m_OnLeftChannelDelegate;
		public IEvoVoIPEvents_OnFileTransferBeginEventHandler m_OnFileTransferBeginDelegate;
		public IEvoVoIPEvents_OnFileTransferCompletedEventHandler m_OnFileTransferCompletedDelegate;
		public IEvoVoIPEvents_OnFileTransferFailedEventHandler m_OnFileTransferFailedDelegate;
		public IEvoVoIPEvents_OnListCommandCompletedEventHandler m_OnListCommandCompletedDelegate;
		public IEvoVoIPEvents_OnAddFileEventHandler m_OnAddFileDelegate;
		public IEvoVoIPEvents_OnRemoveFileEventHandler m_OnRemoveFileDelegate;
		public IEvoVoIPEvents_OnUserAudioDataEventHandler m_OnUserAudioDataDelegate;
		public IEvoVoIPEvents_OnUserLoggedInEventHandler m_OnUserLoggedInDelegate;
		public IEvoVoIPEvents_OnUserLoggedOutEventHandler m_OnUserLoggedOutDelegate;
		public IEvoVoIPEvents_OnSoundDeviceErrorEventHandler m_OnSoundDeviceErrorDelegate;

		/// <summary>
		/// Every callback below uses the same two steps: test the matching field for null, then
		/// invoke it with the arguments unchanged. The null test is what lets an event with no
		/// handler return quietly instead of throwing a NullReferenceException.
		/// </summary>
		public void OnConnectSuccess()
		{
			if (m_OnConnectSuccessDelegate != null)
				m_OnConnectSuccessDelegate();
		}
		public void OnConnectFailed()
		{
			if (m_OnConnectFailedDelegate != null)
				m_OnConnectFailedDelegate();
		}
		public void OnConnectionLost()
		{
			if (m_OnConnectionLostDelegate != null)
				m_OnConnectionLostDelegate();
		}
		/// <summary>
		/// The argument goes to the handler exactly as the caller supplied it. Nothing here checks
		/// its range or converts it, so any meaning it has comes from the event source and the
		/// handler.
		/// </summary>
		public void OnAccepted(int a)
		{
			if (m_OnAcceptedDelegate != null)
				m_OnAcceptedDelegate(a);
		}
		public void OnKicked()
		{
			if (m_OnKickedDelegate != null)
				m_OnKickedDelegate();
		}
		public void OnAddUser(int a, int b)
		{
			if (m_OnAddUserDelegate != null)
				m_OnAddUserDelegate(a, b);
		}
		public void OnUpdateUser(int a, int b)
		{
			if (m_OnUpdateUserDelegate != null)
				m_OnUpdateUserDelegate(a, b);
		}
		public void OnRemoveUser(int a, int b)
		{
			if (m_OnRemoveUserDelegate != null)
				m_OnRemoveUserDelegate(a, b);
		}
		public void OnAddChannel(int a)
		{
			if (m_OnAddChannelDelegate != null)
				m_OnAddChannelDelegate(a);
		}
		public void OnUpdateChannel(int a)
		{
			if (m_OnUpdateChannelDelegate != null)
				m_OnUpdateChannelDelegate(a);
		}
		public void OnRemoveChannel(int a)
		{
			if (m_OnRemoveChannelDelegate != null)
				m_OnRemoveChannelDelegate(a);
		}
		public void OnCommandError(int a)
		{
			if (m_OnCommandErrorDelegate != null)
				m_OnCommandErrorDelegate(a);
		}
		public void OnJoinedChannel(int a)
		{
			if (m_OnJoinedChannelDelegate != null)
				m_OnJoinedChannelDelegate(a);
		}
		/// <summary>
		/// Both integers and the string pass straight through. A null string reaches the handler as
		/// null, because nothing here examines c.
		/// </summary>
		public void OnChannelMessage(int a, int b, string c)
		{
			if (m_OnChannelMessageDelegate != null)
				m_OnChannelMessageDelegate(a, b, c);
		}
		public void OnUserMessage(int a, string b)
		{
			if (m_OnUserMessageDelegate != null)
				m_OnUserMessageDelegate(a, b);
		}
		public void OnUserTalking(int a)
		{
			if (m_OnUserTalkingDelegate != null)
				m_OnUserTalkingDelegate(a);
		}
		public void OnUserStoppedTalking(int a)
		{
			if (m_OnUserStoppedTalkingDelegate != null)
				m_OnUserStoppedTalkingDelegate(a);
		}
		/// <summary>
		/// The bool arrives from the caller and is handed on without change, just like the integer
		/// beside it.
		/// </summary>
		public void OnHotKeyToggle(int a, bool b)
		{
			if (m_OnHotKeyToggleDelegate != null)
				m_OnHotKeyToggleDelegate(a, b);
		}
		public void OnServerUpdate()
		{
			if (m_OnServerUpdateDelegate != null)
				m_OnServerUpdateDelegate();
		}
		public void OnTestKeyToggle(int a, bool b)
		{
			if (m_OnTestKeyToggleDelegate != null)
				m_OnTestKeyToggleDelegate(a, b);
		}
		public void OnBroadcastMessage(int a, string b)
		{
			if (m_OnBroadcastMessageDelegate != null)
				m_OnBroadcastMessageDelegate(a, b);
		}
		/// <summary>
		/// The parameterless callbacks only signal that something happened; a handler gets no
		/// further data from them.
		/// </summary>
		public void OnLoggedOut()
		{
			if (m_OnLoggedOutDelegate != null)
				m_OnLoggedOutDelegate();
		}
		public void OnLeftChannel(int a)
		{
			if (m_OnLeftChannelDelegate != null)
				m_OnLeftChannelDelegate(a);
		}
		public void OnFileTransferBegin(int a)
		{
			if (m_OnFileTransferBeginDelegate != null)
				m_OnFileTransferBeginDelegate(a);
		}
		public void OnFileTransferCompleted(int a)
		{
			if (m_OnFileTransferCompletedDelegate != null)
				m_OnFileTransferCompletedDelegate(a);
		}
		public void OnFileTransferFailed(int a, int b)
		{
			if (m_OnFileTransferFailedDelegate != null)
				m_OnFileTransferFailedDelegate(a, b);
		}
		public void OnListCommandCompleted()
		{
			if (m_OnListCommandCompletedDelegate != null)
				m_OnListCommandCompletedDelegate();
		}
		public void OnAddFile(int a, int b)
		{
			if (m_OnAddFileDelegate != null)
				m_OnAddFileDelegate(a, b);
		}
		public void OnRemoveFile(int a, int b)
		{
			if (m_OnRemoveFileDelegate != null)
				m_OnRemoveFileDelegate(a, b);
		}
		/// <summary>
		/// The array is passed by reference at both levels, so a handler can replace it. For
		/// example, if the handler sets c to a new 320-element array, the caller gets that new
		/// array back instead of the one it passed in. If no handler is set, c is returned
		/// unchanged.
		/// </summary>
		public void OnUserAudioData(int a, int b, ref Array c, int d)
		{
			if (m_OnUserAudioDataDelegate != null)
				m_OnUserAudioDataDelegate(a, b, ref c, d);
		}
		public void OnUserLoggedIn(int a)
		{
			if (m_OnUserLoggedInDelegate != null)
				m_OnUserLoggedInDelegate(a);
		}
		public void OnUserLoggedOut(int a)
		{
			if (m_OnUserLoggedOutDelegate != null)
				m_OnUserLoggedOutDelegate(a);
		}
		/// <summary>
		/// This callback follows the same forwarding pattern as the rest. A handler on
		/// m_OnSoundDeviceErrorDelegate receives the integer exactly as it was raised.
		/// </summary>
		public void OnSoundDeviceError(int a)
		{
			if (m_OnSoundDeviceErrorDelegate != null)
				m_OnSoundDeviceErrorDelegate(a);
		}
		/// <summary>
		/// The constructor is internal, so only code in the same assembly can create a sink. That
		/// code also has to assign the public fields before any event is delivered.
		/// </summary>
		internal IEvoVoIPEvents_SinkHelper()
		{
			m_dwCookie = 0;
			// These assignments give the same null values the runtime already provides. The result
			// is a sink that forwards nothing until handlers are attached.
			this.m_OnConnectSuccessDelegate = null;
			this.m_OnConnectFailedDelegate = null;
			this.m_OnConnectionLostDelegate = null;
			this.m_OnAcceptedDelegate = null;
			this.m_OnKickedDelegate = null;
			this.m_OnAddUserDelegate = null;
			this.m_OnUpdateUserDelegate = null;
			this.m_OnRemoveUserDelegate = null;
			this.m_OnAddChannelDelegate = null;
			this.m_OnUpdateChannelDelegate = null;
			this.m_OnRemoveChannelDelegate = null;
			this.m_OnCommandErrorDelegate = null;
			this.m_OnJoinedChannelDelegate = null;
			this.m_OnChannelMessageDelegate = null;
			this.m_OnUserMessageDelegate = null;
			this.m_OnUserTalkingDelegate = null;
			this.m_OnUserStoppedTalkingDelegate = null;
			this.m_OnHotKeyToggleDelegate = null;
			this.m_OnServerUpdateDelegate = null;
			this.m_OnTestKeyToggleDelegate = null;
			this.m_OnBroadcastMessageDelegate = null;
			this.m_OnLoggedOutDelegate = null;
			this.m_OnLeftChannelDelegate = null;
			this.m_OnFileTransferBeginDelegate = null;
			this.m_OnFileTransferCompletedDelegate = null;
			this.m_OnFileTransferFailedDelegate = null;
			this.m_OnListCommandCompletedDelegate = null;
			this.m_OnAddFileDelegate = null;
			this.m_OnRemoveFileDelegate = null;
			this.m_OnUserAudioDataDelegate = null;
			this.m_OnUserLoggedInDelegate = null;
			this.m_OnUserLoggedOutDelegate = null;
			this.m_OnSoundDeviceErrorDelegate = null;
		}
	}
}
