/*
 * Loads scene objects described by XML nodes into an EON controller, sending some at once and
 * others as their files finish downloading. The constructor counts both node lists into an
 * expected total. StartDownloadContent starts one thread per node to fetch its files. A thread
 * that succeeds appends its node to the ready list, and one that fails lowers the total instead.
 * LoadInitialObjects sends the ready nodes as one batch file. Repeated LoadNextObject calls then
 * send one node each, blocking on a shared signal until a download thread supplies the next node.
 */
using BribeNor.UI.SharedComponent.Controller;
using BribeNor.UI.SharedComponent.EON;
using BribeNor.UI.SharedComponent.Ultility;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace LorveVio.SharedComponent
{
    public class EonContentLoader
    {
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private EONEventStateMachine _EonEventSender;
        /// <summary>
        /// Nodes ready to send, in the order they became ready. Download threads append to it, and
        /// objectposition indexes into it.
        /// </summary>
        private List<XmlNode> objectstoloadimmediately;
        private List<XmlNode> objectstodownload;
        /// <summary>
        /// Guards objectstoloadimmediately and totalnumobjects, which download threads change while
        /// the loading methods read them.
        /// </summary>
        object locker = new object();
        /// <summary>
        /// Guards currentdownloadingobjects so that exactly one thread claims each source URL.
        /// </summary>
        object lockaccessdownload = new object();
        /// <summary>
        /// Set by every download thread when it ends, whether it succeeded or failed, to wake a
        /// LoadNextObject call that is waiting for a new node.
        /// </summary>
        AutoResetEvent finisheddownload = new AutoResetEvent(false);
        /// <summary>
        /// Index of the next node to send, which is also the number of nodes already sent.
        /// </summary>
        private int objectposition;
        /// <summary>
        /// Starts as the sum of both list sizes, less one for each failed download. Example: 2
        /// immediate and 3 to download give 5, and one failed download leaves 4.
        /// </summary>
        private int totalnumobjects;
        public bool loadedallobjects;
        /// <summary>
        /// Maps each source URL to an event that is set once its first download attempt ends.
        /// Entries are never removed, so a later request for the same URL finds the event already
        /// set and only checks the file on disk.
        /// </summary>
        HybridDictionary currentdownloadingobjects = new HybridDictionary();
        public bool someobjectnotdownloaded;
        /// <summary>
        /// Temporary XML file last sent to EON. It is deleted before the next one is written, or
        /// when loading completes.
        /// </summary>
        string pathprevtempfile;
        

        /// <summary>
        /// Either list may be null, and a null list adds nothing to the total.
        /// </summary>
        public EonContentLoader(EONEventStateMachine _ex, List<XmlNode> objectstoloadimmediately, List<XmlNode> objectstodownload)
        {
            _EonEventSender = _ex;
            if (objectstoloadimmediately != null)
                totalnumobjects += objectstoloadimmediately.Count;
            if (objectstodownload != null)
                totalnumobjects += objectstodownload.Count;
            this.objectstodownload = objectstodownload;
            this.objectstoloadimmediately = objectstoloadimmediately;
        }

        public void StartDownloadContent()
        {
            if (objectstodownload == null)
                return;
            // One thread per node, none joined. Completion is observed only through
            // finisheddownload and the ready list.
            foreach (var downloadobject in objectstodownload)
            {
                var downloadthread = new Thread(DownloadThread);
                downloadthread.Start(downloadobject);
            }
        }

        void ValidateNode(XmlNode node)
        {
            // The flag passed by reference to the three validators is not read afterwards.
            bool temp = false;
            EoSFile.ValidateAudio(node, ref temp);
            EoSFile.ValidateVideo(node, ref temp);
            EoSFile.ValidatePresentation(node, ref temp);
        }

        private void DownloadThread(Object obj)
        {
            bool error = false;
            XmlNode node = (XmlNode)obj;
            // Gate prototype nodes queue no files and skip the download loop, so they count as
            // downloaded and go straight to the ready list.
            bool isGatePrototype = EoSFile.IsGatePrototype(node);

            try
            {
                Queue<ContentDownloadRequest> filestodownload = new Queue<ContentDownloadRequest>();
                //skip processing on special case gates
                if (!isGatePrototype)
                {
                    try
                    {
                        // If the EoP entry cannot be queued, nothing else is queued and the node
                        // is treated as failed.
                        EoSFile.CheckEoPAndAddToQueue(node, filestodownload);
                    }
                    catch (Exception ex)
                    {
                        log.Debug("Error adding eop to download queue! " + ex);
                        error = true;
                    }

                    if (!error)
                    {
                        EoSFile.CheckThumbnailAndAddToQueue(node, filestodownload);
                        EoSFile.CheckAudioAndAddToQueue(node, filestodownload);
                        EoSFile.ChechVideoAndAddToQueue(node, filestodownload);
                        EoSFile.ChecPresentationAndAddToQueue(node, filestodownload);
                    }
                }

                while (!error && filestodownload.Count != 0)
                {
                    if (isGatePrototype) break;
                    ContentDownloadRequest request = filestodownload.Dequeue();
                    log.Debug("downloading Source url is " + request.SourceURLPath + " destination " + request.DestinationPath);
                    ManualResetEvent objectlocker = null;
                    bool issourcedownloaded = false;
                    // The first thread to see a URL registers an event and downloads it. Any other
                    // thread with the same URL waits on that event instead of downloading again.
                    lock (lockaccessdownload)
                    {

                        objectlocker = (ManualResetEvent)currentdownloadingobjects[request.SourceURLPath];
                        if (objectlocker == null)
                        { 
                            objectlocker = new ManualResetEvent(false);
                            currentdownloadingobjects.Add(request.SourceURLPath, objectlocker);
                            issourcedownloaded = true;
                        }
                    }

                    if (issourcedownloaded)
                    {
                        try
                        {
                            EoSFile.DownloadFile(request.DestinationPath, request.SourceURLPath);
                            // Only image downloads are checksum-checked. A mismatch deletes the
                            // file and fails the node.
                            if ((request.Type == ContentType.IMAGE) && (!DownloadValidator.ValidateChecksum(request.DestinationPath, request.SourceURLPath)))
                            {
                                try
                                {
                                    if (File.Exists(request.DestinationPath))
                                        File.Delete(request.DestinationPath);
                                    error = true;
                                }
                                catch { }
                            }
                            if (request.Type == ContentType.IMAGE && request.ContentID != -1)
                                EEPortalServices.IncreaseContentDownloadCount(1, request.ContentID);
                            if (request.Type == ContentType.PRESENTATION)
                            {
                                // A presentation is unpacked into a folder under PresentationsPath
                                // named after the downloaded file without its extension.
                                EoSFile.UnpackagePresentation(request.DestinationPath, Path.Combine(Configurations.PresentationsPath, Path.GetFileNameWithoutExtension(request.DestinationPath)));
                            }
                        }
                        catch (Exception ex2)
                        {
                            // Any failure removes the partial file, but only an image failure
                            // fails the node. A failed audio, video or presentation download still
                            // lets the node load.
                            if (File.Exists(request.DestinationPath))
                                File.Delete(request.DestinationPath);
                            if (request.Type == ContentType.IMAGE)
                                error = true;

                            log.Debug("Unable to process download job " + ex2);

                        }
                        // Set in every outcome so waiting threads do not block forever. They judge
                        // success by whether the file exists.
                        objectlocker.Set();
                    }
                    else
                    {
                        // Waits for the thread that owns this URL. A missing file afterwards fails
                        // the node only for images.
                        objectlocker.WaitOne();
                        if (!File.Exists(request.DestinationPath))
                        {
                            if (request.Type == ContentType.IMAGE)
                                error = true;
                        }

                    }
                    // The first failed file stops the rest of this node's queue.
                    if (error)
                        break;
                }
            }
            catch (Exception ex)
            {
                log.Debug("Exception occurred when downloading object " + ex);
                error = true;
            }
            //append our node to list of objects to load....
            if (!error)
            {
                lock (locker)
                {
                    objectstoloadimmediately.Add(node);
                }
            }
            else
            {
                // A failed node is dropped from the total so LoadNextObject does not wait for it.
                someobjectnotdownloaded = true;
                lock (locker)
                {
                    totalnumobjects--;
                }
            }

            // Signalled after the list or total has been updated, so a woken waiter sees the
            // change.
            finisheddownload.Set();

        }

        /// <summary>
        /// Sends an already written batch file and sets the position to the number of nodes it
        /// holds, so LoadNextObject resumes after them.
        /// </summary>
        public void LoadInitialObjects(string xmlpath, int initialcount)
        {
            _EonEventSender.SendEventToEon("BatchLoadObjects=" + xmlpath);
            objectposition = initialcount;
        }



        public void LoadInitialObjects()
        {
            // With no ready nodes, nothing is sent and the position is left unchanged.
            if (objectstoloadimmediately.Count == 0)
                return;


            int numobjects = 0;

            string location = null;
            string path = Path.GetTempPath() + Path.GetRandomFileName() + ".xml";
            XmlDocument root = new XmlDocument();
            XmlDeclaration declaration = root.CreateXmlDeclaration("1.0", null, null);
            root.AppendChild(declaration);
            XmlElement objectnode = root.CreateElement("objects");
            root.AppendChild(objectnode);
            // The lock keeps download threads from appending while the list is walked. A node that
            // fails to import or validate is still counted, so with 3 ready nodes and one failing,
            // 2 are written and objectposition grows by 3.
            lock (locker)
            {
                while (numobjects < objectstoloadimmediately.Count)
                {
                    try
                    {
                        XmlNode currentobject = objectstoloadimmediately[numobjects];
                        XmlNode impobject = root.ImportNode(currentobject, true);
                        ValidateNode(impobject);
                        objectnode.AppendChild(impobject);
                    }
                    catch (Exception ex)
                    {
                        log.Debug("Error writing xml of object" + ex);
                    }
                    numobjects++;
                    objectposition++;
                }
            }



            var settings = new XmlWriterSettings();
            settings.Indent = true;

            using (var writer = XmlWriter.Create(path, settings))
            {
                root.WriteContentTo(writer);
            }

            location = path;
            // The file is not deleted here. Its path is kept so that a later LoadNextObject call
            // removes it.
            _EonEventSender.SendEventToEon("BatchLoadObjects=" + location);

            pathprevtempfile = location;
        }

        void RemoveTemporaryFiles()
        {
            if (pathprevtempfile != null)
            {
                if (File.Exists(pathprevtempfile))
                    File.Delete(pathprevtempfile);
                pathprevtempfile = null;


            }
        }

        /// <summary>
        /// Sends the next ready node to EON, or marks loading complete once the position reaches
        /// the total.
        /// </summary>
        public void LoadNextObject()
        {
            bool isComplete = false;
            lock (locker)
            {
                if (objectposition >= totalnumobjects)
                    isComplete = true;
            }

            if (isComplete)
            {
                RemoveTemporaryFiles();
                loadedallobjects = true;
                return;
            }

            if (_EonEventSender != null)
            {
                try
                {
                    bool isWaitingForObjects = false;
                    // Reset before checking the list, so only a download that ends after this
                    // point can wake the wait below. A Set arriving between the check and WaitOne
                    // stays latched and is not lost.
                    finisheddownload.Reset();
                    lock (locker)
                    {
                        if (objectposition == objectstoloadimmediately.Count)
                        {
                            isWaitingForObjects = true;
                        }
                    }

                    // Each wake rechecks both conditions, since a failed download lowers the total
                    // without adding a node. Example: total 5, position 4, 4 ready nodes; if the
                    // last download fails, the total becomes 4 and the loop exits as complete.
                    while (isWaitingForObjects)
                    {
                        finisheddownload.WaitOne();
                        lock (locker)
                        {
                            isComplete = objectposition >= totalnumobjects;
                            isWaitingForObjects = !isComplete && objectposition == objectstoloadimmediately.Count;
                        }
                    }
                    if (isComplete)
                    {
                        RemoveTemporaryFiles();
                        loadedallobjects = true;
                        return;
                    }


                    // The previous node's file is removed before a new one is written, so at most
                    // one such file exists at a time.
                    RemoveTemporaryFiles();
                    XmlNode node = objectstoloadimmediately[objectposition];
                    ValidateNode(node);
                    string path = Path.GetTempPath() + Path.GetRandomFileName() + ".xml";
                    // Each node goes to a new random temp file. The writer is closed before the
                    // path is sent, so the file is complete when EON receives it.
                    var writer = System.Xml.XmlWriter.Create(path);


                    node.WriteTo(writer);
                    writer.Close();


                    pathprevtempfile = path;
                    _EonEventSender.SendEventToEon("AddObjectWhileLoadingScene=" + path);
                }
                catch (Exception ex)
                {
                    log.Debug("Exception writing xmlnode object to physical file " + ex);
                }
                // Advanced even when writing or sending failed, so a bad node is skipped rather
                // than retried.
                objectposition++;
            }
            else
                throw new Exception("eon controller is null");


        }
    }
}
