/*
 * Connects every IEvoVoIPEvents_Event event to a pair of add_X and remove_X methods of the same
 * name on this class. The event blocks hold no handler storage of their own. Each event is an
 * explicit interface implementation, so it can be reached only through an IEvoVoIPEvents_Event
 * reference and not through a variable typed as the class. Each accessor passes the caller's
 * delegate on unchanged, including a null delegate, and does nothing else. Subscriptions are
 * independent per event: attaching to one event never attaches to another, and no accessor depends
 * on any other having been called first.
 */
namespace ZenteVex
{
    /// <summary>
    /// IEvoVoIPEvents_EventProvider: the IEvoVoIPEvents_Event events over the add_X/remove_X
    /// methods. C# does not let a plain method implement an event accessor, so each event hands
    /// on to the method of the same name.
    /// </summary>
    internal sealed partial class IEvoVoIPEvents_EventProvider
    {
        /// <summary>
        /// Because this is an explicit interface implementation, code holding the class type must
        /// cast to IEvoVoIPEvents_Event before it can use += or -= on OnConnectSuccess.
        /// </summary>
        event IEvoVoIPEvents_OnConnectSuccessEventHandler IEvoVoIPEvents_Event.OnConnectSuccess
        {
            // Both accessors of a block must name the same event's pair of methods. If one
            // accessor named a neighbouring event's method, a handler would be attached to one
            // event and detached from another, and the compiler would not report it while the
            // delegate types still matched.
            add { add_OnConnectSuccess(value); }
            remove { remove_OnConnectSuccess(value); }
        }

        /// <summary>
        /// Each event has its own delegate type. That type, and not the pattern shared by these
        /// blocks, decides the signature a handler needs, so a handler written for OnConnectSuccess
        /// cannot be attached here unless the two delegate types match.
        /// </summary>
        event IEvoVoIPEvents_OnConnectFailedEventHandler IEvoVoIPEvents_Event.OnConnectFailed
        {
            add { add_OnConnectFailed(value); }
            remove { remove_OnConnectFailed(value); }
        }

        /// <summary>
        /// OnConnectFailed and OnConnectionLost are separate events. A caller that wants to hear
        /// about every end of a connection has to subscribe to both.
        /// </summary>
        event IEvoVoIPEvents_OnConnectionLostEventHandler IEvoVoIPEvents_Event.OnConnectionLost
        {
            add { add_OnConnectionLost(value); }
            remove { remove_OnConnectionLost(value); }
        }

        event IEvoVoIPEvents_OnAcceptedEventHandler IEvoVoIPEvents_Event.OnAccepted
        {
            add { add_OnAccepted(value); }
            remove { remove_OnAccepted(value); }
        }

        event IEvoVoIPEvents_OnKickedEventHandler IEvoVoIPEvents_Event.OnKicked
        {
            add { add_OnKicked(value); }
            remove { remove_OnKicked(value); }
        }

        /// <summary>
        /// The add, update and remove notifications for users are three separate events, each with
        /// its own pair of methods. A view that mirrors a user list has to subscribe to all three,
        /// and must unsubscribe from all three, to stay consistent.
        /// </summary>
        event IEvoVoIPEvents_OnAddUserEventHandler IEvoVoIPEvents_Event.OnAddUser
        {
            add { add_OnAddUser(value); }
            remove { remove_OnAddUser(value); }
        }

        event IEvoVoIPEvents_OnUpdateUserEventHandler IEvoVoIPEvents_Event.OnUpdateUser
        {
            add { add_OnUpdateUser(value); }
            remove { remove_OnUpdateUser(value); }
        }

        event IEvoVoIPEvents_OnRemoveUserEventHandler IEvoVoIPEvents_Event.OnRemoveUser
        {
            add { add_OnRemoveUser(value); }
            remove { remove_OnRemoveUser(value); }
        }

        /// <summary>
        /// The channel add, update and remove events follow the same rule as the user events above.
        /// Each one is attached and detached on its own.
        /// </summary>
        event IEvoVoIPEvents_OnAddChannelEventHandler IEvoVoIPEvents_Event.OnAddChannel
        {
            add { add_OnAddChannel(value); }
            remove { remove_OnAddChannel(value); }
        }

        event IEvoVoIPEvents_OnUpdateChannelEventHandler IEvoVoIPEvents_Event.OnUpdateChannel
        {
            add { add_OnUpdateChannel(value); }
            remove { remove_OnUpdateChannel(value); }
        }

        event IEvoVoIPEvents_OnRemoveChannelEventHandler IEvoVoIPEvents_Event.OnRemoveChannel
        {
            add { add_OnRemoveChannel(value); }
            remove { remove_OnRemoveChannel(value); }
        }

        event IEvoVoIPEvents_OnCommandErrorEventHandler IEvoVoIPEvents_Event.OnCommandError
        {
            add { add_OnCommandError(value); }
            remove { remove_OnCommandError(value); }
        }

        event IEvoVoIPEvents_OnJoinedChannelEventHandler IEvoVoIPEvents_Event.OnJoinedChannel
        {
            add { add_OnJoinedChannel(value); }
            remove { remove_OnJoinedChannel(value); }
        }

        event IEvoVoIPEvents_OnChannelMessageEventHandler IEvoVoIPEvents_Event.OnChannelMessage
        {
            add { add_OnChannelMessage(value); }
            remove { remove_OnChannelMessage(value); }
        }

