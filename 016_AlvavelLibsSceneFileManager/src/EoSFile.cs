/*
 * Packs a scene into an archive, unpacks it again, and prepares the plan XML of a loaded scene by
 * checking each "object" element against local content folders. Save writes the scene metadata
 * into the working directory, optionally turns a PNG snapshot into a JPEG copy, and zips snapshot,
 * scene source and metadata together. The Load overloads clear and recreate the working directory,
 * unzip the archive with the eosFilePassword field and read environment.metadata back. The static
 * plan helpers share the folder paths in Configurations: PreProcessPlan splits objects into ones
 * that can load now and ones waiting on downloads, merging ContentDownloadRequest entries by
 * source URL, while NormalizePlanDirectories and ValidateScene rewrite or clear paths and drop
 * objects whose prototype file is missing. The Retrieve*Information helpers may fetch fresh links
 * from the server and rename the referenced file, so each check runs them before testing whether
 * that file exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows;
using System.Threading;

//Logging
using log4net;

//Web Services
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;

//Content Repository
using Alvavel.Libs.TalmeZoLib;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using Alvavel.Libs.Utilities;

using Configurations = LorveVio.Control.ContentRepository.Configurations;

namespace Alvavel.Libs.SceneFileManager
{
    public class EoSFile
    {
        /// <summary>
        /// Prepended, with the remote content id and a dot, to the file names that
        /// RetrieveUpdatedContentInformation and RetrieveUpdatedThumbnailInformation build when the
        /// referenced local file is missing. For example, id 42 with a URL ending in model.eop
        /// gives "EEP.42.model.eop".
        /// </summary>
        private const string FileNamePrefix = "EEP.";
        /// <summary>
        /// One logger for the class, named after EoSFile and shared by the static helpers and the
        /// instance methods. Most of them log caught exceptions instead of rethrowing them.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Update status
        /// <summary>
        /// Signature for status listeners; the message is a progress text.
        /// </summary>
        public delegate void StatusUpdatedHander(string msg);
        public event StatusUpdatedHander StatusUpdated;
        /// <summary>
        /// Raises StatusUpdated synchronously on the caller's thread and does nothing when no
        /// handler is attached. Within this class only LoadSceneDescription calls it, after the
        /// metadata has loaded.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            if (StatusUpdated != null)
            {
                StatusUpdated(msg);
            }
        }
        #endregion

        #region Save Save
        /// <summary>
        /// Writes environment.metadata into the working directory, then zips the snapshot if any,
        /// the scene source and the metadata into DestinationPath. Packaging errors are logged
        /// and thrown on to the caller.
        /// </summary>
        public void Save(EoSInformation information, string DestinationPath)
        {
            log.Debug("save space information into xml file environment.metadata");
            //1. Save the metadata to file: environment.metadata
            String metadataPath = Path.Combine(information.WorkingDirectory, "environment.metadata");
            // Any metadata left from an earlier save is deleted before SaveSceneDescription writes
            // a new one at the same path.
            if (File.Exists(metadataPath))
            {
                File.Delete(metadataPath);
            }
            // Must run before the snapshot step. SaveSceneDescription shortens Source and
            // Thumbnail to bare file names only while writing and then puts the full paths back,
            // and the steps below read those full paths to find the files to zip.
            SaveSceneDescription(metadataPath, information);

            log.Debug("package the .EPP, spacedescription.xml and snapshot files");
            // Entries are collected in this order: the snapshot (when there is one), then the
            // scene source, then environment.metadata.
            List<string> InputFiles = new List<string>();

            //snapshot
            if (!information.IsDefaultSnapshot())
            {
                string snapShot = information.SceneMetadata.Thumbnail;
                // The Image is disposed once the snapshot is prepared, so the file is released.
                Image image = Image.FromFile(snapShot);
                // A snapshot whose name ends in ".png" and whose data is not JPEG is re-encoded as
                // JPEG next to it, and the .jpg path is packaged instead; for example, shot.png
                // holding PNG data yields shot.jpg. A file whose data is already JPEG, or whose
                // name does not end in ".png", is packaged unchanged. A missing or unreadable
                // snapshot throws from Image.FromFile before packaging starts, because only the
                // zip step below is inside the try.
                if (!(image.RawFormat.Equals(ImageFormat.Jpeg)) && snapShot.EndsWith(".png"))
                {
                    snapShot = snapShot.Replace(".png", ".jpg");
                    image.Save(snapShot, ImageFormat.Jpeg);
                }
                image.Dispose();
                // Added only when IsDefaultSnapshot returns false. Archives of scenes with the
                // default snapshot therefore carry no image, and their metadata has an empty
                // thumbnail.
                InputFiles.Add(snapShot);
            }

            //.epp file
            InputFiles.Add(information.SceneMetadata.Source);

            //.metadata file
            InputFiles.Add(metadataPath);

            //Package everything into .eos file
            try
            {
                // The files are handed to _7ZipUtil.Util.ZipEoSFile in the order collected above.
                // Any exception it throws is logged and rethrown unchanged; the bare throw keeps
                // the original stack trace.
                _7ZipUtil.Util.ZipEoSFile(InputFiles.ToArray(), DestinationPath, "");
            }
            catch (System.Exception ex)
            {
                log.Error("Unable to package .eos file", ex);
                throw;
            }
        }
        /// <summary>
        /// Packages exactly as Save does, then reports ContentSize from plan.xml in the working
        /// directory. The value is the byte total of the local prototype, audio, video and
        /// presentation files that the plan's objects reference, or -1 when plan.xml does not
        /// exist.
        /// </summary>
        public void Save(EoSInformation information, string DestinationPath, out int ContentSize)
        {
            Save(information, DestinationPath);

            //Find total content size
            string xmlplanpath = Path.Combine(information.WorkingDirectory, "plan.xml");
            ContentSize = GetContentSize(xmlplanpath);
        }
        /// <summary>
        /// Deletes the current snapshot file and the scene source file, logging and swallowing a
        /// failure of either. When DeleteWorkingDirectory is true, it then removes the Snapshot
        /// folder and the whole working directory; errors from those directory deletes are not
        /// caught and reach the caller. A blank CurrentSnapshotURL skips the snapshot step, and a
        /// null Source makes File.Exists return false, so that step is skipped too.
        /// </summary>
        public void CleanUp(EoSInformation information, bool DeleteWorkingDirectory)
        {
            log.Debug("Start cleaning up file");
            //Delete eep, snapshot and metadata files
            if (!string.IsNullOrWhiteSpace(information.CurrentSnapshotURL) && File.Exists(information.CurrentSnapshotURL))
            {
                try
                {
                    File.Delete(information.CurrentSnapshotURL);
                }
                catch (System.Exception ex)
                {
                    log.Error("Unable to delete file " + information.CurrentSnapshotURL, ex);
                }
            }
            if (File.Exists(information.SceneMetadata.Source))
            {
                try
                {
                    File.Delete(information.SceneMetadata.Source);
                }
                catch (System.Exception ex)
                {
                    log.Error("Unable to delete file " + information.SceneMetadata.Source, ex);
                }
            }

            // Without this flag the working directory stays on disk, including the
            // environment.metadata file written by Save.
            if (DeleteWorkingDirectory)
            {
                if (Directory.Exists(Path.Combine(information.WorkingDirectory, "Snapshot")))
                {
                    // The folders are deleted with their contents, the snapshot subfolder first
                    // and then the working directory.
                    Directory.Delete(Path.Combine(information.WorkingDirectory, "Snapshot"), true);
                }
                if (Directory.Exists(information.WorkingDirectory))
                {
                    Directory.Delete(information.WorkingDirectory, true);
                }
            }
        }
        /// <summary>
        /// Writes info.SceneMetadata to xmlpath with Source and Thumbnail reduced to bare file
        /// names, matching the flat layout of the archive where the files sit side by side. A
        /// default snapshot is written as an empty thumbnail. The full paths are put back
        /// afterwards because Save reads them again right after this call.
        /// </summary>
        private void SaveSceneDescription(string xmlpath, EoSInformation info)
        {
            string originalSource = info.SceneMetadata.Source;
            string originalThumbnail = info.SceneMetadata.Thumbnail;

            // For example, "C:\work\scene.eep" is stored as "scene.eep".
            info.SceneMetadata.Source = Path.GetFileName(info.SceneMetadata.Source);
            info.SceneMetadata.Thumbnail = !info.IsDefaultSnapshot() ? Path.GetFileName(info.SceneMetadata.Thumbnail) : "";

            LorveVio.Control.ContentRepository.Utility.SaveMetadata(info.SceneMetadata, xmlpath);

            // Restores the paths in the same object, so after a successful write the caller sees
            // SceneMetadata unchanged.
            info.SceneMetadata.Source = originalSource;
            info.SceneMetadata.Thumbnail = originalThumbnail;
        }

        #endregion

        #region Load .eos file
        /// <summary>
        /// Loads the extracted metadata into info through LoadSceneMetadata and posts a status
        /// message when that succeeds; a false result raises nothing.
        /// </summary>
        private void LoadSceneDescription(string xmlpath,
                                        ref EoSInformation info,
                                        ref List<XmlNode> protototypesloadimmediately,
                                        ref List<XmlNode> protototypesdelayedload,
                                        ref XmlNode viewpointcollection,
                                        ref XmlNode stereo,
                                        ref XmlNode color,
                                        ref XmlNode annotation)
        {
            if (info.LoadSceneMetadata(xmlpath))
            {
                UpdateStatusMsg("Parsing Scene file...");
            }
        }
        /// <summary>
        /// Downloads FileSource to DestinationFilePath synchronously, replacing any existing file.
        /// If the existing file cannot be deleted, for example because it is open elsewhere, the
        /// error is logged and the method returns without downloading or throwing. The caller
        /// cannot tell from the call alone that nothing was fetched. Errors from the Uri
        /// constructor or from the download itself are not caught.
        /// </summary>
        public static void DownloadFile(string DestinationFilePath, string FileSource)
        {
            if (File.Exists(DestinationFilePath))
            {
                try
                {
                    File.Delete(DestinationFilePath);
                }
                catch (System.Exception ex)
                {
                    log.Error("File " + DestinationFilePath + " already existed but is already in use", ex);
                    return;
                }
            }
            System.Net.WebClient client = new System.Net.WebClient();
            // Every request carries the fixed user-agent string set here.
            client.Headers.Add(System.Net.HttpRequestHeader.UserAgent, "ALVAVEL Creator");
            client.DownloadFile(new Uri(FileSource), DestinationFilePath);
        }

        /// <summary>
        /// Returns false when the archive does not exist or cannot be extracted. Unzip errors are
        /// logged.
        /// </summary>
        public static bool UnpackagePresentation(string file, string dir)
        {
            // A missing archive returns false before any folder is created.
            if (!File.Exists(file))
                return false;

            // The target folder is created when absent. An existing folder is extracted into as it
            // is, without being cleared first.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            try
            {
                _7ZipUtil.Util.UnzipFile(file, dir, string.Empty, false);
            }
            catch (System.Exception ex)
            {
                log.Error("Unable to unzip presentation", ex);
                return false;
            }
            return true;
        }
        #endregion

        #region .eos operation helpers
        /// <summary>
        /// Reads the plan at planXml and returns the downloads that must finish before some objects
        /// can be shown. Viewpoints, stereo, color and annotation come back through the ref
        /// parameters as the first matching descendant element, or null. Each "object" element ends
        /// up in protototypesloadimmediately, in protototypesdelayedload, or in neither when its
        /// prototype check throws. If planXml does not exist, an empty queue is returned and no ref
        /// parameter is touched; if loading or parsing fails, the error is logged and whatever was
        /// built so far is returned.
        /// </summary>
        private static Queue<ContentDownloadRequest> PreProcessPlan(string planXml,
                                                                ref List<XmlNode> protototypesloadimmediately,
                                                                ref List<XmlNode> protototypesdelayedload,
                                                                ref XmlNode viewpointcollection,
                                                                ref XmlNode stereo,
                                                                ref XmlNode color,
                                                                ref XmlNode annotation)
        {
            Queue<ContentDownloadRequest> downloadingqueue = new Queue<ContentDownloadRequest>();

            if (File.Exists(planXml))
            {
                try
                {
                    XmlDocument platdoc = new XmlDocument();
                    platdoc.Load(planXml);

                    //Read knowledge and edit id
                    XmlNode planRoot = platdoc.DocumentElement;
                    // "descendant::" matches at any depth below the root, not only direct
                    // children. A missing element is only logged at debug level and leaves null in
                    // the ref parameter.
                    viewpointcollection = planRoot.SelectSingleNode("descendant::viewpoints");
                    if (viewpointcollection == null)
                        log.Debug("Error getting viewpointcollection element in plan!");

                    stereo = planRoot.SelectSingleNode("descendant::stereo");
                    if (stereo == null)
                        log.Debug("Error getting stereo element in plan xml!");

                    color = planRoot.SelectSingleNode("descendant::color");
                    if (color == null)
                        log.Debug("Error getting color element in plan xml!");

                    annotation = planRoot.SelectSingleNode("descendant::annotation");
                    if (annotation == null)
                        log.Debug("Error getting annotation element in plan xml!");

                    XmlNodeList objectNodes = platdoc.GetElementsByTagName("object");
                    // Once the plan has loaded, both lists are replaced with new instances, so
                    // lists passed in by the caller are not appended to.
                    protototypesloadimmediately = new List<XmlNode>();
                    protototypesdelayedload = new List<XmlNode>();

                    foreach (XmlNode objectNode in objectNodes)
                    {
                        bool downloadAlvavel = false;
                        bool downloadThumb;
                        bool downloadAudio;
                        bool downloadVideo;
                        bool downloadPresentation;

                        // Portal gates and interactive shapes go straight to the immediate list
                        // with no download checks; their prototype, thumbnail and media are not
                        // looked at. A value that Convert.ToBoolean cannot read counts as false,
                        // so such an object goes through the checks below.
                        if (IsPortalGate(objectNode))
                        {
                            protototypesloadimmediately.Add(objectNode);
                            continue;
                        }

                        if (IsInteractiveShape(objectNode))
                        {
                            protototypesloadimmediately.Add(objectNode);
                            continue;
                        }

                        // CheckEoPAndAddToQueue throws when a prototype must be downloaded but no
                        // request can be made. The object is then left out of both lists, and its
                        // thumbnail and media are not checked. Requests already queued for other
                        // objects remain.
                        try
                        {
                            downloadAlvavel = CheckEoPAndAddToQueue(objectNode, downloadingqueue);
                        }
                        catch (System.Exception)
                        {
                            continue;
                        }

                        // The five checks are separate statements, so each one runs and queues its
                        // own download even after an earlier check found something missing.
                        // Combining them in one || expression would stop at the first true result
                        // and skip the later downloads.
                        downloadThumb = CheckThumbnailAndAddToQueue(objectNode, downloadingqueue);
                        downloadAudio = CheckAudioAndAddToQueue(objectNode, downloadingqueue);
                        downloadVideo = CheckVideoAndAddToQueue(objectNode, downloadingqueue);
                        downloadPresentation = CheckPresentationAndAddToQueue(objectNode, downloadingqueue);

                        // An object waits if any of its parts is being downloaded. For example, a
                        // local prototype with a missing audio file that has a URL still lands in
                        // the delayed list.
                        if (downloadAlvavel || downloadThumb || downloadAudio || downloadVideo || downloadPresentation)
                            protototypesdelayedload.Add(objectNode);
                        else
                            protototypesloadimmediately.Add(objectNode);
                    }

                }
                catch (Exception ex)
                {
                    // Catches XML load errors and any exception thrown by per-object code outside
                    // the inner try; such an exception ends the loop early.
                    log.Error(ex.ToString());
                }
            }

            return downloadingqueue;
        }

        /// <summary>
        /// Adds up the bytes of local content referenced by the plan's objects. Returns -1 when
        /// planXml does not exist and 0 when it cannot be parsed. Portal gates contribute no
        /// prototype size, but their audio, video and presentation sizes still count.
        /// </summary>
        private static int GetContentSize(string planXml)
        {
            if (File.Exists(planXml))
            {
                int contentsize = 0;

                try
                {
                    XmlDocument platdoc = new XmlDocument();
                    platdoc.Load(planXml);

                    XmlNodeList objectNodes = platdoc.GetElementsByTagName("object");

                    foreach (XmlNode objectNode in objectNodes)
                    {
                        // Sizes are added one at a time. If GetEOPSize succeeds and a later call
                        // throws, the prototype size stays in the total and only the rest of that
                        // object is skipped. GetEOPSize throws when isPortalGate exists without a
                        // value attribute or with text such as "yes", and then the object adds
                        // nothing.
                        try
                        {
                            contentsize += GetEOPSize(objectNode);
                            contentsize += GetAudioSize(objectNode);
                            contentsize += GetVideoSize(objectNode);
                            contentsize += GetPresentationSize(objectNode);
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex.ToString());
                }

                return contentsize;
            }

            return -1;
        }

        /// <summary>
        /// Presentations are folders under Configurations.PresentationsPath, named after the
        /// presentation file name. The size is that of the files directly in the folder; a missing
        /// folder or a blank path value gives 0.
        /// </summary>
        private static int GetPresentationSize(XmlNode objectNode)
        {
            int presentationSize = 0;

            XmlNode interactionPresentationPathNode = objectNode.SelectSingleNode("interactionPresentationPath");
            if (interactionPresentationPathNode != null)
            {
                XmlAttribute interactionPresentationPathAttribute = interactionPresentationPathNode.Attributes["value"];
                if (interactionPresentationPathAttribute != null && !string.IsNullOrWhiteSpace(interactionPresentationPathAttribute.Value))
                {
                    // Only the last path segment is kept, so a stored "D:\old\talk" resolves to
                    // PresentationsPath\talk whatever folder it named before.
                    string presentationFile = Path.GetFileName(interactionPresentationPathAttribute.Value);
                    string localPresentationFilePath = Path.Combine(Configurations.PresentationsPath, presentationFile);

                    if (Directory.Exists(localPresentationFilePath))
                    {
                        presentationSize = GetDirectorySize(localPresentationFilePath);
                    }
                }
            }

            return presentationSize;
        }

        /// <summary>
        /// Same lookup as GetAudioSize, but against Configurations.VideosPath; a missing file or a
        /// blank path gives 0.
        /// </summary>
        private static int GetVideoSize(XmlNode objectNode)
        {
            int videoSize = 0;

            XmlNode interactionVideoPathNode = objectNode.SelectSingleNode("interactionVideoPath");
            if (interactionVideoPathNode != null)
            {
                XmlAttribute interactionVideoPathAttribute = interactionVideoPathNode.Attributes["value"];
                if (interactionVideoPathAttribute != null && !string.IsNullOrWhiteSpace(interactionVideoPathAttribute.Value))
                {
                    string videoFile = Path.GetFileName(interactionVideoPathAttribute.Value);
                    string localVideoFilePath = Path.Combine(Configurations.VideosPath, videoFile);

                    if (File.Exists(localVideoFilePath))
                    {
                        videoSize = GetFileSize(localVideoFilePath);
                    }
                }
            }

            return videoSize;
        }

        /// <summary>
        /// Resolves the audio file name under Configurations.AudiosPath and returns its length in
        /// bytes. Returns 0 when there is no interactionAudioPath value or no such file.
        /// </summary>
        private static int GetAudioSize(XmlNode objectNode)
        {
            int audioSize = 0;

            XmlNode interactionAudioPathNode = objectNode.SelectSingleNode("interactionAudioPath");
            if (interactionAudioPathNode != null)
            {
                XmlAttribute interactionAudioPathAttribute = interactionAudioPathNode.Attributes["value"];
                if (interactionAudioPathAttribute != null && !string.IsNullOrWhiteSpace(interactionAudioPathAttribute.Value))
                {
                    string audioFile = Path.GetFileName(interactionAudioPathAttribute.Value);
                    string localAudioFilePath = Path.Combine(Configurations.AudiosPath, audioFile);

                    if (File.Exists(localAudioFilePath))
                    {
                        audioSize = GetFileSize(localAudioFilePath);
                    }
                }
            }

            return audioSize;
        }

        /// <summary>
        /// Returns the byte length of the prototype file found by name in
        /// Configurations.PrototypesPath. Returns 0 for portal gates, for a blank or absent
        /// prototype value, and for a file that is not there.
        /// </summary>
        private static int GetEOPSize(XmlNode objectNode)
        {
            XmlNode prototypeNode = objectNode.SelectSingleNode("prototype");
            if (prototypeNode != null)
            {
                XmlAttribute prototypeAttribute = prototypeNode.Attributes["value"];
                if (prototypeAttribute != null && !string.IsNullOrWhiteSpace(prototypeAttribute.Value))
                {
                    bool isPortalGate = false;

                    XmlNode isPortalGateNode = objectNode.SelectSingleNode("isPortalGate");
                    // Attributes["value"] is dereferenced directly, so an isPortalGate element
                    // without a value attribute throws here. GetContentSize catches that and skips
                    // the object.
                    if (isPortalGateNode != null)
                        isPortalGate = Convert.ToBoolean(isPortalGateNode.Attributes["value"].Value);

                    if (isPortalGate)
                        return 0;

                    string eopFile = Path.GetFileName(prototypeAttribute.Value);
                    string localEopFilePath = Path.Combine(Configurations.PrototypesPath, eopFile);

                    if (File.Exists(localEopFilePath))
                    {
                        return GetFileSize(localEopFilePath);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Counts only files directly in directoryPath. Directory.GetFiles with "*.*" does not
        /// descend into subfolders, so files in nested folders add nothing.
        /// </summary>
        private static int GetDirectorySize(string directoryPath)
        {
            string[] files = Directory.GetFiles(directoryPath, "*.*");

            int directorySize = 0;

            foreach (string file in files)
            {
                directorySize += GetFileSize(file);
            }

            return directorySize;
        }

        /// <summary>
        /// Returns the file length in bytes, cast to int, or 0 when the file does not exist.
        /// </summary>
        private static int GetFileSize(string filepath)
        {
            if (File.Exists(filepath))
            {
                FileInfo fileInfo = new FileInfo(filepath);
                return (int)fileInfo.Length;
            }
            return 0;
        }

        private static void NormalizeThumbnailPath(XmlNode objectNode, ref bool IsChanged)
        {
            XmlNode thumbnailNode = objectNode.SelectSingleNode("thumbnail");
            if (thumbnailNode != null)
            {
                XmlAttribute thumbnailAttribute = thumbnailNode.Attributes["value"];

                if (thumbnailAttribute != null && !string.IsNullOrWhiteSpace(thumbnailAttribute.Value))
                {
                    if (!thumbnailAttribute.Value.StartsWith("pack://"))    //Not pack thumbnail path
                    {
                        string imageFile = Path.GetFileName(thumbnailAttribute.Value);
                        string localImageFilePath = Path.Combine(Configurations.ThumbnailsPath, imageFile);
                        thumbnailAttribute.Value = localImageFilePath;
                        // The flag is set whenever a non-pack path is rewritten, even when the new
                        // value equals the old one. A plan that already uses local paths is
                        // therefore still saved again.
                        IsChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same rewrite as NormalizeThumbnailPath, applied to interactionAudioPath with
        /// Configurations.AudiosPath. For example, "D:\old\ding.wav" becomes AudiosPath\ding.wav.
        /// </summary>
        private static void NormalizeAudioPath(XmlNode objectNode, ref bool IsChanged)
        {
            XmlNode interactionAudioPathNode = objectNode.SelectSingleNode("interactionAudioPath");
            if (interactionAudioPathNode != null)
            {
                XmlAttribute interactionAudioPathAttribute = interactionAudioPathNode.Attributes["value"];

                if (interactionAudioPathAttribute != null && !string.IsNullOrWhiteSpace(interactionAudioPathAttribute.Value))
                {
                    if (!interactionAudioPathAttribute.Value.StartsWith("pack://"))    //Not pack audio path
                    {
                        string audioFile = Path.GetFileName(interactionAudioPathAttribute.Value);
                        string localAudioFilePath = Path.Combine(Configurations.AudiosPath, audioFile);
                        interactionAudioPathAttribute.Value = localAudioFilePath;
                        IsChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same rewrite, applied to interactionVideoPath under Configurations.VideosPath.
        /// </summary>
        private static void NormalizeVideoPath(XmlNode objectNode, ref bool IsChanged)
        {
            XmlNode interactionVideoPathNode = objectNode.SelectSingleNode("interactionVideoPath");
            if (interactionVideoPathNode != null)
            {
                XmlAttribute interactionVideoPathAttribute = interactionVideoPathNode.Attributes["value"];

                if (interactionVideoPathAttribute != null && !string.IsNullOrWhiteSpace(interactionVideoPathAttribute.Value))
                {
                    if (!interactionVideoPathAttribute.Value.StartsWith("pack://")) //Not pack URI file path
                    {
                        string videoFile = Path.GetFileName(interactionVideoPathAttribute.Value);
                        string localVideoFilePath = Path.Combine(Configurations.VideosPath, videoFile);
                        interactionVideoPathAttribute.Value = localVideoFilePath;
                        IsChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same rewrite, applied to interactionPresentationPath under
        /// Configurations.PresentationsPath. Unlike the validators, it does not check that the
        /// target exists.
        /// </summary>
        private static void NormalizePresentationPath(XmlNode objectNode, ref bool IsChanged)
        {
            XmlNode interactionPresentationPathNode = objectNode.SelectSingleNode("interactionPresentationPath");
            if (interactionPresentationPathNode != null)
            {
                XmlAttribute interactionPresentationPathAttribute = interactionPresentationPathNode.Attributes["value"];

                if (interactionPresentationPathAttribute != null && !string.IsNullOrWhiteSpace(interactionPresentationPathAttribute.Value))
                {
                    if (!interactionPresentationPathAttribute.Value.StartsWith("pack://"))    //Not pack presentation path
                    {
                        string presentationFile = Path.GetFileName(interactionPresentationPathAttribute.Value);
                        string localPresentationFilePath = Path.Combine(Configurations.PresentationsPath, presentationFile);
                        interactionPresentationPathAttribute.Value = localPresentationFilePath;
                        IsChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites every non-pack thumbnail, audio, video and presentation path of the plan's
        /// objects to the configured local folders. The file is saved in place only if something
        /// was rewritten. Errors while loading, editing or saving are logged and not rethrown, and
        /// a missing planXml does nothing.
        /// </summary>
        public static void NormalizePlanDirectories(string planXml)
        {
            if (File.Exists(planXml))
            {
                try
                {
                    XmlDocument platdoc = new XmlDocument();
                    platdoc.Load(planXml);

                    XmlNodeList objectNodes = platdoc.GetElementsByTagName("object");
                    bool isRequiredUpadted = false;

                    foreach (XmlNode objectNode in objectNodes)
                    {
                        // Portal gates keep their paths as written. IsPortalGate returns false for
                        // unreadable values, so such objects are normalised like the rest.
                        if (IsPortalGate(objectNode))
                            continue;

                        NormalizeThumbnailPath(objectNode, ref isRequiredUpadted);
                        NormalizeAudioPath(objectNode, ref isRequiredUpadted);
                        NormalizeVideoPath(objectNode, ref isRequiredUpadted);
                        NormalizePresentationPath(objectNode, ref isRequiredUpadted);
                    }

                    if (isRequiredUpadted)
                        platdoc.Save(planXml);
                }
                catch (Exception ex)
                {
                    log.Error(ex.ToString());
                }
            }

        }

        /// <summary>
        /// Brings a plan in line with what is on disk. Objects whose prototype cannot be found are
        /// removed, audio, video and presentation paths that do not resolve are cleared, and those
        /// that do resolve are rewritten to full local paths. The plan is saved back in place, and
        /// the user is warned with a modal message box. Any exception is logged and stops the whole
        /// pass without saving, for example an isSmartObject element whose value is not a boolean.
        /// </summary>
        public static void ValidateScene(string planXml)
        {
            if (File.Exists(planXml))
            {
                try
                {
                    XmlDocument platdoc = new XmlDocument();
                    platdoc.Load(planXml);

                    XmlNodeList objectNodes = platdoc.GetElementsByTagName("object");
                    bool isRequiredUpadted = false;
                    List<XmlNode> objectNodesToRemove = new List<XmlNode>();

                    foreach (XmlNode objectNode in objectNodes)
                    {
                        bool isRemoved = false;

                        //Validate EOP
                        ValidateEop(objectNode, ref isRequiredUpadted, ref isRemoved);

                        // When the prototype check fails, that object's thumbnail and media are
                        // not checked, since the object will be removed anyway.
                        if (isRemoved)
                        {
                            objectNodesToRemove.Add(objectNode);
                        }
                        else
                        {
                            //Validate thumbnail
                            ValidateThumbnail(objectNode, ref isRequiredUpadted);

                            //validate Audio files
                            ValidateAudio(objectNode, ref isRequiredUpadted);

                            //validate video files
                            ValidateVideo(objectNode, ref isRequiredUpadted);

                            //validate presentation files
                            ValidatePresentation(objectNode, ref isRequiredUpadted);
                        }
                    }

                    //Remove all unavailable nodes
                    foreach (XmlNode objectNode in objectNodesToRemove)
                    {
                        // Removal waits until after the loop because GetElementsByTagName returns
                        // a live list. Removing nodes while enumerating it would change the list
                        // under the foreach.
                        objectNode.ParentNode.RemoveChild(objectNode);
                    }

                    // Saved even when nothing was flagged. This also keeps edits made by
                    // RetrieveUpdatedContentInformation and RetrieveUpdatedThumbnailInformation,
                    // since those never set isRequiredUpadted.
                    platdoc.Save(planXml);

                    // At most one warning is shown. Removed objects take precedence over changed
                    // media paths, so a pass with both shows only the first message.
                    if (objectNodesToRemove.Count > 0)
                        MessageBox.Show("One or more content cannot be loaded", "Content Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    else if (isRequiredUpadted)
                        MessageBox.Show("One or more media related to some content cannot be loaded", "Content Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                catch (Exception ex)
                {
                    log.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Queues a presentation download when its folder is missing under
        /// Configurations.PresentationsPath and the object has an interactionPresentationUrl value.
        /// Returns true when the object now waits on a request, whether new or shared. Returns
        /// false when the folder exists or no URL is given.
        /// </summary>
        public static bool CheckPresentationAndAddToQueue(XmlNode objectNode, Queue<ContentDownloadRequest> _downloadingqueue)
        {
            XmlNode interactionPresentationPathNode = objectNode.SelectSingleNode("interactionPresentationPath");
            if (interactionPresentationPathNode != null)
            {
                XmlAttribute interactionPresentationPathAttribute = interactionPresentationPathNode.Attributes["value"];
                if (interactionPresentationPathAttribute != null && !string.IsNullOrWhiteSpace(interactionPresentationPathAttribute.Value))
                {
                    string presentationFile = Path.GetFileName(interactionPresentationPathAttribute.Value);
                    string localPresentationFilePath = Path.Combine(Configurations.PresentationsPath, presentationFile);

                    if (!Directory.Exists(localPresentationFilePath))
                    {
                        XmlNode interactionPresentationUrlNode = objectNode.SelectSingleNode("interactionPresentationUrl");
                        if (interactionPresentationUrlNode != null)
                        {
                            XmlAttribute interactionPresentationUrlAttribute = interactionPresentationUrlNode.Attributes["value"];
                            if (interactionPresentationUrlAttribute != null && !string.IsNullOrWhiteSpace(interactionPresentationUrlAttribute.Value))
                            {
                                bool newRequest = true;

                                // Requests are matched by exact source URL across every content
                                // type in the queue. Two objects naming the same URL share one
                                // request, and both are listed as its requesters.
                                foreach (ContentDownloadRequest request in _downloadingqueue)
                                {
                                    if (request.SourceURLPath == interactionPresentationUrlAttribute.Value)
                                    {
                                        request.Requesters.Add(objectNode);
                                        newRequest = false;
                                        break;
                                    }
                                }

                                if (newRequest)
                                {
                                    // The download target is the folder path plus ".zip"; for
                                    // example, folder talk gets PresentationsPath\talk.zip. The
                                    // checks here and GetPresentationSize look for the folder, not
                                    // the .zip.
                                    ContentDownloadRequest request = new ContentDownloadRequest
                                    {
                                        DestinationPath = localPresentationFilePath + ".zip",
                                        SourceURLPath = interactionPresentationUrlAttribute.Value,
                                        Type = ContentType.Presentation,
                                        IsDownloaded = false
                                    };
                                    request.Requesters.Add(objectNode);
                                    _downloadingqueue.Enqueue(request);
                                }
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Clears interactionPresentationPath to an empty string when the presentation folder is
        /// missing locally; otherwise rewrites it to the full local folder path if it differs.
        /// Either change sets IsChanged. A cleared value is blank, so later checks and size counts
        /// skip it.
        /// </summary>
        public static void ValidatePresentation(XmlNode objectNode, ref bool IsChanged)
        {
            XmlNode interactionPresentationPathNode = objectNode.SelectSingleNode("interactionPresentationPath");
            if (interactionPresentationPathNode != null)
            {
                XmlAttribute interactionPresentationPathAttribute = interactionPresentationPathNode.Attributes["value"];
                if (interactionPresentationPathAttribute != null && !string.IsNullOrWhiteSpace(interactionPresentationPathAttribute.Value))
                {
                    string presentationFile = Path.GetFileName(interactionPresentationPathAttribute.Value);
                    string localPresentationFilePath = Path.Combine(Configurations.PresentationsPath, presentationFile);

                    if (!Directory.Exists(localPresentationFilePath))
                    {
                        interactionPresentationPathAttribute.Value = string.Empty;
                        IsChanged = true;
                    }
                    else
                    {
                        // string.Compare here is case-sensitive and culture-aware, so a value that
                        // differs only in letter case is still rewritten and flagged.
                        if (string.Compare(localPresentationFilePath, interactionPresentationPathAttribute.Value) != 0)
                        {
                            interactionPresentationPathAttribute.Value = localPresentationFilePath;
                            IsChanged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Video counterpart of CheckPresentationAndAddToQueue. It looks for the file under
        /// Configurations.VideosPath, and when the file is missing and interactionVideoUrl has a
        /// value, it adds or joins a request that downloads straight to that file path.
        /// </summary>
        public static bool CheckVideoAndAddToQueue(XmlNode objectNode, Queue<ContentDownloadRequest> _downloadingqueue)
        {
            XmlNode interactionVideoPathNode = objectNode.SelectSingleNode("interactionVideoPath");
            if (interactionVideoPathNode != null)
            {
                XmlAttribute interactionVideoPathAttribute = interactionVideoPathNode.Attributes["value"];
                if (interactionVideoPathAttribute != null && !string.IsNullOrWhiteSpace(interactionVideoPathAttribute.Value))
                {
                    string videoFile = Path.GetFileName(interactionVideoPathAttribute.Value);
                    string localVideoFilePath = Path.Combine(Configurations.VideosPath, videoFile);

                    // Only existence is tested; a video file that is present is not examined
                    // further and is not queued.
                    if (!File.Exists(localVideoFilePath))
                    {
                        XmlNode interactionVideoUrlNode = objectNode.SelectSingleNode("interactionVideoUrl");
                        if (interactionVideoUrlNode != null)
                        {
                            XmlAttribute interactionVideoUrlAttribute = interactionVideoUrlNode.Attributes["value"];
                            if (interactionVideoUrlAttribute != null && !string.IsNullOrWhiteSpace(interactionVideoUrlAttribute.Value))
                            {
                                bool newRequest = true;

                                foreach (ContentDownloadRequest request in _downloadingqueue)
                                {
                                    if (request.SourceURLPath == interactionVideoUrlAttribute.Value)
                                    {
                                        request.Requesters.Add(objectNode);
                                        newRequest = false;
                                        break;
                                    }
                                }

                                if (newRequest)
                                {
                                    ContentDownloadRequest request = new ContentDownloadRequest
                                    {
                                        DestinationPath = localVideoFilePath,
                                        SourceURLPath = interactionVideoUrlAttribute.Value,
                                        Type = ContentType.Video,
                                        IsDownloaded = false
                                    };
                                    request.Requesters.Add(objectNode);
                                    _downloadingqueue.Enqueue(request);
                                }
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the rules of ValidatePresentation to a file under Configurations.VideosPath. For
        /// example, "D:\old\clip.mp4" becomes VideosPath\clip.mp4 when clip.mp4 is there, and
        /// becomes empty when it is not.
        /// </summary>
        public static void ValidateVideo(XmlNode objectNode, ref bool IsChanged)
        {
            XmlNode interactionVideoPathNode = objectNode.SelectSingleNode("interactionVideoPath");
            if (interactionVideoPathNode != null)
            {
                XmlAttribute interactionVideoPathAttribute = interactionVideoPathNode.Attributes["value"];
                if (interactionVideoPathAttribute != null && !string.IsNullOrWhiteSpace(interactionVideoPathAttribute.Value))
                {
                    string videoFile = Path.GetFileName(interactionVideoPathAttribute.Value);
                    string localVideoFilePath = Path.Combine(Configurations.VideosPath, videoFile);

                    if (!File.Exists(localVideoFilePath))
                    {
                        interactionVideoPathAttribute.Value = string.Empty;
                        IsChanged = true;
                    }
                    else
                    {
                        if (string.Compare(localVideoFilePath, interactionVideoPathAttribute.Value) != 0)
                        {
                            interactionVideoPathAttribute.Value = localVideoFilePath;
                            IsChanged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Audio counterpart of CheckVideoAndAddToQueue, using Configurations.AudiosPath and
        /// interactionAudioUrl. Returns true when the object now depends on a queued audio request.
        /// </summary>
        public static bool CheckAudioAndAddToQueue(XmlNode objectNode, Queue<ContentDownloadRequest> _downloadingqueue)
        {
            XmlNode interactionAudioPathNode = objectNode.SelectSingleNode("interactionAudioPath");
            if (interactionAudioPathNode != null)
            {
                XmlAttribute interactionAudioPathAttribute = interactionAudioPathNode.Attributes["value"];
                if (interactionAudioPathAttribute != null && !string.IsNullOrWhiteSpace(interactionAudioPathAttribute.Value))
                {
                    string audioFile = Path.GetFileName(interactionAudioPathAttribute.Value);
                    string localAudioFilePath = Path.Combine(Configurations.AudiosPath, audioFile);

                    if (!File.Exists(localAudioFilePath))
                    {
                        XmlNode interactionAudioUrlNode = objectNode.SelectSingleNode("interactionAudioUrl");
                        if (interactionAudioUrlNode != null)
                        {
                            XmlAttribute interactionAudioUrlAttribute = interactionAudioUrlNode.Attributes["value"];
                            if (interactionAudioUrlAttribute != null && !string.IsNullOrWhiteSpace(interactionAudioUrlAttribute.Value))
                            {
                                bool newRequest = true;

                                foreach (ContentDownloadRequest request in _downloadingqueue)
                                {
                                    if (request.SourceURLPath == interactionAudioUrlAttribute.Value)
                                    {
                                        request.Requesters.Add(objectNode);
                                        newRequest = false;
                                        break;
                                    }
                                }

                                if (newRequest)
                                {
                                    ContentDownloadRequest request = new ContentDownloadRequest
                                    {
                                        DestinationPath = localAudioFilePath,
                                        SourceURLPath = interactionAudioUrlAttribute.Value,
                                        Type = ContentType.Audio,
                                        IsDownloaded = false
                                    };
                                    request.Requesters.Add(objectNode);
                                    _downloadingqueue.Enqueue(request);
                                }
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same clearing and rewriting as ValidateVideo, for interactionAudioPath under
        /// Configurations.AudiosPath.
        /// </summary>
        public static void ValidateAudio(XmlNode objectNode, ref bool IsChanged)
        {
            XmlNode interactionAudioPathNode = objectNode.SelectSingleNode("interactionAudioPath");
            if (interactionAudioPathNode != null)
            {
                XmlAttribute interactionAudioPathAttribute = interactionAudioPathNode.Attributes["value"];
                if (interactionAudioPathAttribute != null && !string.IsNullOrWhiteSpace(interactionAudioPathAttribute.Value))
                {
                    string audioFile = Path.GetFileName(interactionAudioPathAttribute.Value);
                    string localAudioFilePath = Path.Combine(Configurations.AudiosPath, audioFile);

                    if (!File.Exists(localAudioFilePath))
                    {
                        interactionAudioPathAttribute.Value = string.Empty;
                        IsChanged = true;
                    }
                    else
                    {
                        if (string.Compare(localAudioFilePath, interactionAudioPathAttribute.Value) != 0)
                        {
                            interactionAudioPathAttribute.Value = localAudioFilePath;
                            IsChanged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes an object's prototype link from the server when the object has a positive
        /// remoteID. The new URL replaces the prototypeUrl value, and if the file currently named
        /// by prototype is not in Configurations.PrototypesPath, prototype is renamed after the id
        /// and the URL. Portal gates, objects without a prototype attribute and failed server
        /// lookups leave the node as it is. Changes go into the in-memory XML only; callers that
        /// save the document persist them.
        /// </summary>
        private static void RetrieveUpdatedContentInformation(XmlNode objectNode)
        {
            bool isPortalGate = false;

            XmlNode isPortalGateNode = objectNode.SelectSingleNode("isPortalGate");
            if (isPortalGateNode != null)
                isPortalGate = Convert.ToBoolean(isPortalGateNode.Attributes["value"].Value);

            // An isPortalGate element without a value attribute throws before this point, and the
            // exception goes to the caller.
            if (isPortalGate)
                return;

            XmlAttribute PrototypeAttribute = GetXmlAttribute(objectNode, "prototype", "value");
            if (PrototypeAttribute != null)
            {
                string contentUrl = null;

                int contentID = -1;
                XmlAttribute contentIdAttr = GetXmlAttribute(objectNode, "remoteID", "value");
                if (contentIdAttr != null && contentIdAttr.Value != null)
                {
                    // A remoteID of 0, a negative number or non-numeric text skips the server call
                    // and leaves contentUrl null.
                    if (int.TryParse(contentIdAttr.Value, out contentID) && contentID > 0)
                    {
                        contentUrl = GetUrlLinkFromServer(contentID, FileFormat.Native);
                    }

                    if (contentUrl != null)
                    {
                        XmlAttribute prototypeUrlAttribute = GetXmlAttribute(objectNode, "prototypeUrl", "value");
                        // The URL is written only into an existing prototypeUrl element that has a
                        // value attribute; none is created.
                        if (prototypeUrlAttribute != null)
                        {
                            prototypeUrlAttribute.Value = contentUrl;
                            Uri Url = new Uri(contentUrl);
                            string FileName = Path.GetFileName(PrototypeAttribute.Value);
                            string LocalPath = Path.Combine(Configurations.PrototypesPath, FileName);
                            // Example: id 42 and a URL whose path ends in /files/model.eop give
                            // "EEP.42.model.eop". Url.LocalPath leaves out any query string, so
                            // the query never ends up in the name. A file already present under
                            // the old name keeps that name.
                            if (!File.Exists(LocalPath))
                                PrototypeAttribute.Value = FileNamePrefix + contentID.ToString() + "." + Path.GetFileName(Url.LocalPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the object's prototype must be downloaded and a request now covers it.
        /// Returns false when the local file is used as it is or there is no prototypeUrl element.
        /// Throws when a download is needed but AddEopContentToDownloadQueue fails. A missing file
        /// is queued; a present file is checked against its remote checksum and queued again if
        /// that check fails.
        /// </summary>
        public static bool CheckEoPAndAddToQueue(XmlNode objectNode, Queue<ContentDownloadRequest> _downloadingqueue)
        {
            // Must come first: it may rename the prototype value, and the file-exists test below
            // uses the new name.
            RetrieveUpdatedContentInformation(objectNode);

            XmlNode prototypeNode = objectNode.SelectSingleNode("prototype");
            if (prototypeNode != null)
            {
                XmlAttribute prototypeAttribute = prototypeNode.Attributes["value"];
                if (prototypeAttribute != null && !string.IsNullOrWhiteSpace(prototypeAttribute.Value))
                {
                    string eopFile = Path.GetFileName(prototypeAttribute.Value);
                    string localEopFilePath = Path.Combine(Configurations.PrototypesPath, eopFile);
                    // A missing file with no prototypeUrl element falls through and returns false,
                    // so the object can still land in the immediate list.
                    if (!File.Exists(localEopFilePath))
                    {
                        XmlNode prototypeUrlNode = objectNode.SelectSingleNode("prototypeUrl");
                        if (prototypeUrlNode != null)
                        {
                            XmlAttribute prototypeUrlAttribute = prototypeUrlNode.Attributes["value"];
                            // Throwing here, rather than returning false, makes PreProcessPlan
                            // drop the object from both lists.
                            if (!AddEopContentToDownloadQueue(objectNode, _downloadingqueue, localEopFilePath, prototypeUrlAttribute))
                                throw new Exception("Error adding eop to download queue");
                            return true;
                        }
                    }

                    else
                    {
                        // check if eop exist is valid if not download it again

                        XmlNode prototypeUrlNode = objectNode.SelectSingleNode("prototypeUrl");
                        // Without a prototypeUrl element, an existing file is used with no
                        // checksum check.
                        if (prototypeUrlNode != null)
                        {
                            string contentUrl = null;

                            XmlNode remoteIdNode = objectNode.SelectSingleNode("remoteID");
                            int contentID = -1;
                            if (remoteIdNode != null)
                            {
                                XmlAttribute contentIdAttr = remoteIdNode.Attributes["value"];
                                if (contentIdAttr != null && contentIdAttr.Value != null)
                                {
                                    if (int.TryParse(contentIdAttr.Value, out contentID) && contentID > 0)
                                    {
                                        contentUrl = GetUrlLinkFromServer(contentID, FileFormat.Native);
                                    }
                                }
                            }

                            XmlAttribute prototypeUrlAttribute = prototypeUrlNode.Attributes["value"];

                            // A fresh server URL is preferred. The stored prototypeUrl value is
                            // the fallback when remoteID is missing or not positive, or when the
                            // lookup fails. contentUrl may still be null here when neither is
                            // available.
                            if (contentUrl == null && prototypeUrlAttribute != null && !string.IsNullOrWhiteSpace(prototypeUrlAttribute.Value))
                                contentUrl = prototypeUrlAttribute.Value;

                            // A failed checksum queues a new download to the same local path. The
                            // request is given the stored URL attribute, and
                            // AddEopContentToDownloadQueue then fetches its own server link.
                            if (!DownloadValidator.ValidateChecksum(localEopFilePath, contentUrl))
                            {
                                if (!AddEopContentToDownloadQueue(objectNode, _downloadingqueue, localEopFilePath, prototypeUrlAttribute))
                                    throw new Exception("Error adding eop to download queue");
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds or joins a download request for a prototype file, and requires a positive
        /// remoteID. fileSize is copied into the request when it parses and is 0 otherwise. With a
        /// stored URL, that URL must answer a HEAD request before a new link is fetched from the
        /// server; without one, the server link is used directly. Returns false on a bad id, an
        /// unreachable stored URL, an empty server link or any exception, and the caller turns that
        /// into an exception.
        /// </summary>
        private static bool AddEopContentToDownloadQueue(XmlNode objectNode, Queue<ContentDownloadRequest> _downloadingqueue, string localFullpath, XmlAttribute prototypeUrlAttribute)
        {
            try
            {
                XmlNode remoteIdNode = objectNode.SelectSingleNode("remoteID");
                XmlNode fileSizeNode = objectNode.SelectSingleNode("fileSize");

                int contentId = -1;
                if (remoteIdNode != null)
                {
                    XmlAttribute contentIdAttr = remoteIdNode.Attributes["value"];
                    if (contentIdAttr != null && contentIdAttr.Value != null)
                    {
                        int.TryParse(contentIdAttr.Value, out contentId);
                    }
                }

                // A missing remoteID leaves contentId at -1, and int.TryParse sets it to 0 for
                // non-numeric text, so both cases end here.
                if (contentId <= 0) //no valid content id
                    return false;

                long ContentFileSize = 0;
                if (fileSizeNode != null)
                {
                    XmlAttribute fileSizeAttr = fileSizeNode.Attributes["value"];
                    if (fileSizeAttr != null && fileSizeAttr.Value != null)
                    {
                        long.TryParse(fileSizeAttr.Value, out ContentFileSize);
                    }
                }

                String sourcePath;

                if (prototypeUrlAttribute != null && !String.IsNullOrWhiteSpace(prototypeUrlAttribute.Value))
                {
                    sourcePath = prototypeUrlAttribute.Value;

                    // check if its expired, regenerate if not        
                    if (ValidateUrlLink(sourcePath))
                        sourcePath = GetUrlLinkFromServer(contentId, FileFormat.Native);
                    else
                        return false;
                }
                else
                    sourcePath = GetUrlLinkFromServer(contentId, FileFormat.Native);

                // GetUrlLinkFromServer returns null when the lookup fails, which leads to the
                // false result below.
                if (!String.IsNullOrWhiteSpace(sourcePath))
                {
                    bool newRequest = true;

                    // Sharing is decided by the server link. Two objects with the same remoteID
                    // share one request only when the server returns the same URL for both calls.
                    foreach (ContentDownloadRequest request in _downloadingqueue)
                    {
                        if (request.SourceURLPath == sourcePath)
                        {
                            request.Requesters.Add(objectNode);
                            newRequest = false;
                            break;
                        }
                    }

                    if (newRequest)
                    {
                        // Unlike the media requests, prototype requests also carry ContentID and
                        // FileSize.
                        ContentDownloadRequest request = new ContentDownloadRequest
                        {
                            DestinationPath = localFullpath,
                            SourceURLPath = sourcePath,
                            Type = ContentType.Eop,
                            ContentID = contentId,
                            FileSize = ContentFileSize,
                            IsDownloaded = false
                        };
                        request.Requesters.Add(objectNode);

                        _downloadingqueue.Enqueue(request);
                    }

                    return true;
                }
            }
            catch
            {
            }

            // Reached when sourcePath is empty and after any swallowed exception.
            return false;
        }

        /// <summary>
        /// Prototype check used by ValidateScene. Portal gates and smart objects are kept as they
        /// are. Otherwise, a prototype file found in Configurations.PrototypesPath keeps the object
        /// and its bare file name is stored. A missing file, or a missing or blank prototype value,
        /// marks the object for removal. Exceptions, such as unreadable isPortalGate or
        /// isSmartObject values, go up to ValidateScene.
        /// </summary>
        private static void ValidateEop(XmlNode objectNode, ref bool IsChanged, ref bool IsRemoved)
        {
            // Runs before the local lookup, so the name it may assign from the server link is the
            // one looked for; without a server link the old name is kept.
            RetrieveUpdatedContentInformation(objectNode);

            XmlNode prototypeNode = objectNode.SelectSingleNode("prototype");
            if (prototypeNode != null)
            {
                XmlAttribute prototypeAttribute = prototypeNode.Attributes["value"];
                if (prototypeAttribute != null && !string.IsNullOrWhiteSpace(prototypeAttribute.Value))
                {
                    bool isPortalGate = false;

                    XmlNode isPortalGateNode = objectNode.SelectSingleNode("isPortalGate");
                    if (isPortalGateNode != null)
                        isPortalGate = Convert.ToBoolean(isPortalGateNode.Attributes["value"].Value);

                    if (isPortalGate)
                        return;

                    bool isSmartObject = false;
                    XmlNode isSmartObjectNode = objectNode.SelectSingleNode("isSmartObject");
                    if (isSmartObjectNode != null)
                        isSmartObject = Convert.ToBoolean(isSmartObjectNode.Attributes["value"].Value);

                    if (isSmartObject)
                        return;

                    string eopFile = Path.GetFileName(prototypeAttribute.Value);
                    string localEopFilePath = Path.Combine(Configurations.PrototypesPath, eopFile);
                    if (File.Exists(localEopFilePath))
                    {
                        // Prototypes are stored as bare names; for example, "C:\lib\chair.eop"
                        // becomes "chair.eop". The media validators store full paths instead.
                        if (string.Compare(eopFile, prototypeAttribute.Value) != 0)
                        {
                            prototypeAttribute.Value = eopFile;
                            IsChanged = true;
                        }
                        return;
                    }
                    else
                    {
                        IsRemoved = true;
                        return;
                    }
                }
            }
            // Reached when there is no prototype element or attribute, or when its value is blank;
            // such objects are removed too.
            IsRemoved = true;
        }

        /// <summary>
        /// Thumbnail counterpart of RetrieveUpdatedContentInformation. With a positive remoteID it
        /// writes the server's thumbnail URL into thumbnailUrl. When the named thumbnail is not in
        /// Configurations.ThumbnailsPath, it renames the thumbnail with FileNamePrefix, the id and
        /// the URL's last path segment. A null or blank server result leaves the node as it is.
        /// </summary>
        private static void RetrieveUpdatedThumbnailInformation(XmlNode objectNode)
        {
            bool isPortalGate = false;

            XmlNode isPortalGateNode = objectNode.SelectSingleNode("isPortalGate");
            if (isPortalGateNode != null)
                isPortalGate = Convert.ToBoolean(isPortalGateNode.Attributes["value"].Value);

            if (isPortalGate)
                return;

            XmlAttribute ThumbnailAttribute = GetXmlAttribute(objectNode, "thumbnail", "value");
            if (ThumbnailAttribute != null)
            {
                string ThumbnailURL = null;

                int contentID = -1;
                XmlAttribute contentIdAttr = GetXmlAttribute(objectNode, "remoteID", "value");
                if (contentIdAttr != null && contentIdAttr.Value != null)
                {
                    if (int.TryParse(contentIdAttr.Value, out contentID) && contentID > 0)
                    {
                        ThumbnailURL = GetThumbnailUrlLinkFromServer(contentID, FileFormat.Native);
                    }

                    if (!string.IsNullOrWhiteSpace(ThumbnailURL))
                    {
                        XmlAttribute ThumbnailUrlAttribute = GetXmlAttribute(objectNode, "thumbnailUrl", "value");
                        if (ThumbnailUrlAttribute != null)
                        {
                            ThumbnailUrlAttribute.Value = ThumbnailURL;
                            Uri Url = new Uri(ThumbnailURL);
                            string FileName = Path.GetFileName(ThumbnailAttribute.Value);
                            string LocalPath = Path.Combine(Configurations.ThumbnailsPath, FileName);
                            if (!File.Exists(LocalPath))
                                ThumbnailAttribute.Value = FileNamePrefix + contentID.ToString() + "." + Path.GetFileName(Url.LocalPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues a thumbnail download when the thumbnail file is absent from
        /// Configurations.ThumbnailsPath and thumbnailUrl has a value; matching source URLs share
        /// one request. Returns true when the object waits on that request.
        /// </summary>
        public static bool CheckThumbnailAndAddToQueue(XmlNode objectNode, Queue<ContentDownloadRequest> _downloadingqueue)
        {
            // Refreshes thumbnailUrl first, so the request below uses the server's current link
            // whenever the lookup succeeds.
            RetrieveUpdatedThumbnailInformation(objectNode);

            XmlNode thumbnailNode = objectNode.SelectSingleNode("thumbnail");
            if (thumbnailNode != null)
            {
                XmlAttribute thumbnailAttribute = thumbnailNode.Attributes["value"];
                if (thumbnailAttribute != null && !string.IsNullOrWhiteSpace(thumbnailAttribute.Value))
                {
                    string thumbnailFile = Path.GetFileName(thumbnailAttribute.Value);
                    string localThumbnailFilePath = Path.Combine(Configurations.ThumbnailsPath, thumbnailFile);
                    if (!File.Exists(localThumbnailFilePath))
                    {
                        XmlNode thumbnailUrlNode = objectNode.SelectSingleNode("thumbnailUrl");
                        if (thumbnailUrlNode != null)
                        {
                            XmlAttribute thumbnailUrlAttribute = thumbnailUrlNode.Attributes["value"];
                            if (thumbnailUrlAttribute != null && !string.IsNullOrWhiteSpace(thumbnailUrlAttribute.Value))
                            {

                                bool newRequest = true;

                                foreach (ContentDownloadRequest request in _downloadingqueue)
                                {
                                    if (request.SourceURLPath == thumbnailUrlAttribute.Value)
                                    {
                                        request.Requesters.Add(objectNode);
                                        newRequest = false;
                                        break;
                                    }
                                }

                                if (newRequest)
                                {
                                    ContentDownloadRequest request = new ContentDownloadRequest
                                    {
                                        DestinationPath = localThumbnailFilePath,
                                        SourceURLPath = thumbnailUrlAttribute.Value,
                                        Type = ContentType.Thumbnail,
                                        IsDownloaded = false
                                    };
                                    request.Requesters.Add(objectNode);
                                    _downloadingqueue.Enqueue(request);
                                }

                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only refreshes the thumbnail link and name through RetrieveUpdatedThumbnailInformation.
        /// It does not test whether the file exists and does not clear the value.
        /// </summary>
        private static void ValidateThumbnail(XmlNode objectNode, ref bool IsChanged)
        {
            RetrieveUpdatedThumbnailInformation(objectNode);

            // IsChanged is left as it is here, so a thumbnail change made by the call
            // above never by itself marks the plan as updated or triggers the media warning in
            // ValidateScene.
        }
        #endregion

        #region load 

        /// <summary>
        /// Replaces the working directory with the archive's contents and loads
        /// environment.metadata into fileInfo. Returns true only when the metadata loads;
        /// extraction and metadata errors are logged and give false. The metadata file stays in the
        /// working directory afterwards.
        /// </summary>
        public bool Load(EoSInformation fileInfo, string filepath)
        {
            bool result = false;

            try
            {
                // A failure here is only logged, for example when the directory does not exist yet
                // or a file in it is locked. Extraction then goes into whatever remains.
                Directory.Delete(fileInfo.WorkingDirectory, true);
            }
            catch (Exception ex)
            {
                log.Error(String.Format("Unable to delete current working directory: {0}", fileInfo.WorkingDirectory), ex);
            }

            if (!Directory.Exists(fileInfo.WorkingDirectory))
            {
                Directory.CreateDirectory(fileInfo.WorkingDirectory);
            }

            try
            {
                log.Debug(String.Format("Extracting scene file content into {0}", fileInfo.WorkingDirectory));
                // Passes the eosFilePassword instance field as the archive password.
                _7ZipUtil.Util.UnZipEoSFile(filepath, fileInfo.WorkingDirectory, eosFilePassword);

                log.Debug("Extracting scene metadata...");
                if (fileInfo.LoadSceneMetadata(Path.Combine(fileInfo.WorkingDirectory, "environment.metadata")))
                {
                    result = true;
                }
                else
                {
                    log.Debug("Failed to load metadata of the scene!");
                }
            }
            catch (Exception ex)
            {
                log.Error(String.Format("An error was encountered at bool EoSFile.Load(EoSInformation, {0})", filepath), ex);
            }

            return result;
        }

        /// <summary>
        /// Extracts the archive as the other Load does, then reads the metadata through
        /// LoadSceneDescription and deletes environment.metadata from the working directory. Errors
        /// from the unzip step are not caught and reach the caller. A failed metadata load shows
        /// only as the absent status message.
        /// </summary>
        public void Load(
                        ref EoSInformation infor,
                        string InputFile,
                        ref List<XmlNode> protototypesloadimmediately,
                        ref List<XmlNode> protototypesdelayedload,
                        ref XmlNode viewpointcollection,
                        ref XmlNode stereo,
                        ref XmlNode color,
                        ref XmlNode annotation)
        {
            #region Decompress
            try
            {
                Directory.Delete(infor.WorkingDirectory, true);
            }
            catch (Exception ex)
            {
                log.Error("Unable to delete working directory: " + infor.WorkingDirectory, ex);
            }

            if (!Directory.Exists(infor.WorkingDirectory))
            {
                Directory.CreateDirectory(infor.WorkingDirectory);
            }

            //Extract everything to the working directory
            log.Debug("Extract scene file content into " + infor.WorkingDirectory.ToString());
            _7ZipUtil.Util.UnZipEoSFile(InputFile, infor.WorkingDirectory, eosFilePassword);

            log.Debug("Extract scene metadata...");
            LoadSceneDescription(Path.Combine(infor.WorkingDirectory, "environment.metadata"),
                                ref infor,
                                ref protototypesloadimmediately,
                                ref protototypesdelayedload,
                                ref viewpointcollection,
                                ref stereo,
                                ref color,
                                ref annotation);

            // Deletion errors are swallowed, so a locked metadata file does not fail the load.
            try { File.Delete(Path.Combine(infor.WorkingDirectory, "environment.metadata")); }
            catch { }

            #endregion

        }

        /// <summary>
        /// Strips one pair of surrounding braces from the id value; for example, "{A1B2}" becomes
        /// "A1B2" and "{}" becomes empty. Ids without both braces are left alone. Any error is
        /// logged, and the value is left as it was.
        /// </summary>
        public static void ValidateId(XmlNode objectNode)
        {
            try
            {
                XmlAttribute attribId = GetXmlAttribute(objectNode, "id", "value");
                if (attribId != null)
                {
                    string objectId = attribId.Value;
                    if (objectId.StartsWith("{") && objectId.EndsWith("}"))
                    {
                        attribId.Value = objectId.Substring(1, objectId.Length - 2);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(String.Format("An error was encountered at void AlvavelContentLoader.ValidateId({0})", objectNode != null ? objectNode.OuterXml : string.Empty), ex);
            }
        }

        public static bool ValidateEop(XmlNode objectNode, EonContentLoader loader)
        {
            bool result = false;
            try
            {
                XmlAttribute attribPrototype = GetXmlAttribute(objectNode, "prototype", "value");
            }
            catch (Exception ex)
            {
                log.Error(String.Format("An error was encountered at bool EoSFile.ValidateEop({0}, IList<ContentDownloadRequest>)", objectNode), ex);
            }
            return result;
        }
        #endregion

        #region Utility methods
        /// <summary>
        /// Password handed to _7ZipUtil.Util.UnZipEoSFile by both Load overloads, which is why they
        /// are instance methods.
        /// </summary>
        private string eosFilePassword = "<eos-file-password>";
        /// <summary>
        /// Returns the attributeName attribute of the first child selected by the XPath
        /// attributePath, relative to objectNode. Returns null when the node is null, nothing
        /// matches or the attribute is absent. An invalid XPath is logged and also gives null.
        /// </summary>
        public static XmlAttribute GetXmlAttribute(XmlNode objectNode, string attributePath, string attributeName)
        {
            XmlAttribute result = null;

            try
            {
                if (objectNode != null)
                {
                    XmlNode xmlNode = objectNode.SelectSingleNode(attributePath);
                    if (xmlNode != null)
                    {
                        result = xmlNode.Attributes[attributeName];
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(String.Format("An error was encountered at EoSFile.GetXmlAttribute({0}, {1}, {2}).", objectNode != null ? objectNode.OuterXml : string.Empty, attributePath, attributeName), ex);
            }

            return result;
        }

        /// <summary>
        /// True only when an isSmartObject value converts to true. A missing element gives false
        /// silently. Text that Convert.ToBoolean rejects, such as "1", is logged and also gives
        /// false.
        /// </summary>
        public static bool IsInteractiveShape(XmlNode objectNode)
        {
            bool result = false;

            try
            {
                XmlAttribute attribSmartObject = GetXmlAttribute(objectNode, "isSmartObject", "value");
                if (attribSmartObject != null) result = Convert.ToBoolean(attribSmartObject.Value);
            }
            catch (Exception ex)
            {
                log.Error(String.Format("An error was encountered at bool AlvavelContentLoader.IsInteractiveShape({0})", objectNode != null ? objectNode.OuterXml : string.Empty), ex);
            }

            return result;
        }

        /// <summary>
        /// Same rules as IsInteractiveShape, read from isPortalGate. Callers that read isPortalGate
        /// directly with Convert.ToBoolean throw on the values this method turns into false.
        /// </summary>
        public static bool IsPortalGate(XmlNode objectNode)
        {
            bool result = false;

            try
            {
                XmlAttribute attribPortalGate = GetXmlAttribute(objectNode, "isPortalGate", "value");
                if (attribPortalGate != null) result = Convert.ToBoolean(attribPortalGate.Value);
            }
            catch (Exception ex)
            {
                log.Error(String.Format("An error was encountered at bool EoSFile.IsPortalGate({0})", objectNode != null ? objectNode.OuterXml : string.Empty), ex);
            }

            return result;
        }

        #endregion

        #region URL handling
        /// <summary>
        /// Asks EEPortalServices.GetContent for the content in the given format and returns its
        /// ContentURL. Returns null when the call throws, including when it returns null. Callers
        /// treat a null result as a signal to keep their stored links.
        /// </summary>
        public static string GetUrlLinkFromServer(int contentID, FileFormat format)
        {
            string result = null;
            try
            {
                result = EEPortalServices.GetContent(contentID, format).ContentURL;
            }
            catch (Exception ex)
            {
                log.Error(String.Format("An error was encountered at string EoSFile.GetUrlLinkFromServer({0}, {1})", contentID, format), ex);
            }

            return result;
        }
        /// <summary>
        /// Same lookup as GetUrlLinkFromServer, but returns ThumbnailURL.
        /// </summary>
        public static string GetThumbnailUrlLinkFromServer(int contentID, FileFormat format)
        {
            string result = null;
            try
            {
                result = EEPortalServices.GetContent(contentID, format).ThumbnailURL;
            }
            catch (Exception ex)
            {
                log.Error(String.Format("An error was encountered at string EoSFile.GetThumbnailUrlLinkFromServer({0}, {1})", contentID, format), ex);
            }

            return result;
        }
        /// <summary>
        /// Probes url with a HEAD request and returns true only for a 200 or 302 response. A
        /// relative or malformed URL, a timeout or an error status raises an exception inside the
        /// try, which is logged and gives false.
        /// </summary>
        public static bool ValidateUrlLink(string url)
        {
            bool result = false;

            try
            {
                System.Net.HttpWebRequest req = System.Net.WebRequest.Create(new Uri(url)) as System.Net.HttpWebRequest;
                if (req != null)
                {
                    req.Method = "HEAD";
                    // Waits at most 15 seconds (15 * 1000 ms) for the response.
                    req.Timeout = 15 * 1000;

                    System.Net.HttpWebResponse resp = req.GetResponse() as System.Net.HttpWebResponse;
                    if (resp != null)
                        result = resp.StatusCode == System.Net.HttpStatusCode.Found ||
                            resp.StatusCode == System.Net.HttpStatusCode.OK;
                }
            }
            catch (Exception ex)
            {
                log.Error(String.Format("An error was encountered at bool EoSFile.ValidateUrlLink({0})", url), ex);
            }

            return result;
        }

        #endregion
    }
}
