/*
 * Raises disconnectionevent when the internet stays unreachable for 30 seconds after an OS network
 * change. StartNetworkMonitoring subscribes the shared instance. Each change probes a web address;
 * a failure starts a waiter thread on a shared AutoResetEvent, and a later successful probe sets
 * that event to cancel the notification.
 */
using System;
using System.Net;
using System.Threading;

namespace LorveVio.SharedComponent
{
    public class NetworkMonitor
    {

        public delegate void NetworkDisconnectionHandler();
        public event NetworkDisconnectionHandler disconnectionevent;
        private static NetworkMonitor _instance = null;
        private static object _locker = new Object();
        /// <summary>
        /// True while a waiter thread runs, so one outage starts at most one waiter.
        /// </summary>
        static bool threadcheckeractive = false;

        public static NetworkMonitor getInstance()
        {
            if (_instance == null)
            {
                _instance = new NetworkMonitor();
            }
            return _instance;
        }

        private NetworkMonitor()
        {

        }

        public void StartNetworkMonitoring()
        {
            System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged += new System.Net.NetworkInformation.NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
        }


         static AutoResetEvent eventinternetconnectionfound = new AutoResetEvent(false);
        
        private void ThreadProc()
        {            
            lock (_locker)
            {
                threadcheckeractive = true;
            }
            // False means no successful probe set the event within 30 000 ms, so subscribers are
            // told the connection is lost.
            var reconnected = eventinternetconnectionfound.WaitOne(30 * 1000);
            if ((reconnected == false) && (disconnectionevent != null))
                disconnectionevent();
            lock (_locker)
            {
                threadcheckeractive = false;
            }


        }

        public static Boolean CheckForInternetConnection()
        {
            try
            {
                // Any exception while opening the response counts as no connection.
                using (var client = new WebClient())
                using (client.OpenRead("http://www.google.com"))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        private void NetworkChange_NetworkAvailabilityChanged(object sender, System.Net.NetworkInformation.NetworkAvailabilityEventArgs e)
        {

            if (!CheckForInternetConnection())
            {
               
                    lock (_locker)
                {
                    if (threadcheckeractive)
                    {
                        return;
                    }
                }
                // Clears a signal left by an earlier reconnect that no waiter consumed, so the new
                // waiter does not return at once.
                eventinternetconnectionfound.Reset();
                Thread t = new Thread(new ThreadStart(ThreadProc));
                t.Start();
            }
            else
            {
                eventinternetconnectionfound.Set();
            }




        }

    }
}
