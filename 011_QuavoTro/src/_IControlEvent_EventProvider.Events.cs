namespace QuavoTro
{

    /// <summary>
    /// _IControlEvent_EventProvider: the _IControlEvent_Event events over the add_X/remove_X
    /// methods. C# does not let a plain method implement an event accessor, so each event hands
    /// on to the method of the same name.
    /// </summary>
    internal sealed partial class _IControlEvent_EventProvider
    {
        event _IControlEvent_OnEventEventHandler _IControlEvent_Event.OnEvent
        {
            add { add_OnEvent(value); }
            remove { remove_OnEvent(value); }
        }

        event _IControlEvent_OnStartCompleteEventHandler _IControlEvent_Event.OnStartComplete
        {
            add { add_OnStartComplete(value); }
            remove { remove_OnStartComplete(value); }
        }

        event _IControlEvent_OnStopCompleteEventHandler _IControlEvent_Event.OnStopComplete
        {
            add { add_OnStopComplete(value); }
            remove { remove_OnStopComplete(value); }
        }

        event _IControlEvent_OnDownloadFilesCompleteEventHandler _IControlEvent_Event.OnDownloadFilesComplete
        {
            add { add_OnDownloadFilesComplete(value); }
            remove { remove_OnDownloadFilesComplete(value); }
        }

        event _IControlEvent_OnShutdownCompleteEventHandler _IControlEvent_Event.OnShutdownComplete
        {
            add { add_OnShutdownComplete(value); }
            remove { remove_OnShutdownComplete(value); }
        }
    }
}
