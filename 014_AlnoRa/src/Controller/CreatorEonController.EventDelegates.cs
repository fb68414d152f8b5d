/*
 * Declares the delegate signatures this controller uses for its notifications and manages one
 * snapshot timer that waits for a thumbnail file to appear. GetTimer replaces any existing timer
 * with a fresh, stopped one bound to a file path. Once a caller starts it, each tick checks for
 * the file. When the file is found, the tick stops the timer, hands the path to SetSnapshotURL on
 * the UI thread and then calls ThumbnailCreated.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using AlnoRa.Model.Media;
using Alvavel.Libs.SceneFileManager;
using EONWiki = LorveVio.SharedComponent.Model.Media.EONWiki;
using EONQWiki = LorveVio.SharedComponent.Model.Media.EONQWiki;
using LorveVio.SharedComponent.Model.Media;

namespace AlnoRa.Controller
{
    public partial class CreatorEonController
    {
        public delegate void FileSavedHandler(bool val,  EoSInformation eosInfo);
        public delegate void FileOpenedHandler(bool val);
        public delegate void ThumbnailCreatedHandler();
        public delegate void LockPlanHandler(bool val);
        public delegate void IsShowGridHandler(bool val);
        public delegate void IsWaitingForObjectLoadedHandler(bool val);
        public delegate void AudioLoadRequestedHandler(EONAudio audio);
        public delegate void PresentationLoadRequestedHandler(EONPresentation pre);
        public delegate void VideoLoadRequestedHandler(EONVideo vid);
        public delegate void WikiLoadRequestedHandler(EONWiki wiki);
        public delegate void QWikiLoadRequestedHandler(EONQWiki qwiki);
        public delegate void HyperlinkLoadRequestedHandler(EONHyperlink hyperlink);
        public delegate void GateUpdateRequestHandler(string url);
        public delegate void AddGateRequestHandler();
        public delegate void EditVirtualTourPlanHandler();
        public delegate void ObjectAddedHandler();
        public delegate void ObjectRemovedHandler();

        /// <summary>
        /// Holds at most one snapshot timer; GetTimer replaces it and the callback clears it.
        /// </summary>
        private System.Threading.Timer _SnapshotTimer;

        /// <summary>
        /// Both timeouts are Infinite, so the returned timer does not fire until a caller sets a
        /// due time with Change. Any earlier timer is disposed first, so only the latest path is
        /// watched.
        /// </summary>
        private System.Threading.Timer GetTimer(string path)
        {
            if (_SnapshotTimer == null)
            {
                _SnapshotTimer = new System.Threading.Timer(this.TimerEslapseCallback, path,
                                                  System.Threading.Timeout.Infinite,
                                                  System.Threading.Timeout.Infinite);
            }
            else
            {
                _SnapshotTimer.Dispose();
                _SnapshotTimer = null;

                _SnapshotTimer = new System.Threading.Timer(this.TimerEslapseCallback, path,
                                                  System.Threading.Timeout.Infinite,
                                                  System.Threading.Timeout.Infinite);
            }
            return _SnapshotTimer;
        }

        public void TimerEslapseCallback(object pathobj)
        {
            // Serializes ticks so two overlapping callbacks cannot both dispose the timer and
            // raise the notification.
            lock (this)
            {
                var snapshotFilePath = (String)pathobj;
                // When the file is not there yet nothing changes, so a periodic schedule set by
                // the caller tries again on the next tick.
                if (File.Exists(snapshotFilePath))
                {
                    _SnapshotTimer.Dispose();
                    _SnapshotTimer = null;
                    Thread.Sleep(500);
                    // Invoke blocks this timer thread until SetSnapshotURL finishes on the UI
                    // dispatcher, so ThumbnailCreated is called only after it.
                    Application.Current.Dispatcher.Invoke(
                        new Action<string>(SetSnapshotURL), snapshotFilePath);

                    //Raise the event
                    ThumbnailCreated();
                }
            }
        }
    }
}
