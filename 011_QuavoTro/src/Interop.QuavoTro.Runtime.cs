/*
 * Wraps a COM control and a converter object for .NET callers and relays the control's
 * connection-point callbacks to .NET delegates. Control2Class and EonConverter4Class are ComImport
 * declarations whose extern members the runtime forwards to the COM objects, and two int-backed
 * enums give names to int values, with TALMEZOSyncMode fitting the syncMode parameters. For
 * events, _IControlEvent_EventProvider holds the object's IConnectionPointContainer and finds the
 * connection point on the first subscription. It then advises one _IControlEvent_SinkHelper per
 * added handler and keeps each helper, with its cookie, in a list. A helper invokes the single
 * delegate stored on it, and removing the last helper releases the connection point, so the next
 * add starts over.
 */
#pragma warning disable 1591

namespace QuavoTro
{

    /// <summary>
    /// _IControlEvent_SinkHelper
    /// </summary>
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IControlEvent_SinkHelper : _IControlEvent
    {
        
        #region IControlEvent Members
        
        /// <summary>
        /// Each helper is built for one subscription, so at most one of these five delegate fields
        /// is set. Because a helper is advised as a whole _IControlEvent sink, it can receive any
        /// of the five callbacks, and the null checks below turn the unrelated ones into no-ops.
        /// </summary>
        public _IControlEvent_OnEventEventHandler m_OnEventDelegate;
        
        public _IControlEvent_OnStartCompleteEventHandler m_OnStartCompleteDelegate;
        
        public _IControlEvent_OnStopCompleteEventHandler m_OnStopCompleteDelegate;
        
        public _IControlEvent_OnDownloadFilesCompleteEventHandler m_OnDownloadFilesCompleteDelegate;
        
        public _IControlEvent_OnShutdownCompleteEventHandler m_OnShutdownCompleteDelegate;
        
        /// <summary>
        /// The cookie that Advise returned for this helper. The provider's remove methods pass it
        /// to Unadvise to detach exactly this sink.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// b is passed on by reference, so a value the handler assigns to it replaces the caller's
        /// b.
        /// </summary>
        public void OnEvent(string a, ref object b)
        {
            // A helper returns without doing anything if its OnEvent delegate is unset. That
            // happens when it serves another event, or when the callback arrives before the
            // provider stores the delegate after Advise.
            if ((m_OnEventDelegate != null))
            {
                m_OnEventDelegate(a, ref b);
            }
        }
        
        public void OnStartComplete()
        {
            if ((m_OnStartCompleteDelegate != null))
            {
                m_OnStartCompleteDelegate();
            }
        }
        
        public void OnStopComplete()
        {
            if ((m_OnStopCompleteDelegate != null))
            {
                m_OnStopCompleteDelegate();
            }
        }
        
        public void OnDownloadFilesComplete()
        {
            if ((m_OnDownloadFilesCompleteDelegate != null))
            {
                m_OnDownloadFilesCompleteDelegate();
            }
        }
        
        public void OnShutdownComplete()
        {
            if ((m_OnShutdownCompleteDelegate != null))
            {
                m_OnShutdownCompleteDelegate();
            }
        }
        #endregion
        
        /// <summary>
        /// Internal, so only code in this assembly, such as the provider, creates helpers. Zeroing
        /// the fields restates their defaults; the provider fills in the cookie and one delegate
        /// after Advise.
        /// </summary>
        internal _IControlEvent_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnEventDelegate = null;
            m_OnStartCompleteDelegate = null;
            m_OnStopCompleteDelegate = null;
            m_OnDownloadFilesCompleteDelegate = null;
            m_OnShutdownCompleteDelegate = null;
        }
    }

    /// <summary>
    /// _IControlEvent_EventProvider
    /// </summary>
    internal sealed partial class _IControlEvent_EventProvider : _IControlEvent_Event, System.IDisposable
    {
        /// <summary>
        /// The COM object as it was passed to the constructor. Init queries it for the event
        /// connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Sink helpers currently advised, one per added handler across all five events, kept in
        /// add order. It is null before the first add and again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null until the first add and reset to null when the last helper is removed. That null is
        /// how the add methods know to call Init again.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Each add method calls this under the lock when m_ConnectionPoint is null. If
        /// FindConnectionPoint fails, the failing HRESULT is thrown and m_ConnectionPoint stays
        /// null, so the next add tries again.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // The connection point is requested by the event interface's identifier, which is
            // built here from a fixed 16-byte array.
            System.Guid g = new System.Guid(new byte[] { 51, 148, 169, 255, 119, 212, 190, 76, 146, 153, 90, 78, 113, 69, 173, 169 });
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            // A fresh list does not lose advised helpers. The add methods call Init only when no
            // connection point is held, and the remove methods clear the list together with the
            // connection point.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Every add follows the same steps under a lock on this object: create the connection
        /// point if needed, advise a new helper, store its cookie and the handler on it, and keep
        /// it in the list. Adding the same handler twice advises two helpers, so it runs twice per
        /// callback until it is removed twice.
        /// </summary>
        public void add_OnEvent(_IControlEvent_OnEventEventHandler value)
        {
            _IControlEvent_SinkHelper helper;
            int cookie;
            // Monitor.Enter sets this flag only once the lock is held, so the finally block
            // releases only a lock that was really taken.
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                helper = new _IControlEvent_SinkHelper();
                cookie = 0;
                // Advise hands the helper to the COM object as a sink and returns the cookie
                // needed later to unadvise it. If Advise throws, the helper never reaches the
                // list.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // The delegate is stored after Advise, so a callback that comes in before this
                // line finds a null field and is skipped.
                helper.m_OnEventDelegate = value;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Finds the first helper whose OnEvent delegate equals value, unadvises it and drops it.
        /// Delegate equality compares target and method, so a newly made delegate for the same
        /// method on the same object removes the earlier subscription. If nothing matches or there
        /// is no list, nothing changes.
        /// </summary>
        public void remove_OnEvent(_IControlEvent_OnEventEventHandler value)
        {
            int index;
            int count;
            _IControlEvent_SinkHelper helper;
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_aEventSinkHelpers != null))
                {
                    // count is read before RemoveAt and covers the helpers of all five events, not
                    // only the OnEvent ones.
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1))
                    {
                        helper = ((_IControlEvent_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((helper.m_OnEventDelegate != null) 
                                    && helper.m_OnEventDelegate.Equals(value)))
                        {
                            // Removing while iterating is fine here because the loop breaks right
                            // after this step in both branches.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count > 1 means other helpers remain, so the connection point is
                            // kept. For example, with one OnEvent and one OnStopComplete handler
                            // added, count is 2, and removing the OnEvent one keeps the connection
                            // point. Removing the OnStopComplete one next sees count 1 and falls
                            // through to the release.
                            if ((count > 1))
                            {
                                break;
                            }
                            // Drops the runtime's reference on the connection point wrapper.
                            // Nulling both fields lets the next add call Init again and build a
                            // fresh list.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnEvent, but the helper forwards only OnStartComplete.
        /// </summary>
        public void add_OnStartComplete(_IControlEvent_OnStartCompleteEventHandler value)
        {
            _IControlEvent_SinkHelper helper;
            int cookie;
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                helper = new _IControlEvent_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                // Setting only this field makes the helper pass on OnStartComplete and ignore the
                // other four callbacks it may receive.
                helper.m_OnStartCompleteDelegate = value;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same matching and release logic as remove_OnEvent, comparing only OnStartComplete
        /// delegates.
        /// </summary>
        public void remove_OnStartComplete(_IControlEvent_OnStartCompleteEventHandler value)
        {
            int index;
            int count;
            _IControlEvent_SinkHelper helper;
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1))
                    {
                        helper = ((_IControlEvent_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((helper.m_OnStartCompleteDelegate != null) 
                                    && helper.m_OnStartCompleteDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Because count is shared across all events, the release below happens
                            // only when this helper was the last one of any event.
                            if ((count > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnEvent, storing the handler in the OnStopComplete field.
        /// </summary>
        public void add_OnStopComplete(_IControlEvent_OnStopCompleteEventHandler value)
        {
            _IControlEvent_SinkHelper helper;
            int cookie;
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                helper = new _IControlEvent_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnStopCompleteDelegate = value;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same as remove_OnEvent but matched on the OnStopComplete field; helpers for other events
        /// are stepped over.
        /// </summary>
        public void remove_OnStopComplete(_IControlEvent_OnStopCompleteEventHandler value)
        {
            int index;
            int count;
            _IControlEvent_SinkHelper helper;
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1))
                    {
                        helper = ((_IControlEvent_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((helper.m_OnStopCompleteDelegate != null) 
                                    && helper.m_OnStopCompleteDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnEvent, for the OnDownloadFilesComplete callback.
        /// </summary>
        public void add_OnDownloadFilesComplete(_IControlEvent_OnDownloadFilesCompleteEventHandler value)
        {
            _IControlEvent_SinkHelper helper;
            int cookie;
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                helper = new _IControlEvent_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnDownloadFilesCompleteDelegate = value;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same as remove_OnEvent but matched on the OnDownloadFilesComplete field. Only the first
        /// match is removed, so a handler added twice needs two removes.
        /// </summary>
        public void remove_OnDownloadFilesComplete(_IControlEvent_OnDownloadFilesCompleteEventHandler value)
        {
            int index;
            int count;
            _IControlEvent_SinkHelper helper;
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1))
                    {
                        helper = ((_IControlEvent_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((helper.m_OnDownloadFilesCompleteDelegate != null) 
                                    && helper.m_OnDownloadFilesCompleteDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same steps as add_OnEvent, for the OnShutdownComplete callback.
        /// </summary>
        public void add_OnShutdownComplete(_IControlEvent_OnShutdownCompleteEventHandler value)
        {
            _IControlEvent_SinkHelper helper;
            int cookie;
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                helper = new _IControlEvent_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnShutdownCompleteDelegate = value;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same as remove_OnEvent but matched on the OnShutdownComplete field.
        /// </summary>
        public void remove_OnShutdownComplete(_IControlEvent_OnShutdownCompleteEventHandler value)
        {
            int index;
            int count;
            _IControlEvent_SinkHelper helper;
            bool __lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_aEventSinkHelpers != null))
                {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1))
                    {
                        helper = ((_IControlEvent_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((helper.m_OnShutdownCompleteDelegate != null) 
                                    && helper.m_OnShutdownCompleteDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count > 1))
                            {
                                break;
                            }
                            // Reached only when the list held just this helper. The connection
                            // point is released, and the next add starts over through Init.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (__lockTaken)
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Only casts the object; no connection point is looked up until the first add. For a COM
        /// object the cast queries for IConnectionPointContainer, and an object without that
        /// interface makes the cast throw InvalidCastException.
        /// </summary>
        public _IControlEvent_EventProvider(object container)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }

        /// <summary>
        /// Invoking object.Finalize through reflection dispatches virtually, so whatever finalizer
        /// this instance's type has runs now. SuppressFinalize then keeps the garbage collector
        /// from running it a second time.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Control2Class
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("EA01689F-0DC8-333F-B5EE-005850C0C48A")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("QuavoTro._IControlEvent\0\0")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    public class Control2Class : IControl2, Control2, _IControlEvent_Event, IEONX2MOA, IEONXWindow
    {
        /// <summary>
        /// The _IControlEvent events. The runtime hands each add and remove to the event provider
        /// named on _IControlEvent_Event, which advises the object's connection point.
        /// </summary>
        public virtual extern event _IControlEvent_OnEventEventHandler OnEvent;

        public virtual extern event _IControlEvent_OnStartCompleteEventHandler OnStartComplete;

        public virtual extern event _IControlEvent_OnStopCompleteEventHandler OnStopComplete;

        public virtual extern event _IControlEvent_OnDownloadFilesCompleteEventHandler OnDownloadFilesComplete;

        public virtual extern event _IControlEvent_OnShutdownCompleteEventHandler OnShutdownComplete;

        /// <summary>
        /// IControl2's properties; strings cross as BSTRs, the int ones as plain ints.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        public virtual extern string Codebase { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        [System.Runtime.InteropServices.DispId(2)]
        public virtual extern string SimulationFile { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        [System.Runtime.InteropServices.DispId(3)]
        public virtual extern int AutoPlay { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }

        [System.Runtime.InteropServices.DispId(4)]
        public virtual extern int Toolbar { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// Extern with InternalCall on a ComImport class means the runtime forwards the call to the
        /// COM object. A failing HRESULT comes back as an exception, not as a return value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(5)]
        public virtual extern void Start();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(6)]
        public virtual extern void Stop();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(7)]
        public virtual extern void DownloadFiles();

        /// <summary>
        /// Both parameters are marked In only. The VARIANT built from pvarNodeValue goes to the
        /// control, but a value the control writes back is not copied into the caller's object,
        /// even though the parameter is ref.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(8)]
        public virtual extern void SendEvent([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrNodeName, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] ref object pvarNodeValue);

        [System.Runtime.InteropServices.DispId(9)]
        public virtual extern string Background { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        [System.Runtime.InteropServices.DispId(10)]
        public virtual extern int Progressbar { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }

        [System.Runtime.InteropServices.DispId(11)]
        public virtual extern int SettingsButton { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// Returns only a count; the event names and types are fetched one index at a time with the
        /// getters below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(12)]
        public virtual extern int GetNumberOfInEvents();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(13)]
        public virtual extern int GetNumberOfOutEvents();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(14)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetInEventName([System.Runtime.InteropServices.InAttribute()] int index);

        /// <summary>
        /// The type comes back as a plain int. Casting it to FieldTypes gives a named member only
        /// when the value is one that enum declares.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern int GetInEventType([System.Runtime.InteropServices.InAttribute()] int index);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string GetOutEventName([System.Runtime.InteropServices.InAttribute()] int index);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern int GetOutEventType([System.Runtime.InteropServices.InAttribute()] int index);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(18)]
        public virtual extern void ShowSettingsDialog();

        /// <summary>
        /// Takes an int, not a bool, as SetFullsize and SetFullScreen below also do.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(19)]
        public virtual extern void Pause([System.Runtime.InteropServices.InAttribute()] int bNewVal);

        [System.Runtime.InteropServices.DispId(20)]
        public virtual extern string PrototypebaseURL { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(21)]
        public virtual extern void SetFullsize([System.Runtime.InteropServices.InAttribute()] int bEnable);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(22)]
        public virtual extern int GetFullsize();

        [System.Runtime.InteropServices.DispId(23)]
        public virtual extern string TrackerURL { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        [System.Runtime.InteropServices.DispId(24)]
        public virtual extern string ConfigurationScheme { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        /// <summary>
        /// The result is marshaled from a VARIANT, so its .NET type depends on which variant type
        /// the control returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(25)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object GetConfigurationProperty([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string scheme, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string configObject, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string property);

        /// <summary>
        /// newVal is ref but In only, like SendEvent's value, so it is sent as a VARIANT and not
        /// copied back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(26)]
        public virtual extern void SetConfigurationProperty([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string scheme, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string configObject, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string property, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] ref object newVal);

        [System.Runtime.InteropServices.DispId(27)]
        public virtual extern string SchemeValues { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        /// <summary>
        /// Read-only, and typed object because the value arrives as a VARIANT.
        /// </summary>
        [System.Runtime.InteropServices.DispId(28)]
        public virtual extern object Version { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] get; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(29)]
        public virtual extern void SaveSnapshot([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string filename);

        /// <summary>
        /// syncMode is a plain int. The int-backed TALMEZOSyncMode values below can be cast to it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(30)]
        public virtual extern void Stop2([System.Runtime.InteropServices.InAttribute()] int syncMode);

        /// <summary>
        /// Start2, DownloadFiles2, Shutdown, Load, Initialize, Reset and Unload all take the same
        /// syncMode int as Stop2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(31)]
        public virtual extern void Start2([System.Runtime.InteropServices.InAttribute()] int syncMode);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(32)]
        public virtual extern void DownloadFiles2([System.Runtime.InteropServices.InAttribute()] int syncMode);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(33)]
        public virtual extern void Shutdown([System.Runtime.InteropServices.InAttribute()] int syncMode);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(34)]
        public virtual extern void Load([System.Runtime.InteropServices.InAttribute()] int syncMode);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(35)]
        public virtual extern void Initialize([System.Runtime.InteropServices.InAttribute()] int syncMode);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(36)]
        public virtual extern void Reset([System.Runtime.InteropServices.InAttribute()] int syncMode);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(37)]
        public virtual extern void Unload([System.Runtime.InteropServices.InAttribute()] int syncMode);

        /// <summary>
        /// These members carry no DispId. The ComImport declaration still forwards them to the COM
        /// object like the rest.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetUpdateDelay([System.Runtime.InteropServices.InAttribute()] int iDelay);

        /// <summary>
        /// Out only: the delay comes back through piDelay, not as the return value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void GetUpdateDelay([System.Runtime.InteropServices.OutAttribute()] out int piDelay);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int IsFixedSize();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int IsFixedAspectRatio();

        /// <summary>
        /// FixedWidth, FixedHeight and the two aspect getters return plain ints; this declaration
        /// states no units for them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int FixedWidth();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int FixedHeight();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int FixedAspectX();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int FixedAspectY();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int GetFullScreen();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void SetFullScreen([System.Runtime.InteropServices.InAttribute()] int newVal);

        /// <summary>
        /// The handle comes back as a raw IntPtr. ComAliasName only records the type-library alias
        /// and does not change how the value is marshaled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.ComAliasName("QuavoTro.wireHWND")]
        public virtual extern System.IntPtr GetSimulationWindow();
    }

    /// <summary>
    /// Numbered 0 to 2 with an int backing, so for example
    /// (int)TALMEZOSyncMode.EONXSYNCMODE_SYNCHRONOUS gives 1 to pass as syncMode.
    /// </summary>
    public enum TALMEZOSyncMode : int
    {
        EONXSYNCMODE_ASYNCHRONOUS = 0,
        EONXSYNCMODE_SYNCHRONOUS = 1,
        EONXSYNCMODE_SYNCHRONOUS_MSGLOOP = 2,
    }

    /// <summary>
    /// EonConverter4Class
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("0E174F39-53B9-4DB5-A98F-77912861D324")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    public class EonConverter4Class : IEonConverter, EonConverter4
    {
        /// <summary>
        /// Returns nothing, so the only result a caller sees is whether a failing HRESULT makes the
        /// call throw. The GUID is passed by reference but In only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void IsDepreciated([System.Runtime.InteropServices.InAttribute()] ref System.Guid pCLSID);

        /// <summary>
        /// Takes a class id and hands back a replacement class id and a string through out
        /// parameters. The string arrives as a BSTR, which the marshaler converts to a .NET string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void MapNode([System.Runtime.InteropServices.InAttribute()] ref System.Guid pCLSID, [System.Runtime.InteropServices.OutAttribute()] out System.Guid pNewCLSID, [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string strDLLName);

        /// <summary>
        /// pArray is not marshaled: the runtime passes the address as it is, with dwCount going
        /// alongside as an unsigned 32-bit count.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void ConversionNeeded([System.Runtime.InteropServices.InAttribute()] System.IntPtr pArray, [System.Runtime.InteropServices.InAttribute()] uint dwCount);
    }

    /// <summary>
    /// FT_FIRST and FT_LAST sit just outside the real values 0 to 23, so a loop like for (t =
    /// FT_FIRST + 1; t &lt; FT_LAST; t++) visits all 24.
    /// </summary>
    public enum FieldTypes : int
    {
        FT_FIRST = -1,
        SFBOOL = 0,
        SFCOLOR = 1,
        SFFLOAT = 2,
        SFIMAGE_FT = 3,
        SFINT32 = 4,
        SFNODE = 5,
        SFROTATION = 6,
        SFSTRING = 7,
        SFTIME = 8,
        SFVEC2F = 9,
        SFVEC3F = 10,
        /// <summary>
        /// Each MF entry from MFBOOL to MFVEC3F is its SF counterpart plus 11; for example,
        /// SFSTRING is 7 and MFSTRING is 18.
        /// </summary>
        MFBOOL = 11,
        MFCOLOR = 12,
        MFFLOAT = 13,
        MFIMAGE = 14,
        MFINT32 = 15,
        MFNODE = 16,
        MFROTATION = 17,
        MFSTRING = 18,
        MFTIME = 19,
        MFVEC2F = 20,
        MFVEC3F = 21,
        /// <summary>
        /// The VEC4F pair does not follow that offset: SFVEC4F is 22 and MFVEC4F is 23, both placed
        /// after MFVEC3F.
        /// </summary>
        SFVEC4F = 22,
        MFVEC4F = 23,
        FT_LAST = 24,
    }

    #pragma warning restore 1591
}
