/*
 * Exposes the COM connection-point events of a source object as .NET add/remove pairs, one pair
 * for each event of IEvoVoIPEvents_Event. On the first add call, the provider looks up a single
 * connection point on the container passed to the constructor. Each add call creates a fresh
 * IEvoVoIPEvents_SinkHelper that holds only that handler, advises it, and keeps the helper and its
 * cookie in one list shared by every event. Each remove call unadvises the first helper holding an
 * equal handler. When that helper was the last one of any kind, the call releases the connection
 * point and drops the list, so the next add starts over. Every add and remove body runs under
 * lock(this).
 */
#pragma warning disable 1591

namespace ZenteVex
{
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class IEvoVoIPEvents_EventProvider : IEvoVoIPEvents_Event, System.IDisposable
    {
        /// <summary>
        /// Subscribes a handler by giving it its own sink helper and its own Advise cookie. Adding
        /// the same handler twice creates two helpers, so it is invoked once per subscription and
        /// needs two remove calls to be fully detached.
        /// </summary>
        public void add_OnConnectSuccess(IEvoVoIPEvents_OnConnectSuccessEventHandler handler)
        {
            // Locking the instance makes lazy initialization, the Advise call and the list update
            // one step. Without it, two first subscribers could both see a null connection point
            // and each run Init, and one lookup result would be overwritten.
            lock (this)
            {
                // The connection point is null before the first subscription and again after the
                // last removal released it, so this lookup runs in both cases and not only once
                // per object.
                if (null == m_ConnectionPoint)
                    Init();

                // Each helper gets only one delegate field set. The shared list can therefore mix
                // helpers for many events, and every remove method scans it looking at its own
                // field alone.
                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                // Advise returns the cookie that identifies this subscription on the connection
                // point. If Advise throws, the helper never reaches the list, while the connection
                // point and the empty list created by Init stay in place.
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                // The cookie is kept on the helper because Unadvise needs exactly this value
                // later. The delegate is assigned only after Advise has returned.
                helper.m_dwCookie = cookie;
                helper.m_OnConnectSuccessDelegate = handler;
                // From here on the list owns the helper and is the only record through which a
                // remove call can find this subscription and its cookie.
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes by delegate equality, which compares method and target. A different
        /// delegate instance wrapping the same method on the same object still matches. Handlers
        /// that were never added, and calls made before any subscription, change nothing.
        /// </summary>
        public void remove_OnConnectSuccess(IEvoVoIPEvents_OnConnectSuccessEventHandler handler)
        {
            lock (this)
            {
                // The list is null before the first add and after the connection point was
                // released, so removal at those times does nothing instead of failing.
                if (null != m_aEventSinkHelpers)
                {
                    // The count is taken before removal, so it includes the helpers of every event
                    // plus the one about to be removed.
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Helpers serving other events have this field null and are skipped. Only
                        // the first matching helper is removed, so one call undoes exactly one
                        // add.
                        if (null != helper.m_OnConnectSuccessDelegate && helper.m_OnConnectSuccessDelegate.Equals(handler))
                        {
                            // The helper leaves the list before Unadvise runs. If Unadvise throws,
                            // the helper is already gone from the list and the release check below
                            // is never reached.
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Disconnects only this helper, using the cookie Advise produced for
                            // it. Other subscriptions on the same connection point stay advised.
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            // Worked example: the list holds one OnConnectSuccess helper and one
                            // OnKicked helper. Removing this handler sees count 2, so 1 >= 2 is
                            // false and the connection point stays. A later removal of the
                            // OnKicked handler sees count 1 and releases it.
                            if (1 >= count)
                            { // no sinks left, so release connection point
                                // Drops the runtime callable wrapper reference obtained from
                                // FindConnectionPoint. The field is cleared on the next line so
                                // that no later call touches the released wrapper.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                // Clearing the list together with the connection point keeps both
                                // fields in step. The next add then sees a null connection point
                                // and Init recreates both.
                                m_aEventSinkHelpers = null;
                            }

                            // Leaving right after RemoveAt matters: the indexes past this point
                            // have shifted, and the captured count no longer matches the list.
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes through a new helper whose only set delegate is the OnConnectFailed one. The
        /// connection point is shared with every other event here, so this adds one more Advise on
        /// it rather than opening a separate connection.
        /// </summary>
        public void add_OnConnectFailed(IEvoVoIPEvents_OnConnectFailedEventHandler handler)
        {
            lock (this)
            {
                // Init runs only when no connection point is held. That is true before the first
                // add of any event and after the last helper of any event has been removed.
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnConnectFailedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Removal compares only the OnConnectFailed field. A handler subscribed to a different
        /// event is never removed by this call, even if it is the same delegate object.
        /// </summary>
        public void remove_OnConnectFailed(IEvoVoIPEvents_OnConnectFailedEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnConnectFailedDelegate && helper.m_OnConnectFailedDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            // The release depends on the total helper count, not on the number of
                            // OnConnectFailed helpers. If helpers for other events remain, the
                            // connection point is kept.
                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnConnectionLost subscriber without checking the handler. Removal skips helpers
        /// whose field is null, so a helper advised with a null handler is never matched by any
        /// remove call.
        /// </summary>
        public void add_OnConnectionLost(IEvoVoIPEvents_OnConnectionLostEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                // Advise assigns the cookie through the out parameter, replacing the 0 written
                // just before it.
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnConnectionLostDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// The scan runs from index 0 upward. With two equal OnConnectionLost handlers subscribed,
        /// the helper added first is unadvised first.
        /// </summary>
        public void remove_OnConnectionLost(IEvoVoIPEvents_OnConnectionLostEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnConnectionLostDelegate && helper.m_OnConnectionLostDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            // Example: if only this OnConnectionLost helper exists, count is 1,
                            // the condition holds, and the provider drops back to the state it had
                            // before any subscription.
                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The COM Advise call runs while the instance lock is held. Other threads subscribing or
        /// unsubscribing on this provider wait until Advise returns.
        /// </summary>
        public void add_OnAccepted(IEvoVoIPEvents_OnAcceptedEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnAcceptedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Removing a handler that was never added for OnAccepted walks the whole list without a
        /// match. The connection point and every helper are left untouched.
        /// </summary>
        public void remove_OnAccepted(IEvoVoIPEvents_OnAcceptedEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnAcceptedDelegate && helper.m_OnAcceptedDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            // Since count was read before RemoveAt, the value 1 here means the
                            // helper just removed was the last in the list.
                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The new helper is appended to the end, so list order is subscription order across all
        /// events, and the removal scan reaches older subscriptions first.
        /// </summary>
        public void add_OnKicked(IEvoVoIPEvents_OnKickedEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnKickedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes one OnKicked handler. The index stays valid only because the loop exits
        /// after its single RemoveAt instead of continuing to the captured count.
        /// </summary>
        public void remove_OnKicked(IEvoVoIPEvents_OnKickedEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnKickedDelegate && helper.m_OnKickedDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes an OnAddUser handler. On the first subscription Init calls
        /// FindConnectionPoint on the container given to the constructor, so that container must be
        /// present by then.
        /// </summary>
        public void add_OnAddUser(IEvoVoIPEvents_OnAddUserEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnAddUserDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Worked example: the list is [OnAddUser A, OnUpdateUser B, OnAddUser A]. Removing A
        /// matches index 0, and count 3 makes 1 &gt;= 3 false. The list becomes [B, A] and the
        /// connection point stays advised for both.
        /// </summary>
        public void remove_OnAddUser(IEvoVoIPEvents_OnAddUserEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnAddUserDelegate && helper.m_OnAddUserDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Registers an OnUpdateUser handler through a fresh helper. No existing helper is reused
        /// even if it already serves other events, so subscriptions stay one-to-one with Advise
        /// cookies.
        /// </summary>
        public void add_OnUpdateUser(IEvoVoIPEvents_OnUpdateUserEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnUpdateUserDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Undoes one add_OnUpdateUser call. The matching helper is taken out of the shared list
        /// and then unadvised with the cookie stored at subscription time.
        /// </summary>
        public void remove_OnUpdateUser(IEvoVoIPEvents_OnUpdateUserEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnUpdateUserDelegate && helper.m_OnUpdateUserDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Once Init has run, the same connection point serves every later subscription until the
        /// last helper is removed. This method performs the lookup only when it finds none held.
        /// </summary>
        public void add_OnRemoveUser(IEvoVoIPEvents_OnRemoveUserEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnRemoveUserDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// After this removes the last helper of any event, the provider is back in its
        /// just-constructed state. Only the container reference remains, and the next Init uses it.
        /// </summary>
        public void remove_OnRemoveUser(IEvoVoIPEvents_OnRemoveUserEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnRemoveUserDelegate && helper.m_OnRemoveUserDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnAddChannel handler. Init fills the list in the same locked step as the
        /// connection point, so after a successful Init the Add here always finds a list.
        /// </summary>
        public void add_OnAddChannel(IEvoVoIPEvents_OnAddChannelEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnAddChannelDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// The match uses Equals on the stored delegate. For a combined multicast handler this also
        /// compares invocation lists, so only an equal combined delegate removes a combined
        /// subscription.
        /// </summary>
        public void remove_OnAddChannel(IEvoVoIPEvents_OnAddChannelEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnAddChannelDelegate && helper.m_OnAddChannelDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes to OnUpdateChannel. The helper object is what the connection point was
        /// advised with, and the cookie returned here is the only key later used to cancel that
        /// advise.
        /// </summary>
        public void add_OnUpdateChannel(IEvoVoIPEvents_OnUpdateChannelEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnUpdateChannelDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// While the connection point is live but the handler is absent, this changes nothing. Only
        /// a match leads to Unadvise and, possibly, release.
        /// </summary>
        public void remove_OnUpdateChannel(IEvoVoIPEvents_OnUpdateChannelEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnUpdateChannelDelegate && helper.m_OnUpdateChannelDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Any exception from Init or Advise propagates to the caller of this add. The lock
        /// statement still releases the monitor on the way out.
        /// </summary>
        public void add_OnRemoveChannel(IEvoVoIPEvents_OnRemoveChannelEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnRemoveChannelDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Worked example: a single OnRemoveChannel helper is the whole list. Removing its handler
        /// reads count 1, unadvises the helper, releases the connection point and nulls both
        /// fields.
        /// </summary>
        public void remove_OnRemoveChannel(IEvoVoIPEvents_OnRemoveChannelEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnRemoveChannelDelegate && helper.m_OnRemoveChannelDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The handler passed here stays referenced by its helper, which the list keeps reachable,
        /// until a matching remove_OnCommandError call drops the helper.
        /// </summary>
        public void add_OnCommandError(IEvoVoIPEvents_OnCommandErrorEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnCommandErrorDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// If Unadvise throws here, the helper is already out of the list but the release step is
        /// skipped, because the exception leaves before the count check.
        /// </summary>
        public void remove_OnCommandError(IEvoVoIPEvents_OnCommandErrorEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnCommandErrorDelegate && helper.m_OnCommandErrorDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The only line that sets this method apart from the other add methods is the assignment
        /// to m_OnJoinedChannelDelegate. A matching remove must compare that same field, or its
        /// subscriptions could never be found.
        /// </summary>
        public void add_OnJoinedChannel(IEvoVoIPEvents_OnJoinedChannelEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnJoinedChannelDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// A list can exist and be empty, for example after Advise threw during an add. The count
        /// is then 0, the loop body never runs, and the connection point stays held.
        /// </summary>
        public void remove_OnJoinedChannel(IEvoVoIPEvents_OnJoinedChannelEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnJoinedChannelDelegate && helper.m_OnJoinedChannelDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Concurrent adds from several threads are serialized by the lock. Each one receives its
        /// own cookie and its own helper at the end of the list.
        /// </summary>
        public void add_OnChannelMessage(IEvoVoIPEvents_OnChannelMessageEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnChannelMessageDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Each subscribe and unsubscribe cycle performs one FindConnectionPoint lookup in Init and
        /// at most one ReleaseComObject call here, when the list empties.
        /// </summary>
        public void remove_OnChannelMessage(IEvoVoIPEvents_OnChannelMessageEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnChannelMessageDelegate && helper.m_OnChannelMessageDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes an OnUserMessage handler. The delegate field is set after Advise, so the
        /// helper is already connected when its handler is attached.
        /// </summary>
        public void add_OnUserMessage(IEvoVoIPEvents_OnUserMessageEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnUserMessageDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Only the first helper whose OnUserMessage delegate equals the argument is affected. Any
        /// later equal subscriptions remain advised and need further calls.
        /// </summary>
        public void remove_OnUserMessage(IEvoVoIPEvents_OnUserMessageEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnUserMessageDelegate && helper.m_OnUserMessageDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A new helper is created for every call, so N subscriptions to OnUserTalking cost N
        /// Advise calls on the shared connection point and N entries in the list.
        /// </summary>
        public void add_OnUserTalking(IEvoVoIPEvents_OnUserTalkingEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnUserTalkingDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes from OnUserTalking. Passing null never matches: stored delegates that are
        /// null are skipped, and Equals(null) on a non-null delegate is false.
        /// </summary>
        public void remove_OnUserTalking(IEvoVoIPEvents_OnUserTalkingEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnUserTalkingDelegate && helper.m_OnUserTalkingDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnUserStoppedTalking handler. If the connection point was released earlier, this
        /// call looks it up again through Init before advising.
        /// </summary>
        public void add_OnUserStoppedTalking(IEvoVoIPEvents_OnUserStoppedTalkingEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnUserStoppedTalkingDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// A helper for OnUserStoppedTalking is found only through its own field. Helpers for
        /// OnUserTalking or any other event never match here.
        /// </summary>
        public void remove_OnUserStoppedTalking(IEvoVoIPEvents_OnUserStoppedTalkingEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnUserStoppedTalkingDelegate && helper.m_OnUserStoppedTalkingDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes to OnHotKeyToggle. The helper joins the same list as every other event, so
        /// its presence alone keeps the connection point from being released by other removals.
        /// </summary>
        public void add_OnHotKeyToggle(IEvoVoIPEvents_OnHotKeyToggleEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnHotKeyToggleDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Example: with helpers [OnHotKeyToggle H, OnServerUpdate S], removing H reads count 2 and
        /// keeps the connection point. The list becomes [S].
        /// </summary>
        public void remove_OnHotKeyToggle(IEvoVoIPEvents_OnHotKeyToggleEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnHotKeyToggleDelegate && helper.m_OnHotKeyToggleDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnServerUpdate handler under the instance lock. The lock object is the provider
        /// itself, so any other code locking on this instance also contends with these calls.
        /// </summary>
        public void add_OnServerUpdate(IEvoVoIPEvents_OnServerUpdateEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnServerUpdateDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes one OnServerUpdate handler. The RemoveAt, Unadvise and optional release all
        /// happen inside the lock, so no add can slip in between them.
        /// </summary>
        public void remove_OnServerUpdate(IEvoVoIPEvents_OnServerUpdateEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnServerUpdateDelegate && helper.m_OnServerUpdateDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes to OnTestKeyToggle. The cookie from Advise is kept only on the helper; the
        /// provider has no other table from cookies to subscriptions.
        /// </summary>
        public void add_OnTestKeyToggle(IEvoVoIPEvents_OnTestKeyToggleEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnTestKeyToggleDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Scanning stops at the first match through break, so the loop never indexes past the
        /// shortened list after RemoveAt.
        /// </summary>
        public void remove_OnTestKeyToggle(IEvoVoIPEvents_OnTestKeyToggleEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnTestKeyToggleDelegate && helper.m_OnTestKeyToggleDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnBroadcastMessage handler. Advising happens before the helper enters the list,
        /// so a failed Advise leaves no unreachable entry behind.
        /// </summary>
        public void add_OnBroadcastMessage(IEvoVoIPEvents_OnBroadcastMessageEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnBroadcastMessageDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Removing an OnBroadcastMessage handler while other events are still subscribed keeps the
        /// connection point. Release happens only when this removal empties the whole list.
        /// </summary>
        public void remove_OnBroadcastMessage(IEvoVoIPEvents_OnBroadcastMessageEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnBroadcastMessageDelegate && helper.m_OnBroadcastMessageDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes to OnLoggedOut. Like the other add methods, it returns nothing; the caller
        /// detaches only by passing an equal delegate to the matching remove call.
        /// </summary>
        public void add_OnLoggedOut(IEvoVoIPEvents_OnLoggedOutEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnLoggedOutDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Equality is decided by the delegate's Equals, not by reference. A fresh delegate built
        /// from the same method and target as the subscribed one removes it.
        /// </summary>
        public void remove_OnLoggedOut(IEvoVoIPEvents_OnLoggedOutEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnLoggedOutDelegate && helper.m_OnLoggedOutDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnLeftChannel handler. The lazy Init check and the Advise share one critical
        /// section, so the connection point cannot be released between them by a concurrent remove.
        /// </summary>
        public void add_OnLeftChannel(IEvoVoIPEvents_OnLeftChannelEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnLeftChannelDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes one OnLeftChannel handler. When count is greater than 1, only the helper
        /// and its advise go away, and the shared connection point is left intact.
        /// </summary>
        public void remove_OnLeftChannel(IEvoVoIPEvents_OnLeftChannelEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnLeftChannelDelegate && helper.m_OnLeftChannelDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes to OnFileTransferBegin with a helper of its own. Its lifetime is independent
        /// of the OnFileTransferCompleted and OnFileTransferFailed subscriptions, which use
        /// separate helpers.
        /// </summary>
        public void add_OnFileTransferBegin(IEvoVoIPEvents_OnFileTransferBeginEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnFileTransferBeginDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Removing an OnFileTransferBegin handler leaves any file transfer completion or failure
        /// subscriptions advised, since those are stored in other helper fields.
        /// </summary>
        public void remove_OnFileTransferBegin(IEvoVoIPEvents_OnFileTransferBeginEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnFileTransferBeginDelegate && helper.m_OnFileTransferBeginDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnFileTransferCompleted handler. The first add of any event on a fresh or
        /// released provider pays for the connection point lookup; later adds only call Advise.
        /// </summary>
        public void add_OnFileTransferCompleted(IEvoVoIPEvents_OnFileTransferCompletedEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnFileTransferCompletedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Worked example: with helpers [Completed C, Completed C], the first call removes index 0
        /// with count 2 and keeps the connection. A second call removes the remaining helper with
        /// count 1 and releases it.
        /// </summary>
        public void remove_OnFileTransferCompleted(IEvoVoIPEvents_OnFileTransferCompletedEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnFileTransferCompletedDelegate && helper.m_OnFileTransferCompletedDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes to OnFileTransferFailed. Advise is called with the helper object, so the
        /// connection point holds its own reference to the helper until Unadvise.
        /// </summary>
        public void add_OnFileTransferFailed(IEvoVoIPEvents_OnFileTransferFailedEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnFileTransferFailedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// After a successful match, the helper is first dropped from the list, then unadvised, and
        /// only then is the release considered. That order leaves the list empty before the
        /// connection point is released.
        /// </summary>
        public void remove_OnFileTransferFailed(IEvoVoIPEvents_OnFileTransferFailedEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnFileTransferFailedDelegate && helper.m_OnFileTransferFailedDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnListCommandCompleted handler. The list is an untyped ArrayList, and every
        /// remove method casts its items back to IEvoVoIPEvents_SinkHelper, so only helpers are
        /// ever added to it.
        /// </summary>
        public void add_OnListCommandCompleted(IEvoVoIPEvents_OnListCommandCompletedEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnListCommandCompletedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes one OnListCommandCompleted handler. Nothing is returned, so callers cannot
        /// tell whether a match was found.
        /// </summary>
        public void remove_OnListCommandCompleted(IEvoVoIPEvents_OnListCommandCompletedEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnListCommandCompletedDelegate && helper.m_OnListCommandCompletedDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes to OnAddFile. Each call extends the shared list by exactly one helper, even
        /// when an equal handler is already subscribed.
        /// </summary>
        public void add_OnAddFile(IEvoVoIPEvents_OnAddFileEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnAddFileDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// The release condition uses the pre-removal count. 1 &gt;= count is true only for count
        /// 1, because the loop never runs when count is 0.
        /// </summary>
        public void remove_OnAddFile(IEvoVoIPEvents_OnAddFileEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnAddFileDelegate && helper.m_OnAddFileDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnRemoveFile handler. After a release, this call builds a new connection point
        /// and a new list; helpers from the earlier cycle are not carried over.
        /// </summary>
        public void add_OnRemoveFile(IEvoVoIPEvents_OnRemoveFileEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnRemoveFileDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes one OnRemoveFile handler. The cookie passed to Unadvise is the one stored
        /// when that particular helper was advised, never a cookie from another subscription.
        /// </summary>
        public void remove_OnRemoveFile(IEvoVoIPEvents_OnRemoveFileEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnRemoveFileDelegate && helper.m_OnRemoveFileDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes to OnUserAudioData through the same Advise path as every other event, with
        /// one helper and one cookie per call.
        /// </summary>
        public void add_OnUserAudioData(IEvoVoIPEvents_OnUserAudioDataEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnUserAudioDataDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Removing an OnUserAudioData handler touches only the first matching helper. The
        /// connection point is released only if that helper was the sole entry in the list.
        /// </summary>
        public void remove_OnUserAudioData(IEvoVoIPEvents_OnUserAudioDataEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnUserAudioDataDelegate && helper.m_OnUserAudioDataDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnUserLoggedIn handler. Init runs at most once per cycle because both the null
        /// check and the assignment happen under the lock.
        /// </summary>
        public void add_OnUserLoggedIn(IEvoVoIPEvents_OnUserLoggedInEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnUserLoggedInDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes one OnUserLoggedIn handler. If the list has already been dropped by an
        /// earlier release, the null check makes this a no-op.
        /// </summary>
        public void remove_OnUserLoggedIn(IEvoVoIPEvents_OnUserLoggedInEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnUserLoggedInDelegate && helper.m_OnUserLoggedInDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Subscribes to OnUserLoggedOut. This event has its own field on the helper, separate from
        /// the OnLoggedOut field used by add_OnLoggedOut.
        /// </summary>
        public void add_OnUserLoggedOut(IEvoVoIPEvents_OnUserLoggedOutEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnUserLoggedOutDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Only helpers whose OnUserLoggedOut field is set can match. An OnLoggedOut subscription
        /// with the same delegate is left in place.
        /// </summary>
        public void remove_OnUserLoggedOut(IEvoVoIPEvents_OnUserLoggedOutEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnUserLoggedOutDelegate && helper.m_OnUserLoggedOutDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an OnSoundDeviceError handler, the last event pair here. It follows the same lazy
        /// Init, Advise, store cookie, store delegate and append order as every add above.
        /// </summary>
        public void add_OnSoundDeviceError(IEvoVoIPEvents_OnSoundDeviceErrorEventHandler handler)
        {
            lock (this)
            {
                if (null == m_ConnectionPoint)
                    Init();

                IEvoVoIPEvents_SinkHelper helper = new IEvoVoIPEvents_SinkHelper();
                int cookie = 0; m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                helper.m_OnSoundDeviceErrorDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Unsubscribes one OnSoundDeviceError handler. The scan, single removal, Unadvise by
        /// cookie and release-on-empty follow the same steps as every remove method above.
        /// </summary>
        public void remove_OnSoundDeviceError(IEvoVoIPEvents_OnSoundDeviceErrorEventHandler handler)
        {
            lock (this)
            {
                if (null != m_aEventSinkHelpers)
                {
                    int count = m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        IEvoVoIPEvents_SinkHelper helper = (IEvoVoIPEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (null != helper.m_OnSoundDeviceErrorDelegate && helper.m_OnSoundDeviceErrorDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);

                            if (1 >= count)
                            { // no sinks left, so release connection point
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }

                            break;
                        }
                    }
                }
            }
        }

        // Private part
        void Init()
        {
            // Looks up the connection point for the sink interface on the stored container and
            // starts an empty helper list. Callers run this only under the lock and only when
            // m_ConnectionPoint is null.
            IConnectionPoint point = null; 
            // The identifier of the outgoing interface whose connection point is requested. The
            // source object must expose a connection point for it, or FindConnectionPoint fails
            // and no event can be subscribed.
            System.Guid sinkId = new System.Guid(0x7c7d1d80, 0xe51f, 0x4cfc, 0xae, 0x12, 0x92, 0x91, 0x0b, 0x50, 0x3b, 0x73);
            // A failing HRESULT from FindConnectionPoint surfaces as an exception. The fields
            // below are assigned only after it returns, so the provider stays without a connection
            // point and the next add tries again.
            m_ConnectionPointContainer.FindConnectionPoint(ref sinkId, out point);

            // From here until the last removal, this one connection point serves every event
            // subscription of the provider.
            m_ConnectionPoint = point;
            // A new empty list pairs with the new connection point. Init runs only when the
            // connection point is null, which is also when any earlier list was dropped.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Keeps the source object as a connection point container and does nothing else. The cast
        /// throws InvalidCastException if the object does not implement IConnectionPointContainer,
        /// and no COM connection is made until the first add call.
        /// </summary>
        public IEvoVoIPEvents_EventProvider(object ConnectionPointContainer)
        {
            // Assigned once and never cleared. Every later Init call, including those after a
            // release, queries this same container.
            m_ConnectionPointContainer = (IConnectionPointContainer)ConnectionPointContainer;
        }

        /// <summary>
        /// Runs the object's finalization logic at once through a virtual Finalize call, then stops
        /// the garbage collector from running it again. The body itself unadvises no helper and
        /// releases no connection point; whatever Finalize does for this runtime type is all the
        /// cleanup Dispose performs.
        /// </summary>
        public void Dispose()
        {
            // C# does not allow a direct Finalize call; reflection invokes it virtually instead.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // Placed after the Finalize call so that, once that logic has run, the garbage
            // collector does not finalize this instance a second time.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The source object seen through IConnectionPointContainer. It is set by the constructor
        /// and used only by Init.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds IEvoVoIPEvents_SinkHelper items for every event in subscription order. It is null
        /// whenever m_ConnectionPoint is null, and the add and remove methods touch it only under
        /// lock(this).
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Shared by all subscriptions. It is non-null from a successful Init until the removal
        /// that empties the helper list, which releases and clears it.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
    }
}
#pragma warning restore 1591
