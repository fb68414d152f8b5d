/*
 * Keeps a local content repository on disk and reports changes to it. Two file-system watchers on
 * the repository tree turn metadata and .eop changes into ContentAdded, ContentRemoved and
 * ContentUpdated events, and the two watcher handlers that read metadata do so under a shared
 * lock. The import methods copy a content file and its thumbnail from a path or URL into a folder
 * chosen by content type, either blocking (DownloadFile) or as background WebClient jobs tracked
 * by file name in ActiveWebClients. Other methods check whether a local copy matches its source,
 * save metadata, list metadata by folder and delete content together with its thumbnail and
 * metadata sidecar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using log4net;

using LorveVio.Control.ContentRepository.Models;

namespace LorveVio.Control.ContentRepository
{
    /// <summary>
    /// One shared instance, reached through Instance; the constructor is private and creates the
    /// repository folders and starts both watchers.
    /// </summary>
    public class RepositoryManager: IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Event delegates

        /// <summary>
        /// Raised with the metadata loaded from a newly created .metadata file.
        /// </summary>
        public delegate void ContentAddedHandler(EonLocalContent content);
        /// <summary>
        /// Receives the deleted metadata file's path with ".metadata" removed, i.e. the content
        /// file's path.
        /// </summary>
        public delegate void ContentRemovedHandler(string contentURL);
        public delegate void ContentUpdatedHandler(EonLocalContent content);

        #endregion

        #region Properties

        /// <summary>
        /// If the constructor throws, the runtime reports it as a TypeInitializationException from
        /// the nested holder, and every later access fails the same way.
        /// </summary>
        public static RepositoryManager Instance
        {
            get 
            {
                return Nested.instance;
            }
        }

        /// <summary>
        /// Handlers run on the FileSystemWatcher callback thread, not on the thread that
        /// subscribed.
        /// </summary>
        public event ContentAddedHandler ContentAdded;
        public event ContentRemovedHandler ContentRemoved;
        public event ContentUpdatedHandler ContentUpdated;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Turns a modification of a content or metadata file into ContentUpdated. An .eop change
        /// is mapped to its sidecar, e.g. "C:\repo\proto\car.eop" reads
        /// "C:\repo\proto\car.eop.metadata", so both kinds of change report the same metadata.
        /// </summary>
        private void Content_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            if (e.ChangeType != System.IO.WatcherChangeTypes.Changed)
                return;

            // A file still being written is skipped outright, with no retry, unlike the wait loop
            // in Content_Created; the next Changed event for that file is relied on instead.
            if (Utility.IsFileLocked(e.FullPath))
                return;

            // Image files change under the repository but never carry metadata, so they are
            // ignored before any path mapping.
            if (System.IO.Path.GetExtension(e.FullPath).Equals(".jpg", StringComparison.InvariantCultureIgnoreCase) ||
                System.IO.Path.GetExtension(e.FullPath).Equals(".jpeg", StringComparison.InvariantCultureIgnoreCase) ||
                System.IO.Path.GetExtension(e.FullPath).Equals(".png", StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            // This file ends in .metadata but is not per-content metadata, so it must not be
            // parsed as content.
            if (System.IO.Path.GetFileName(e.FullPath) == "categories.metadata")
            {
                return;
            }

            string metadataPath;

            // This comparison and the .eop one below are case-sensitive, unlike the image checks
            // above, so "CAR.EOP" is ignored.
            if (System.IO.Path.GetExtension(e.FullPath) == ".metadata")
            {
                metadataPath = e.FullPath;
            }
            else if (System.IO.Path.GetExtension(e.FullPath) == ".eop")
            {
                metadataPath = e.FullPath + ".metadata";
            }
            else
            {
                return;
            }

            EonLocalContent updatedContent = null;

            // Only the two watcher handlers take AccessLock; it keeps their metadata reads from
            // overlapping.
            lock (AccessLock)
            {
                updatedContent = Utility.LoadMetadataFromFile(metadataPath);
            }

            // A null result means the metadata could not be loaded, and no event is raised.
            if (updatedContent != null && ContentUpdated != null)
            {
                ContentUpdated(updatedContent);
            }
        }

        /// <summary>
        /// Raises ContentAdded when a new .metadata file appears. It polls every 100 ms until the
        /// writer releases the file; the loop has no limit, so it returns only once the file can be
        /// opened.
        /// </summary>
        private void Content_Created(object sender, System.IO.FileSystemEventArgs e)
        {
            if (System.IO.Path.GetExtension(e.FullPath) == ".metadata")
            {
                do
                {
                    Thread.Sleep(100);
                }
                while (Utility.IsFileLocked(e.FullPath));

                EonLocalContent createdContent = null;

                lock (AccessLock)
                {
                    createdContent = Utility.LoadMetadataFromFile(e.FullPath);
                }

                if (createdContent != null && ContentAdded != null)
                {
                    ContentAdded(createdContent);
                }
            }
        }

        /// <summary>
        /// Needs no file access: the content path is derived from the deleted name, e.g.
        /// "C:\repo\proto\car.eop.metadata" becomes "C:\repo\proto\car.eop".
        /// </summary>
        private void Content_Deleted(object sender, System.IO.FileSystemEventArgs e)
        {
            if (System.IO.Path.GetExtension(e.FullPath) == ".metadata")
            {
                if (ContentRemoved != null)
                {
                    ContentRemoved(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(e.FullPath), System.IO.Path.GetFileNameWithoutExtension(e.FullPath)));
                }
            }
        }

        #endregion

        /// <summary>
        /// Watches every file under the repository, but only its Changed event is subscribed.
        /// </summary>
        private System.IO.FileSystemWatcher changewatcher;
        /// <summary>
        /// Filtered to *.metadata; only Created and Deleted are subscribed.
        /// </summary>
        private System.IO.FileSystemWatcher creationwatcher;
        private object AccessLock = new object();
        /// <summary>
        /// Running async downloads keyed by destination file name only, so same-named files bound
        /// for different folders share one entry.
        /// </summary>
        private SerializableDictionary<string, WebClient> ActiveWebClients = new SerializableDictionary<string, WebClient>();


        #region constructor / destructor

        /// <summary>
        /// Holds the single instance; it is built when the runtime initializes this nested type.
        /// </summary>
        private class Nested
        {
            internal static readonly RepositoryManager instance = new RepositoryManager();
        }

        /// <summary>
        /// Folders are created before the watchers because FileSystemWatcher needs an existing
        /// directory. Handlers are attached before EnableRaisingEvents so no early event goes
        /// unhandled. Any failure is logged and rethrown.
        /// </summary>
        private RepositoryManager()
        {
            try
            {
                Utility.CreateRepository();

                changewatcher = new System.IO.FileSystemWatcher(Configurations.RepositoryPath);
                changewatcher.IncludeSubdirectories = true;

                creationwatcher = new System.IO.FileSystemWatcher(Configurations.RepositoryPath, "*.metadata");
                creationwatcher.IncludeSubdirectories = true;


                creationwatcher.Deleted += new System.IO.FileSystemEventHandler(Content_Deleted);
                creationwatcher.Created += new System.IO.FileSystemEventHandler(Content_Created);
                changewatcher.Changed += new System.IO.FileSystemEventHandler(Content_Changed);

                creationwatcher.EnableRaisingEvents = true;
                changewatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                log.Error("Exception when initialized Repository Manager", ex);
                throw ex;
            }
        }

       
        #endregion
        
        #region internal event handlers

        /// <summary>
        /// Completion callback for TriggerDownloadJob. UserState is the file name passed as the
        /// third argument of DownloadFileAsync, and it is the key into ActiveWebClients.
        /// </summary>
        private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs args)
        {
            try
            {
                WebClient client = sender as WebClient;

                string fileName = args.UserState as string;
                
                // Cancellation and errors are only logged; callers of the async import are not
                // told.
                if (args.Cancelled)
                {
                    log.Warn("Download of " + fileName + " has been cancelled!");
                }
                else if (args.Error != null)
                {
                    log.Error(" Error when downloading : " + args.Error.ToString());
                }

                // The entry is removed only if it still points at this client. When
                // TriggerDownloadJob cancelled this client and stored a newer one under the same
                // name, the newer entry survives this late callback.
                if (client == ActiveWebClients[fileName])
                {
                    ActiveWebClients.Remove(fileName);
                }

                client.Dispose();
            }
            catch (Exception ex)
            {
                log.Error("Exception when finished downloading content", ex);
            }
        }

        #endregion

        #region Public methods

        #region download methods

        /// <summary>
        /// Download Content (and its thumbnail) to local storage in Async manner
        /// </summary>
        /// <param name="metadata">Metadata of the content</param>
        public bool ImportContentToLocalStorageAsync(EonLocalContent metadata)
        {
            // The null check sits outside the try, so it throws to the caller instead of returning
            // false.
            if (metadata == null)
            {
                throw new ArgumentNullException("metadata");
            }

            try
            {
                // Folders are re-created on each import in case they were removed since startup.
                Utility.CreateRepository();

                // Besides deciding whether to download, this fills a blank metadata.Filename. When
                // the copy is current, nothing is downloaded, not even the thumbnail.
                if (!IsLocalContentUpToDate(metadata))
                {
                    // Passed by ref, so metadata may be replaced; the returned name becomes the
                    // destination file name.
                    string filename = Utility.ValidateFilename(ref metadata);

                    string source = metadata.Source;

                    if (!string.IsNullOrWhiteSpace(source))
                    {
                        // The type chain below is evaluated for every type, Video included, and
                        // its last branch matches any source ending in .eop whatever the type.
                        // Types matching no branch, such as Avatar with a non-.eop source, get no
                        // content download.
                        if (metadata.Type == ContentType.Video)
                        {
                            TriggerDownloadJob(filename, source, Configurations.VideosPath, false);
                        }

                        if (metadata.Type == ContentType.Audio)
                        {
                            TriggerDownloadJob(filename, source, Configurations.AudiosPath, false);
                        }
                        else if (metadata.Type == ContentType.Presentation)
                        {
                            TriggerDownloadJob(filename, source, Configurations.PresentationsPath, false);
                        }
                        else if (metadata.Type == ContentType.Environment ||
                                 metadata.Type == ContentType.Object ||
                                 metadata.Type == ContentType.Space ||
                                 metadata.Type == ContentType.Application ||
                                 Path.GetExtension(source).Equals(".eop", StringComparison.InvariantCultureIgnoreCase))
                        {
                            TriggerDownloadJob(filename, source, Configurations.PrototypesPath, false);
                        }
                    }

                    // Audio stops here, so audio items never get a thumbnail from this method.
                    if (metadata.Type == ContentType.Audio)
                        return true;

                    string thumbnailsource = metadata.ThumbnailSource;

                    if (!string.IsNullOrWhiteSpace(thumbnailsource))
                    {
                        filename = Path.GetFileName(thumbnailsource);

                        if (thumbnailsource != Path.Combine(Configurations.ThumbnailsPath, filename) ||
                            !File.Exists(Path.Combine(Configurations.ThumbnailsPath, filename)))
                        {
                            // Passing true cancels a still-running thumbnail job of the same name
                            // and replaces it.
                            TriggerDownloadJob(filename, thumbnailsource, Configurations.ThumbnailsPath, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Also reached when a busy content job throws in TriggerDownloadJob; the exception
                // itself is not logged.
                log.Error("Exception when importing content to local repository");
                return false;
            }

            // True means the jobs were queued or nothing was needed, not that downloads finished.
            return true;
        }

        /// <summary>
        /// Download Content (and its thumbnail) to local storage
        /// </summary>
        /// <param name="contentfilepath">Filepath or url of the content source</param>
        /// <param name="thumbnailpath">Filepath or url of the thumbnail source</param>
        /// <param name="type">Content type</param>
        public bool ImportContentToLocalStorage(string contentfilepath, string thumbnailpath, ContentType type)
        {
            try
            {
                string filename = Path.GetFileName(contentfilepath);

                if (!string.IsNullOrWhiteSpace(contentfilepath))
                {
                    if (type == ContentType.Video)
                    {
                        DownloadFile(filename, contentfilepath, Configurations.VideosPath);
                    }

                    if (type == ContentType.Audio)
                    {
                        DownloadFile(filename, contentfilepath, Configurations.AudiosPath);
                    }
                    else if (type == ContentType.Presentation)
                    {
                        DownloadFile(filename, contentfilepath, Configurations.PresentationsPath);
                    }
                    else if (type == ContentType.Environment ||
                             type == ContentType.Object ||
                             type == ContentType.Space ||
                             type == ContentType.Application ||
                             Path.GetExtension(contentfilepath).Equals(".eop", StringComparison.InvariantCultureIgnoreCase))
                    {
                        DownloadFile(filename, contentfilepath, Configurations.PrototypesPath);
                    }
                }

                if (!string.IsNullOrWhiteSpace(thumbnailpath))
                {
                    filename = Path.GetFileName(thumbnailpath);

                    if (thumbnailpath != Path.Combine(Configurations.ThumbnailsPath, filename) ||
                        !File.Exists(Path.Combine(Configurations.ThumbnailsPath, filename)))
                    {
                        DownloadFile(filename, thumbnailpath, Configurations.ThumbnailsPath);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Files already copied before the failure stay on disk.
                log.Error("Fail to import content", ex);
                return false;
            }
        }

        /// <summary>
        /// Download Content (and its thumbnail) to local storage
        /// </summary>
        /// <param name="metadata">Metadata of the content</param>
        public bool ImportContentToLocalStorage(EonLocalContent metadata)
        {
            // Blocking counterpart of the async import, with the same type routing and Audio early
            // return. DownloadFile can give up without throwing when a destination file is in use,
            // so true does not prove every file was replaced.
            if (metadata == null)
            {
                throw new ArgumentNullException("metadata");
            }

            try
            {
                Utility.CreateRepository();

                if (!IsLocalContentUpToDate(metadata))
                {
                    string filename = Utility.ValidateFilename(ref metadata);

                    string source = metadata.Source;

                    if (!string.IsNullOrWhiteSpace(source))
                    {
                        if (metadata.Type == ContentType.Video)
                        {
                            DownloadFile(filename, source, Configurations.VideosPath);
                        }

                        if (metadata.Type == ContentType.Audio)
                        {
                            DownloadFile(filename, source, Configurations.AudiosPath);
                        }
                        else if (metadata.Type == ContentType.Presentation)
                        {
                            DownloadFile(filename, source, Configurations.PresentationsPath);
                        }
                        else if (metadata.Type == ContentType.Environment ||
                                 metadata.Type == ContentType.Object ||
                                 metadata.Type == ContentType.Space ||
                                 metadata.Type == ContentType.Application ||
                                 Path.GetExtension(source).Equals(".eop", StringComparison.InvariantCultureIgnoreCase))
                        {
                            DownloadFile(filename, source, Configurations.PrototypesPath);
                        }
                    }

                    if (metadata.Type == ContentType.Audio)
                        return true;

                    string thumbnailsource = metadata.ThumbnailSource;

                    if (!string.IsNullOrWhiteSpace(thumbnailsource))
                    {
                        filename = Path.GetFileName(thumbnailsource);

                        if (thumbnailsource != Path.Combine(Configurations.ThumbnailsPath, filename) ||
                            !File.Exists(Path.Combine(Configurations.ThumbnailsPath, filename)))
                        {
                            DownloadFile(filename, thumbnailsource, Configurations.ThumbnailsPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception when importing content to local repository");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts one background download and records its client under FileName. An existing busy
        /// client for that name is cancelled when IsCancelIfExisted is true; otherwise an
        /// ApplicationException is thrown.
        /// </summary>
        private void TriggerDownloadJob(string FileName, string FileSource, string DestinationDirectory, bool IsCancelIfExisted)
        {
            // Source and destination are compared as plain strings, so only an exact match counts
            // as already in place.
            if (Path.Combine(DestinationDirectory, FileName) == FileSource)
            {
                return;
            }

            // Rejects names such as "..\x.eop" that would leave DestinationDirectory once
            // combined.
            if (!IsPathInsideDirectory(DestinationDirectory, Path.Combine(DestinationDirectory, FileName)))
            {
                throw new ArgumentException("File name resolves outside of the destination directory", "FileName");
            }

            WebClient client = null;

            if (ActiveWebClients.ContainsKey(FileName))
            {
                client = ActiveWebClients[FileName];
            }

            if (client != null)
            {
                if (client.IsBusy)
                {
                    if (IsCancelIfExisted)
                    {
                        client.CancelAsync();
                    }
                    else
                    {
                        throw new ApplicationException("Another process is already downloading the resource");
                    }
                }
            }

            // A new client is always created; the cancelled one finishes through
            // OnDownloadFileCompleted, which disposes it.
            client = new WebClient();
            
            client.Headers.Add(HttpRequestHeader.UserAgent, "AlnoRa");
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadFileCompleted);
            
            ActiveWebClients[FileName] = client;

            // The Uri needs an absolute path or URL. A relative path throws UriFormatException,
            // which the caller's catch turns into false. An absolute local path becomes a file
            // URI, which WebClient can also read.
            client.DownloadFileAsync(new Uri(FileSource), Path.Combine(DestinationDirectory, FileName), FileName);
        }

        /// <summary>
        /// Blocking copy from a path or URL. Unlike TriggerDownloadJob, the containment check comes
        /// first, and an existing destination is deleted before downloading.
        /// </summary>
        private void DownloadFile(string FileName, string FileSource, string DestinationDirectory)
        {
            string FileDest = Path.Combine(DestinationDirectory, FileName);

            if (!IsPathInsideDirectory(DestinationDirectory, FileDest))
            {
                throw new ArgumentException("File name resolves outside of the destination directory", "FileName");
            }

            // Skipped only when the source is literally the destination path and that file exists.
            if (FileDest == FileSource && File.Exists(FileDest))
            {
                return;
            }

            if (File.Exists(FileDest))
            {
                try
                {
                    File.Delete(FileDest);
                }
                catch (Exception ex)
                {
                    // A destination held open elsewhere is left as is; the method returns without
                    // throwing, so the caller treats the import as done.
                    log.Error("File " + FileDest + " already existed but is already in use", ex);
                    return;
                }
            }

            WebClient client = new WebClient();

            client.Headers.Add(HttpRequestHeader.UserAgent, "AlnoRa");
            client.DownloadFile(new Uri(FileSource), FileDest);
        }

       
        #endregion

        #region Get & Locate Metadata 

        /// <summary>
        /// Check if the local content (if exists) with the specified details is uptodate compared from the specified source.
        /// </summary>
        /// <param name="metadata">Metadata of the content</param>
        public bool IsLocalContentUpToDate(EonLocalContent metadata)
        {
            // A blank Filename is generated and written back into metadata as a side effect.
            if (metadata == null)
            {
                // Thrown outside the try, unlike the other failures, which are logged.
                throw new ArgumentNullException("metadata");
            }

            try
            {
                string filename = metadata.Filename;

                if (string.IsNullOrWhiteSpace(filename))
                {
                    filename = Utility.GenerateFilename(metadata);

                    metadata.Filename = filename;
                }

                // The folder depends on the metadata, so the same file name can live in several
                // type folders.
                string localcontent = Path.Combine(Utility.GetContentDestinationPath(metadata), filename);

                // No local copy means it is out of date, so the caller downloads it.
                if (!File.Exists(localcontent))
                {
                    return false;
                }

                string source = metadata.Source;

                if (string.IsNullOrWhiteSpace(source))
                {
                    log.Warn("Source is not provided, so assume that it is already uptodate since there is no way to check");
                    return true;
                }

                FileInfo fileinfo = new FileInfo(localcontent);

                // A relative or malformed source throws UriFormatException here; the catch below
                // treats that as up to date.
                Uri uri = new Uri(source);
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath))
                    {
                        log.Warn("Source is no longer existed, so assume that it is already uptodate since there is no way to check");
                        return true;
                    }
                    FileInfo freshfileinfo = new FileInfo(uri.LocalPath);
                    
                    // Current when the recorded Last_Modified is not earlier than the source's
                    // write time and both sizes match. Example: Last_Modified 10:00, source
                    // written 09:30, both 2048 bytes, gives true; the source rewritten at 10:05
                    // gives false.
                    return DateTime.Compare(metadata.Last_Modified,freshfileinfo.LastWriteTime) >= 0 && freshfileinfo.Length == fileinfo.Length;
                }
                else
                {
                    WebRequest request = WebRequest.Create(uri);
                    // HEAD fetches only headers, so the check does not download the content.
                    request.Method = "HEAD";

                    if (request is HttpWebRequest)
                    {
                        HttpWebRequest httprequest = request as HttpWebRequest;

                        httprequest.UserAgent = "AlnoRa";
                    }

                    // GetResponse throws on an HTTP error status; the general catch logs it and
                    // the method returns false, which triggers a download.
                    using (WebResponse response = request.GetResponse())
                    {
                        if (response is HttpWebResponse)
                        {
                            HttpWebResponse httpresponse = response as HttpWebResponse;

                            // The same rule as for local files, using the server's Last-Modified
                            // and Content-Length. A response without a length reports -1, which
                            // never matches, so the file counts as stale.
                            return DateTime.Compare(metadata.Last_Modified, httpresponse.LastModified) >= 0 && httpresponse.ContentLength == fileinfo.Length;
                        }
                    }
                }
            }
            catch (UriFormatException ex)
            {
                log.Debug("Can not locate the source, so, just ignore");
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Fail to check IsLocalContentUpToDate", ex);
            }

            return false;
        }

        /// <summary>
        /// Writes the sidecar metadata next to the content. The folder is taken from the metadata
        /// before ValidateFilename, and the content file's path is passed to SaveMetadata, not the
        /// .metadata path.
        /// </summary>
        public void SaveContentMetadataToLocalStorage(EonLocalContent metadata)
        {
            string metadestpath = Utility.GetContentDestinationPath(metadata);

            string filename = Utility.ValidateFilename(ref metadata);

            if (!IsPathInsideDirectory(metadestpath, Path.Combine(metadestpath, filename)))
            {
                throw new ArgumentException("File name resolves outside of the content directory", "metadata");
            }

            Utility.SaveMetadata( metadata, 
                                  Path.Combine(metadestpath, filename));

        }

        #region helper private method
        /// <summary>
        /// Both paths are normalized with GetFullPath before a case-insensitive prefix test. The
        /// added separator stops "C:\repo\thumbs" from matching "C:\repo\thumbs2\a.png". Example:
        /// base "C:\repo\thumbs" and "C:\repo\thumbs\..\a.eop" resolve to "C:\repo\a.eop", giving
        /// false. The base folder itself also gives false, and an empty base means the current
        /// directory.
        /// </summary>
        private static bool IsPathInsideDirectory(string baseDirectory, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Replaces the file's access rules with full control for the current user and SYSTEM only.
        /// Failures are logged at debug level and swallowed, so the file keeps its earlier
        /// permissions.
        /// </summary>
        private void setACLUserOnly(string path)
        {
            try
            {
                string userAccount = Environment.MachineName.ToUpper() + "\\" + Environment.UserName.ToUpper();
                System.Security.AccessControl.FileSecurity fileSecurity = new FileInfo(path).GetAccessControl();
                // Turns off inheritance without copying inherited rules, so only the rules added
                // below remain in force.
                fileSecurity.SetAccessRuleProtection(true, false);
                System.Security.AccessControl.AuthorizationRuleCollection rules = fileSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));
                foreach (System.Security.AccessControl.AuthorizationRule rule in rules)
                {
                    if (rule is System.Security.AccessControl.AccessRule)
                        fileSecurity.RemoveAccessRule((System.Security.AccessControl.FileSystemAccessRule)rule);
                }

                fileSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(userAccount, System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));
                fileSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule("SYSTEM", System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));

                new FileInfo(path).SetAccessControl(fileSecurity);
            }
            catch (Exception ex)
            {
                log.Debug("Error setting ACL for metadata " + path);
            }
        }
        #endregion
        /// <summary>
        /// Same save as SaveContentMetadataToLocalStorage, followed by restricting access to the
        /// written metadata file.
        /// </summary>
        public void SaveContentMetadataToLocalStorage_CurrentUserOnly(EonLocalContent metadata)
        {
            string metadestpath = Utility.GetContentDestinationPath(metadata);

            string filename = Utility.ValidateFilename(ref metadata);

            string fullpath = Path.Combine(metadestpath, filename);

            if (!IsPathInsideDirectory(metadestpath, fullpath))
            {
                throw new ArgumentException("File name resolves outside of the content directory", "metadata");
            }

            Utility.SaveMetadata(metadata, fullpath);

            // Finds the file SaveMetadata wrote: "car.eop" becomes "car.eop.metadata", while a
            // name already ending in .metadata is kept.
            if (String.Compare(Path.GetExtension(fullpath), ".metadata", true) != 0)
            {
                fullpath = fullpath + ".metadata";
            }

            setACLUserOnly(fullpath);
        }


        /// <summary>
        /// Load the metadata of the specific content which has been kept in the local storage
        /// </summary>
        /// <param name="filename">file name of the content</param>
        public EonLocalContent LoadContentMetadataFromLocalStorage(string filename)
        {
            // A whitespace name is rejected with ArgumentNullException, not just null.
            if (string.IsNullOrWhiteSpace(filename))
            {
                throw new ArgumentNullException("filename");
            }

            // The folder is chosen from the file name alone, through the string overload.
            string metadestpath = Utility.GetContentDestinationPath(filename);

            
            string metadataPath = Path.Combine(metadestpath, filename + ".metadata");
            if (!File.Exists(metadataPath))
            {
                // A missing sidecar returns null, which the string overload of
                // RemoveContentFromLocalStorage turns into false.
                return null;
            }
            return Utility.LoadMetadataFromFile(metadataPath);
        }

        #region extra method for 3D content
        /// <summary>
        /// Loads every metadata file in one folder, without subfolders. Content path is the
        /// metadata path with ".metadata" removed, e.g. "C:\repo\proto\car.eop.metadata" gives
        /// "C:\repo\proto\car.eop". Unreadable metadata is deleted. Readable metadata whose content
        /// file is missing is skipped but left on disk. A missing folder makes GetFiles throw to
        /// the caller.
        /// </summary>
        private List<EonLocalContent> LoadMetadataList(string directoryPath, string pattern)
        {
            List<EonLocalContent> contents = new List<EonLocalContent>();
            DirectoryInfo folder = new DirectoryInfo(directoryPath);
            foreach(FileInfo item in folder.GetFiles(pattern))
            {
                string contentname = item.FullName.Replace(".metadata",String.Empty); 
                EonLocalContent metadata = Utility.LoadMetadataFromFile(item.FullName);

                if (metadata == null)
                {
                    try
                    {
                        File.Delete(item.FullName);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Failed to delete corrupted metadata file: " + item.FullName, ex);
                    }
                }

                if (metadata != null && File.Exists(contentname))
                    contents.Add(metadata);
            }
            return contents;
        }

        /// <summary>
        /// Load the metadata of the all .eop content which has been kept in the local storage
        /// </summary>
        public List<EonLocalContent> LoadAllEopMetadataFromLocalStorage()
        {
            // The pattern keeps only .eop sidecars, excluding other metadata in the prototypes
            // folder.
            return LoadMetadataList(Configurations.PrototypesPath, "*.eop.metadata");
        }
              
        /// <summary>
        /// Load the metadata of the all audio content which has been kept in the local storage
        /// </summary>
        public List<EonLocalContent> LoadAllAudioMetadataFromLocalStorage()
        {
            return LoadMetadataList(Configurations.AudiosPath, "*.metadata");
        }

        /// <summary>
        /// Load the metadata of the all video content which has been kept in the local storage
        /// </summary>
        public List<EonLocalContent> LoadAllVideoMetadataFromLocalStorage()
        {
            return LoadMetadataList(Configurations.VideosPath, "*.metadata");
        }

        /// <summary>
        /// Load the metadata of the all presentation content which has been kept in the local storage
        /// </summary>
        public List<EonLocalContent> LoadAllPresentationMetadataFromLocalStorage()
        {
            return LoadMetadataList(Configurations.PresentationsPath, "*.metadata");
        }
        
        /// <summary>
        /// Load the metadata of the all environment object which has been kept in the local storage
        /// </summary>
        public List<EonLocalContent> LoadAllEnvironmentMetadata()
        {
            // Space and Environment prototypes plus Environment-typed items from the environments
            // folder; Union drops only entries equal under EonLocalContent's own equality.
            return LoadAllEopMetadataFromLocalStorage().Where(s => s.Type == ContentType.Space || s.Type == ContentType.Environment)
                    .Union(LoadMetadataList(Configurations.EnvironmentsPath,"*.metadata").Where(env => env.Type == ContentType.Environment))
                    .ToList();
        }

        /// <summary>
        /// Load the metadata of all application which has been kept in the local storage
        /// </summary>
        public List<EonLocalContent> LoadAll3DApplicationMetadata()
        {
            // Applications are taken from the prototype folder only.
            return LoadAllEopMetadataFromLocalStorage().Where(q => q.Type == ContentType.Application).ToList();
        }
        #endregion

        #endregion

        #region local storage maintenance method

        /// <summary>
        /// Deletes the content file, its thumbnail and its sidecar, in that order. A missing
        /// content file throws before anything is deleted. A missing sidecar throws after the
        /// content and thumbnail are gone, so false can follow a partial removal. Every failure is
        /// logged and returns false.
        /// </summary>
        public bool RemoveContentFromLocalStorage(EonLocalContent metadata)
        {
            try
            {
                string metadestpath = Utility.GetContentDestinationPath(metadata);

                string contentPath = Path.Combine(metadestpath, metadata.Filename);
                if (!IsPathInsideDirectory(metadestpath, contentPath) ||
                    !IsPathInsideDirectory(metadestpath, contentPath + ".metadata"))
                {
                    throw new ArgumentException("File name resolves outside of the content directory", "metadata");
                }

                if (File.Exists(contentPath))
                {
                    File.Delete(contentPath);
                }
                else
                {
                    throw new FileNotFoundException(contentPath);
                }

                // GetFileName strips any folder from Thumbnail, so only a file inside
                // ThumbnailsPath can be deleted.
                string thumbnailurl = Path.Combine(Configurations.ThumbnailsPath, Path.GetFileName(metadata.Thumbnail));
                if (File.Exists(thumbnailurl))
                {
                    File.Delete(thumbnailurl);
                }

                string metaurl = Path.Combine(metadestpath,metadata.Filename + ".metadata");

                if (File.Exists(metaurl))
                {
                    File.Delete(metaurl);
                }
                else
                {
                    throw new FileNotFoundException(metaurl);
                }

                return true;
            }
            catch (Exception ex)
            {
                log.Error("Exception in RemoveContentFromLocalStorage", ex);
            }

            return false;
        }

        /// <summary>
        /// Resolves the metadata by file name first; a blank name throws inside the try and comes
        /// back as false.
        /// </summary>
        public bool RemoveContentFromLocalStorage(string filename)
        {
            try
            {
                EonLocalContent metadata = LoadContentMetadataFromLocalStorage(filename);

                if (metadata == null)
                {
                    return false;
                }

                return RemoveContentFromLocalStorage(metadata);
            }
            catch (Exception ex)
            {
                log.Error("Exception in RemoveContentFromLocalStorage", ex);
            }

            return false;
        }

        #endregion

        #region Dispose / Destructor

        /// <summary>
        /// Unsubscribing works with new delegate instances because delegates on the same target and
        /// method compare equal. Running downloads in ActiveWebClients are not cancelled, and
        /// Instance keeps returning this object, which then raises no more watcher events.
        /// </summary>
        public void Dispose()
        {
            creationwatcher.Deleted -= new FileSystemEventHandler(Content_Deleted);
            creationwatcher.Created -= new FileSystemEventHandler(Content_Created);
            changewatcher.Changed -= new FileSystemEventHandler(Content_Changed);

            changewatcher.Dispose();
            creationwatcher.Dispose();
        }

        #endregion

        #endregion
    }
}