        event IEvoVoIPEvents_OnUserMessageEventHandler IEvoVoIPEvents_Event.OnUserMessage
        {
            add { add_OnUserMessage(value); }
            remove { remove_OnUserMessage(value); }
        }

        /// <summary>
        /// OnUserTalking and OnUserStoppedTalking are independent events. Subscribing to the first
        /// does not bring in the second, so state that a handler sets when talking starts is
        /// cleared only if the second event is also subscribed.
        /// </summary>
        event IEvoVoIPEvents_OnUserTalkingEventHandler IEvoVoIPEvents_Event.OnUserTalking
        {
            add { add_OnUserTalking(value); }
            remove { remove_OnUserTalking(value); }
        }

        event IEvoVoIPEvents_OnUserStoppedTalkingEventHandler IEvoVoIPEvents_Event.OnUserStoppedTalking
        {
            add { add_OnUserStoppedTalking(value); }
            remove { remove_OnUserStoppedTalking(value); }
        }

        event IEvoVoIPEvents_OnHotKeyToggleEventHandler IEvoVoIPEvents_Event.OnHotKeyToggle
        {
            add { add_OnHotKeyToggle(value); }
            remove { remove_OnHotKeyToggle(value); }
        }

        event IEvoVoIPEvents_OnServerUpdateEventHandler IEvoVoIPEvents_Event.OnServerUpdate
        {
            add { add_OnServerUpdate(value); }
            remove { remove_OnServerUpdate(value); }
        }

        event IEvoVoIPEvents_OnTestKeyToggleEventHandler IEvoVoIPEvents_Event.OnTestKeyToggle
        {
            add { add_OnTestKeyToggle(value); }
            remove { remove_OnTestKeyToggle(value); }
        }

        event IEvoVoIPEvents_OnBroadcastMessageEventHandler IEvoVoIPEvents_Event.OnBroadcastMessage
        {
            add { add_OnBroadcastMessage(value); }
            remove { remove_OnBroadcastMessage(value); }
        }

        event IEvoVoIPEvents_OnLoggedOutEventHandler IEvoVoIPEvents_Event.OnLoggedOut
        {
            add { add_OnLoggedOut(value); }
            remove { remove_OnLoggedOut(value); }
        }

        event IEvoVoIPEvents_OnLeftChannelEventHandler IEvoVoIPEvents_Event.OnLeftChannel
        {
            add { add_OnLeftChannel(value); }
            remove { remove_OnLeftChannel(value); }
        }

        /// <summary>
        /// Begin, completed and failed are three separate file transfer events. A handler that
        /// waits for a transfer to finish has to listen to both OnFileTransferCompleted and
        /// OnFileTransferFailed.
        /// </summary>
        event IEvoVoIPEvents_OnFileTransferBeginEventHandler IEvoVoIPEvents_Event.OnFileTransferBegin
        {
            add { add_OnFileTransferBegin(value); }
            remove { remove_OnFileTransferBegin(value); }
        }

        event IEvoVoIPEvents_OnFileTransferCompletedEventHandler IEvoVoIPEvents_Event.OnFileTransferCompleted
        {
            add { add_OnFileTransferCompleted(value); }
            remove { remove_OnFileTransferCompleted(value); }
        }

        event IEvoVoIPEvents_OnFileTransferFailedEventHandler IEvoVoIPEvents_Event.OnFileTransferFailed
        {
            add { add_OnFileTransferFailed(value); }
            remove { remove_OnFileTransferFailed(value); }
        }

        event IEvoVoIPEvents_OnListCommandCompletedEventHandler IEvoVoIPEvents_Event.OnListCommandCompleted
        {
            add { add_OnListCommandCompleted(value); }
            remove { remove_OnListCommandCompleted(value); }
        }

        event IEvoVoIPEvents_OnAddFileEventHandler IEvoVoIPEvents_Event.OnAddFile
        {
            add { add_OnAddFile(value); }
            remove { remove_OnAddFile(value); }
        }

        event IEvoVoIPEvents_OnRemoveFileEventHandler IEvoVoIPEvents_Event.OnRemoveFile
        {
            add { add_OnRemoveFile(value); }
            remove { remove_OnRemoveFile(value); }
        }

        /// <summary>
        /// The accessor forwards the delegate and nothing more. It does no buffering, filtering or
        /// copying of audio data, and nothing in this block raises the event.
        /// </summary>
        event IEvoVoIPEvents_OnUserAudioDataEventHandler IEvoVoIPEvents_Event.OnUserAudioData
        {
            add { add_OnUserAudioData(value); }
            remove { remove_OnUserAudioData(value); }
        }

        event IEvoVoIPEvents_OnUserLoggedInEventHandler IEvoVoIPEvents_Event.OnUserLoggedIn
        {
            add { add_OnUserLoggedIn(value); }
            remove { remove_OnUserLoggedIn(value); }
        }

        event IEvoVoIPEvents_OnUserLoggedOutEventHandler IEvoVoIPEvents_Event.OnUserLoggedOut
        {
            add { add_OnUserLoggedOut(value); }
            remove { remove_OnUserLoggedOut(value); }
        }

        /// <summary>
        /// An event added to IEvoVoIPEvents_Event needs a matching block here, with its own add_X
        /// and remove_X calls. Without one the class no longer implements the interface and the
        /// build fails.
        /// </summary>
        event IEvoVoIPEvents_OnSoundDeviceErrorEventHandler IEvoVoIPEvents_Event.OnSoundDeviceError
        {
            add { add_OnSoundDeviceError(value); }
            remove { remove_OnSoundDeviceError(value); }
        }
    }
}
