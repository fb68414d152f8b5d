/*
 * Queues events for an ActiveX simulation control and sends them one at a time, waiting for an
 * acknowledgement before sending the next. Callers enqueue through the SendEventToEon overloads. A
 * one-shot send timer then calls DoSend, which dequeues under a lock shared by all instances,
 * calls SendEvent and arms a timeout timer. The control's OnEvent handler treats a "WEBEventsDone"
 * node as the acknowledgement, stops the timeout and restarts the send timer for the next event.
 * If the timeout fires first, DoSend decides from the event's send mode whether to move on.
 * Nothing is sent until the control raises OnStartComplete.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using log4net;
using Alvavel.Libs.TalmeZoLib.Properties;

namespace Alvavel.Libs.TalmeZoLib
{
    public class EONEventStateMachine
    {
        /// <summary>
        /// Retry limit for AT_LEAST_ONE events after a timeout. Because _currentTry is reset to 0
        /// on every dequeue, a value of 0 makes each timeout advance straight to the next queued
        /// event.
        /// </summary>
        private const int MAXTRY = 0;
        
        private static readonly ILog log = LogManager.GetLogger(
        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        private AxQuavoTro.AxControl2 _TalmezoControl;
        ConcurrentQueue<EonEvent> _EonQueue;
        /// <summary>
        /// One-shot trigger for DoSend. Its Interval is never set, so it keeps the
        /// System.Timers.Timer default of 100 ms.
        /// </summary>
        private System.Timers.Timer _sendtimer = new System.Timers.Timer();
        /// <summary>
        /// Armed after each send. Its interval comes from Settings.Default.SendEventTimeout, whose
        /// default is 5000 ms.
        /// </summary>
        private System.Timers.Timer _timeouttimer = new System.Timers.Timer();
        /// <summary>
        /// True from a successful SendEvent until the acknowledgement or the timeout. While it is
        /// true, DoSend sends nothing.
        /// </summary>
        private bool _IsWaitingForReply;
        /// <summary>
        /// Set by OnStartComplete and cleared when DoSend finds the control gone. The
        /// SendEventToEon overloads start the send timer only while it is true.
        /// </summary>
        private bool _IsReady;
        /// <summary>
        /// Event most recently dequeued. TryDequeue on an empty queue sets it to null, which the
        /// timeout path treats as nothing to keep.
        /// </summary>
        private EonEvent _currentEvent;
        private int _currentTry;

        /// <summary>
        /// Static, so DoSend calls from every instance and from both timers are serialized by one
        /// lock.
        /// </summary>
        private static object sendLock = new object();

        /// <summary>
        /// Keeps the control reference, subscribes to its OnEvent and OnStartComplete events and
        /// wires both timers. The ref modifier does not change what is stored.
        /// </summary>
        public EONEventStateMachine(ref AxQuavoTro.AxControl2 talmezo)
        {
            log.Debug("Start EonEventStateMachine. Timeout is " + Settings.Default.SendEventTimeout);
            this._TalmezoControl = talmezo;
            talmezo.OnEvent += new AxQuavoTro._IControlEvent_OnEventEventHandler(this.talmezo_OnEvent);
            talmezo.OnStartComplete += new System.EventHandler(this.talmezo_OnStartComplete);

            _sendtimer.Elapsed += new System.Timers.ElapsedEventHandler(_sendtimer_Elapsed);
            _sendtimer.AutoReset = false;
           
            _timeouttimer.Elapsed += new System.Timers.ElapsedEventHandler(_timeouttimer_Elapsed);
            _timeouttimer.Interval = Settings.Default.SendEventTimeout;
            
            _sendtimer.AutoReset = false;
            _EonQueue = new ConcurrentQueue<EonEvent>();
            
        }

        /// <summary>
        /// Runs on a thread-pool thread when no acknowledgement arrived in time. The wait flag must
        /// be cleared first, because DoSend sends nothing while it is set. Passing true selects the
        /// timeout path in DoSend.
        /// </summary>
        void _timeouttimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            log.Debug("Timeout when sending event to EON.");
            _timeouttimer.Stop();
            _IsWaitingForReply = false;
            DoSend(true);
        }

        private void SetAndSend()
        {
            _timeouttimer.Stop();
            _IsWaitingForReply = false;
            DoSend(false);
        }

        /// <summary>
        /// Fires once per Start. Events queued before the engine is ready stay queued until
        /// OnStartComplete starts this timer.
        /// </summary>
        void _sendtimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _sendtimer.Stop();
            if (_IsReady == true)
            {
                DoSend(false);
            }

        }

    
        /// <summary>
        /// Marks the engine ready and starts the send timer, which sends the first event queued so
        /// far.
        /// </summary>
        void talmezo_OnStartComplete(object sender, System.EventArgs e)
        {
            log.Debug("EON Simulation Engine is started successfully");
            _IsReady = true;
            // start timer
            _sendtimer.Start();
        }

        ~EONEventStateMachine() {
            _sendtimer.Stop();
            _sendtimer.Close();
            _sendtimer = null;
        }

        /// <summary>
        /// Handles every event the control raises. Senders that are null, disposed or being
        /// disposed are ignored.
        /// </summary>
        void talmezo_OnEvent(object sender, AxQuavoTro._IControlEvent_OnEventEvent e)
        {
            AxQuavoTro.AxControl2 thisEon = (AxQuavoTro.AxControl2)sender;

            if (thisEon == null)
            {
                return;
            }
            else if (thisEon.IsDisposed == true)
            {
                return;
            }
            else if (thisEon.Disposing == true)
            {
                return;
            }

            // A "WEBEventsDone" node acknowledges the last send; any other node name is ignored.
            if (e.bstrNodeName == "WEBEventsDone")
            {
                log.Debug("Receive acknowledgement from EON");
                _timeouttimer.Stop();
                _IsWaitingForReply = false;
               // Sending resumes through the send timer rather than through a direct DoSend call,
               // so the next event goes out on a timer thread once the interval elapses.
               _sendtimer.Start();
            }
        }

        /// <summary>
        /// Enqueues a value with the default AT_LEAST_ONE mode. It returns without queuing if the
        /// control is null, disposed or being disposed. Before the engine is ready, the event is
        /// queued but the timer is not started.
        /// </summary>
        public void SendEventToEon(Object eventValue)
        {
            if (_TalmezoControl == null)
            {
                return;
            }
            else if (_TalmezoControl.IsDisposed == true)
            {
                return;
            }
            else if (_TalmezoControl.Disposing == true)
           {
                return;
            }

            // Somehow the eon control will lose focus and then input event will be sent to other applications
            // try to set focus before sending event
            try
            {
                _TalmezoControl.Focus();
            }
            catch { }

            EonEvent e = new EonEvent(eventValue);
            _EonQueue.Enqueue(e);

            if (_IsReady == true)
            {
                // start timer
                _sendtimer.Start();
            }
        }

        /// <summary>
        /// Works like the single-argument overload, but true selects AT_LEAST_ONE and false selects
        /// AT_MOST_ONE.
        /// </summary>
        public void SendEventToEon(Object eventValue, bool IsSendAtLeaseOnce)
        {
            if (_TalmezoControl == null)
            {
                return;
            }
            else if (_TalmezoControl.IsDisposed == true)
            {
                return;
            }
            else if (_TalmezoControl.Disposing == true)
            {
                return;
            }

            // Somehow the eon control will lose focus and then input event will be sent to other applications
            // try to set focus before sending event
            try
            {
                _TalmezoControl.Focus();
            }
            catch { }

            EonEvent e;
            if (IsSendAtLeaseOnce)
            {
                e = new EonEvent(eventValue, SENDMODE.AT_LEAST_ONE);
            }
            else
            {
                e = new EonEvent(eventValue, SENDMODE.AT_MOST_ONE);
            }

            _EonQueue.Enqueue(e);

            if (_IsReady == true)
            {
                // start timer
                _sendtimer.Start();
            }
        }
        /// <summary>
        /// String counterpart of the object overload. A string argument binds here, and the event
        /// gets AT_LEAST_ONE mode.
        /// </summary>
        public void SendEventToEon(String eventValueStr)
        {
            if (_TalmezoControl == null)
            {
                return;
            }
            else if (_TalmezoControl.IsDisposed == true)
            {
                return;
            }
            else if (_TalmezoControl.Disposing == true)
            {
                return;
            }

            // Somehow the eon control will lose focus and then input event will be sent to other applications
            // try to set focus before sending event
            try
            {
                _TalmezoControl.Focus();
            }
            catch { }

            EonEvent e = new EonEvent(eventValueStr);
            _EonQueue.Enqueue(e);

            if (_IsReady == true)
            {
                // start timer
                _sendtimer.Start();
            }
        }

        public void SendEventToEon(String eventValueStr, bool IsSendAtLeaseOnce)
        {
            if (_TalmezoControl == null)
            {
                return;
            }
            else if (_TalmezoControl.IsDisposed == true)
            {
                return;
            }
            else if (_TalmezoControl.Disposing == true)
            {
                return;
            }

            // Somehow the eon control will lose focus and then input event will be sent to other applications
            // try to set focus before sending event
            try
            {
                _TalmezoControl.Focus();
            }
            catch { }

            EonEvent e;
            if (IsSendAtLeaseOnce)
            {
                e = new EonEvent(eventValueStr, SENDMODE.AT_LEAST_ONE);
            }
            else
            {
                e = new EonEvent(eventValueStr, SENDMODE.AT_MOST_ONE);
            }

            _EonQueue.Enqueue(e);

            if (_IsReady == true)
            {
                // start timer
                _sendtimer.Start();
            }
        }

        /// <summary>
        /// Sends at most one event per call, under sendLock. A false argument, as from the send
        /// timer, always dequeues the next event. A true argument, from the timeout, first decides
        /// whether the current event is replaced.
        /// </summary>
        private void DoSend(bool _isSignalFromTimer)
        {
            lock(sendLock) 
            {
                if (_IsWaitingForReply == false)
                {
                    try
                    {
                        bool result = false;
                        // step 1, deque an event
                        if (_isSignalFromTimer == true)
                        {
                            // Dequeues when there is no current event, when the event is
                            // AT_MOST_ONE, or when an AT_LEAST_ONE event has used MAXTRY retries.
                            // For example, with MAXTRY 0 and _currentTry 0, an AT_LEAST_ONE event
                            // is replaced as well.
                            if ((_currentEvent == null) || (_currentEvent.Mode == SENDMODE.AT_MOST_ONE) || (_currentEvent.Mode == SENDMODE.AT_LEAST_ONE && _currentTry == MAXTRY))
                            {
                                _currentTry = 0;
                                result = _EonQueue.TryDequeue(out _currentEvent);
                            }
                            else 
                            {
                                _currentTry++;
                            }
                        }
                        else
                        {
                            _currentTry = 0;
                            result = _EonQueue.TryDequeue(out _currentEvent);
                        }

                        // False when the queue was empty. Nothing is sent and no timeout is armed,
                        // so the next SendEventToEon call restarts sending.
                        if (result == true)
                        {
                            // step 2, send
                            log.Debug("Send event to EON: " + _currentEvent.EventString.ToString());
                            // A local is needed because SendEvent takes the value by ref, and a
                            // property cannot be passed that way.
                            Object valueSent = _currentEvent.EventString;
                            if (_TalmezoControl != null && _TalmezoControl.Disposing == false && _TalmezoControl.IsDisposed == false)
                            {
                                _TalmezoControl.SendEvent("WEBEvents", ref valueSent);
                                // Blocks further sends until OnEvent acknowledges or the timeout
                                // timer fires.
                                _IsWaitingForReply = true;
                                log.Debug("Event Sent!");

                                _timeouttimer.Start();
                                // step 3, set timeout timer
                                // once receive reply from eon, the timeout timer will be stopped and a new event will start be processed
                            }
                            else 
                            {
                                // The control is gone, so this instance stops for good. With
                                // _TalmezoControl null, every later SendEventToEon returns early.
                                // This event and the drained ones are never sent.
                                _IsWaitingForReply = false;
                                _timeouttimer.Stop();
                                _IsReady = false;
                                _TalmezoControl = null;
                                while (_EonQueue.IsEmpty == false) 
                                {
                                    _EonQueue.TryDequeue(out _currentEvent);
                                }
                            }

                        }
                        // step 4 when replied, process next event
                    }
                    catch (System.InvalidOperationException)
                    {
                        // just let it go
                    }
                    catch (Exception ex) {
                        // InvalidOperationException is dropped without logging; other exceptions
                        // are logged. In both cases the lock is released and the state stays as it
                        // was when the exception was thrown.
                        log.Error("Get issue when send event to EON",ex);
                    }

                }
                else
                {
                    // A send timer tick during a pending reply only logs. The acknowledgement or
                    // the timeout resumes sending.
                    log.Debug("Still waiting for reply from EON");
                }
            }
        }



    }



    /// <summary>
    /// Decides what a timeout does to the current event. AT_MOST_ONE always moves on, and
    /// AT_LEAST_ONE may be kept while _currentTry is below MAXTRY.
    /// </summary>
    enum SENDMODE
    {
        AT_MOST_ONE,
        AT_LEAST_ONE
    }

    /// <summary>
    /// Queue entry that pairs the payload handed to SendEvent with its send mode.
    /// </summary>
    class EonEvent
    {
        private Object _EventString;
        private SENDMODE _Mode;
        /// <summary>
        /// The single-argument constructors default to AT_LEAST_ONE.
        /// </summary>
        public EonEvent(object eventstring)
        {
            _Mode = SENDMODE.AT_LEAST_ONE;
            _EventString = eventstring;
        }

        public EonEvent(String eventstring)
        {
            _Mode = SENDMODE.AT_LEAST_ONE;
            _EventString = eventstring;
        }

        public EonEvent(object eventtring, SENDMODE mode)
        {
            _Mode = mode;
            _EventString = eventtring;
        }

        public EonEvent(String eventtring, SENDMODE mode)
        {
            _Mode = mode;
            _EventString = eventtring;
        }

        /// <summary>
        /// Holds the payload as an object, whether it was built from a string or from any other
        /// value.
        /// </summary>
        public Object EventString
        {
            get
            {
                return _EventString;
            }
            set
            {
                _EventString = value;
            }
        }

        internal SENDMODE Mode
        {
            get
            {
                return _Mode;
            }
            set
            {
                _Mode = value;
            }
        }


    }


}
