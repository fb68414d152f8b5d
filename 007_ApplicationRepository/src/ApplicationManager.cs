/*
 * Manages locally installed applications fetched from a portal service. Each application id gets
 * two folders: one under the archive root holds the downloaded archive, thumbnail and XML
 * metadata, and one under the repository root holds the unpacked files. Installing takes two calls
 * in order: StartDownloadEonApplication begins a download through the shared downloader and
 * returns its id, and once that download has finished, ProcessEonApplicationDownload fetches the
 * thumbnail, unpacks the archive and writes the metadata. LoadApplications rebuilds the installed
 * list from those metadata files, and CheckForUpdate compares their saved timestamps with the
 * portal's. License calls are passed to the license manager singleton, and download-progress calls
 * to the downloader singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.AppStoreService;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using System.Xml;
using log4net;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace ApplicationRepository
{    
    /// <summary>
    /// Holds the metadata file name in one place; ApplicationManager copies it into its own field
    /// when its single instance is built.
    /// </summary>
    public class Shared
    {
        public static  string eonmetadatafilename = "eonappmetadata.xml";
    }
    // Methods in this class should throw exceptions when an error occurs.
    class ApplicationManager : IApplications
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The single instance is built when the type is first used, so the constructor's folder
        /// setup runs once per process; the repository factory hands out this same object.
        /// </summary>
        private static readonly ApplicationManager instance = new ApplicationManager();
        /// <summary>
        /// Both roots are read from configuration once, when the instance is built, and every
        /// per-application path is one of these roots combined with the numeric application id.
        /// </summary>
        private string rooteonapplicationrepository = LorveVio.Control.ContentRepository.Configurations.ApplicationPath;
        private string rooteonapplicationarchive = LorveVio.Control.ContentRepository.Configurations.ArchivedApplicationPath;
        private string eonmetadatafilename = Shared.eonmetadatafilename;
        //File containing checksum that is to be 
        //on same directory and file name ass the file downloaded with .sh1 extension
        private const string CHECKSUMEXT = ".sh1";
        /// <summary>
        /// Creates any missing root folder and adds the Everyone rule to it; failures are only
        /// logged, so the instance still exists and later calls that touch a missing root may
        /// throw.
        /// </summary>
        ApplicationManager()
        {
            try
            {
                if (!Directory.Exists(rooteonapplicationarchive))
                {
                    Directory.CreateDirectory(rooteonapplicationarchive);
                    SetAccessRuletoEveryone(rooteonapplicationarchive);

                }
                if (!Directory.Exists(rooteonapplicationrepository))
                {
                    Directory.CreateDirectory(rooteonapplicationrepository);
                    SetAccessRuletoEveryone(rooteonapplicationrepository);
                }
            }
            catch (Exception e) { log.Debug("Error creating eon application repository directories" + e); }
        }
        /// <summary>
        /// Validate SHA1 checksum for specified file
        /// </summary>
        /// <param name="inputfilepath"></param>
        /// <param name="inputfileurl"></param>
        /// <returns></returns>
        private static bool ValidateChecksum(string inputfilepath, string inputfileurl)
        {
            bool hasCheckSum = false;
            // The checksum file sits beside the target with ".sh1" appended to both path and URL,
            // so app.zip pairs with app.zip.sh1.
            String chkfilepath = inputfilepath + CHECKSUMEXT;
            String chkfileurl = inputfileurl + CHECKSUMEXT;
            using (WebClient webClient = new WebClient())
            {
                try
                {
                    // A failed checksum download is logged and not rethrown.
                    webClient.DownloadFile(chkfileurl, chkfilepath);
                    hasCheckSum = true;
                }
                catch (Exception ex)
                {
                    log.Error("Unable to retrive checksum for " + inputfileurl, ex);
                    hasCheckSum = false;
                }
            }
            hasCheckSum = false;

            if (!hasCheckSum)
                return true;

            string current = "";
            string tok = "";
            byte[] content = File.ReadAllBytes(inputfilepath);
            byte[] hash = System.Security.Cryptography.SHA1.Create().ComputeHash(content);
            // Builds a lowercase hex string with two characters per byte: 0x0A formats as "a" and
            // is padded to "0a", so the 20 SHA-1 bytes give 40 characters.
            foreach (byte b in hash)
            {
                tok = b.ToString("X").ToLower();
                current += (tok.Length == 1 ? "0" : "") + tok;
            }
            using (TextReader tr = new StreamReader(chkfilepath))
            {
                // The whole checksum file must equal that string exactly; trailing whitespace or
                // uppercase digits make CompareTo non-zero, and the method then returns false.
                if (0 != tr.ReadToEnd().CompareTo(current)) return false;
            }

            return true;
        }
        /// <summary>
        /// Passes straight to the license manager singleton, as do the other license methods
        /// further down.
        /// </summary>
        public void ValidateLicenses()
        {
            LicenseManager.Instance.ValidateLicenses();
        }
        public static ApplicationManager Instance { get { return instance; } }
        private void SetAccessRuletoEveryone(string targetfolder)
        {
            // Grants the Everyone group full control; with ObjectInherit plus InheritOnly, the
            // rule applies only to files later created in the folder, not to the folder itself or
            // its subfolders.
            System.Security.AccessControl.FileSystemAccessRule everyone_rule = new System.Security.AccessControl.FileSystemAccessRule("Everyone", System.Security.AccessControl.FileSystemRights.FullControl,
                System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.InheritOnly, System.Security.AccessControl.AccessControlType.Allow);
            // Only the group section of the existing security descriptor is read before the rule
            // is added and the result is written back.
            System.Security.AccessControl.DirectorySecurity security = new System.Security.AccessControl.DirectorySecurity(targetfolder, System.Security.AccessControl.AccessControlSections.Group);
            security.AddAccessRule(everyone_rule);
            new DirectoryInfo(targetfolder).SetAccessControl(security);
        }
        /// <summary>
        /// Empties dir: its files always, and with recursive true also every subfolder, which is
        /// emptied first and then removed; dir itself stays. Returns false when dir does not exist
        /// or any delete throws, and whatever was deleted before the error stays deleted.
        /// </summary>
        public bool RecursiveDelete(string dir, bool recursive)
        {
            bool retval = false;
            try
            {
                if (!Directory.Exists(dir))
                {
                    retval = false;
                }
                else
                {
                    // Recursively iterate through all subdirectories
                    string[] subdirectoryList = Directory.GetDirectories(dir);
                    string[] dircontents = Directory.GetFiles(dir);

                    foreach (string file in dircontents)
                    {
                        File.Delete(file);
                    }

                    if (recursive)
                    {
                        foreach (string subdirectory in subdirectoryList)
                        {
                            // The inner result is not checked; if a subfolder still holds
                            // anything, the Directory.Delete below throws and the outer catch
                            // returns false.
                            RecursiveDelete(subdirectory, recursive);
                            Directory.Delete(subdirectory);
                        }
                    }
                    retval = true;
                }
            }
            catch (Exception ex)
            {
                retval = false;
                log.Debug("Error deleting directory " + ex);
            }
            return retval;
        }
        /// <summary>
        /// Replaces outFolder's contents with the file entries of the archive and returns false,
        /// after logging, on any failure; files written before a failing entry remain on disk.
        /// </summary>
        private bool UnzipEonApplication(string archiveFilenameIn, string password, string outFolder)
        {
            bool retval = true;
            ZipFile zf = null;
            try
            {
                 // Clears earlier contents first; the result is ignored, so a missing outFolder is
                 // fine, because folders are created per entry below.
                 RecursiveDelete(outFolder,true);
                FileStream fs = File.OpenRead(archiveFilenameIn);
                zf = new ZipFile(fs);
                // The trailing separator keeps the prefix check exact: with outFolder C:\apps\12,
                // an entry resolving to C:\apps\123\x would otherwise pass, since "C:\apps\12" is
                // a prefix of it.
                string fullOutFolder = Path.GetFullPath(outFolder);
                if (!fullOutFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    fullOutFolder += Path.DirectorySeparatorChar;
                }
                // An empty password, as ProcessEonApplicationDownload passes, leaves Password
                // unset.
                if (!String.IsNullOrEmpty(password))
                {
                    zf.Password = password;     // AES encrypted entries are handled automatically
                }
                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                    {
                        continue;           // Ignore directories
                    }
                    String entryFileName = zipEntry.Name;

                    byte[] buffer = new byte[4096];     // 4K is optimum
                    Stream zipStream = zf.GetInputStream(zipEntry);

                    // Entry names containing ".." or rooted paths can resolve elsewhere; any entry
                    // that lands outside fullOutFolder aborts the whole extraction through the
                    // catch below.
                    String fullZipToPath = Path.GetFullPath(Path.Combine(outFolder, entryFileName));
                    if (!fullZipToPath.StartsWith(fullOutFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception("Zip entry " + entryFileName + " resolves outside the output folder");
                    }
                    string outPathFolder = Path.GetDirectoryName(fullZipToPath);
                    // Folders are created from each file's path because directory entries are
                    // skipped above.
                    if (outPathFolder.Length > 0) Directory.CreateDirectory(outPathFolder);

                    // Unzip file in buffered chunks. This is just as fast as unpacking
                    // to a buffer the full size of the file, but does not waste memory.
                    // The "using" will close the stream even if an exception occurs.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Debug("Error unzipping eon application " + ex);
                retval = false;
            }
            finally
            {
                if (zf != null)
                {
                    // The FileStream opened above is not in a using block, so setting
                    // IsStreamOwner before Close is what releases that file handle as well.
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }

            return retval;
        }
        /// <summary>
        /// Writes localappinfo as UTF-16 XML, replacing any existing metadata file, and returns
        /// false instead of throwing when serialization or file access fails.
        /// </summary>
        private bool CreateEonApplicationMetaData(string targetdirectorypath, LocalApplicationInfor localappinfo)
        {
            String filepath = Path.Combine(targetdirectorypath, eonmetadatafilename);
            XmlSerializer serializer = new XmlSerializer(localappinfo.GetType());
            try
            {
                using (Stream fileStream = new FileStream(filepath, FileMode.Create))
                {
                    XmlWriter writer = new XmlTextWriter(fileStream, Encoding.Unicode);
                    serializer.Serialize(writer, localappinfo);
                    writer.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Debug(ex);
            }
            return false;
        }
        /// <summary>
        /// Reads the metadata file back and returns null when the file is missing or unreadable;
        /// LoadApplications treats that as not installed.
        /// </summary>
        private LocalApplicationInfor ReadEonApplicationMetadata(string targetdirectorypath)
        {
            String filepath = Path.Combine(targetdirectorypath, eonmetadatafilename);
            XmlSerializer serializer = new XmlSerializer(typeof(LocalApplicationInfor));
            try
            {

                using (Stream fileStream = new FileStream(filepath, FileMode.Open))
                {
                    XmlTextReader reader = new XmlTextReader(fileStream);
                    // With no resolver set, external resources referenced in the XML are not
                    // fetched during parsing.
                    reader.XmlResolver = null;
                    LocalApplicationInfor retval = (LocalApplicationInfor)serializer.Deserialize(reader);
                    reader.Close();
                    return retval;
                }
            }
            catch (Exception ex)
            {
                log.Debug(ex);
            }

            return null;
        }
        /// <summary>
        /// Lists installed applications by scanning each id folder under the archive root, where
        /// CreateAndSaveAppMetadata writes the metadata; folders without readable metadata, such as
        /// one whose download has not been processed yet, are skipped.
        /// </summary>
        public List<LocalApplicationInfor> LoadApplications()
        {
            List<LocalApplicationInfor> localapps = new List<LocalApplicationInfor>();

            foreach (string dir in Directory.GetDirectories(rooteonapplicationarchive))
            {
                LocalApplicationInfor metadataInfo = ReadEonApplicationMetadata(dir);
                if (metadataInfo != null)
                {
                    // License info is saved as null in the file, so it is looked up fresh on every
                    // load.
                    metadataInfo.ApplicationLicenseInfo = GetLicenseInfo(metadataInfo.ApplicationId);
                    localapps.Add(metadataInfo);
                }
            }

            return localapps;
        }
        private void RemoveEonApplicationDirectory(int AppId)
        {
            string eonrepositorydir = Path.Combine(rooteonapplicationrepository, AppId.ToString());
            try
            {
                Directory.Delete(eonrepositorydir, true);
            }
            catch (Exception e) { log.Debug("Error deleting eon application folders " + e); }
        }
        /// <summary>
        /// Deletes both folders of an application. The repository folder goes first, so if it is
        /// missing or locked the exception skips the archive delete, and the method returns false
        /// with the archive still present.
        /// </summary>
        public bool DeleteApplication(int AppId)
        {
            string eonrepositorydir = Path.Combine(rooteonapplicationrepository, AppId.ToString());
            string eonarchiverepositorydir = Path.Combine(rooteonapplicationarchive, AppId.ToString());
            try
            {
                Directory.Delete(eonrepositorydir, true);
                Directory.Delete(eonarchiverepositorydir, true);
                return true;
            }
            catch (Exception e) { log.Debug("Error deleting eon application folders " + e); }
            return false;
        }
        /// <summary>
        /// Returns a list of appid that has changes in the portal side.
        /// </summary>
        /// <returns></returns>
        public List<int> CheckForUpdate()
        {
            // Asks the portal once for all installed ids and returns each id whose portal
            // timestamp is later than the one saved at install; ids the portal does not return are
            // left out. Example: saved 10:00 and portal 11:00 gives the id, while equal times do
            // not. An exception from the portal call yields an empty list.
            List<int> retval = new List<int>();
            List<int> queryappidlist= new List<int>();
            try
            {
                List<LocalApplicationInfor> localapplist = LoadApplications();
                foreach (LocalApplicationInfor appInfo in localapplist)
                {
                    queryappidlist.Add(appInfo.ApplicationId);
                }
                MelroNoInfoCollection appinfoset = EEPAppStoreServices.GetAppInfo(queryappidlist.ToArray());
                foreach (LocalApplicationInfor localapp in localapplist)
                {
                    foreach (MelroNoInfo app in appinfoset)
                    {
                        if(app.ApplicationID == localapp.ApplicationId)
                        {
                            if (localapp.Timestamp < app.ApplicationTimeStamp) retval.Add(localapp.ApplicationId);
                            // Stops at the first portal entry with a matching id.
                            break;
                        }
                    }
                }
            }
            catch (Exception e) { log.Debug("Error checking for application updates " + e); }
            
            return retval;
        }
        /// <summary>
        /// Returns null on any portal error; both install steps turn that null into an exception.
        /// </summary>
        private MelroNoInfo QueryMelroNoInfo(int appid)
        {
            try
            {
                return EEPAppStoreServices.GetAppInfo(appid);
            }
            catch (Exception e) { log.Debug("Exception in QueryMelroNoInfo " + e); }

            return null;
        }
        /// <summary>
        /// Creates the archive and repository folders for appid if they are missing; the archive
        /// folder must exist before the download target inside it is written.
        /// </summary>
        private void InitializeEonApplicationRepository(int appid)
        {
            string eonrepositorydir = EonApplicationRepositoryPath(appid);
            string eonarchiverepositorydir = EonApplicationArchiveRepositoryPath(appid);

            if (!Directory.Exists(eonarchiverepositorydir))
            {
                Directory.CreateDirectory(eonarchiverepositorydir);
                SetAccessRuletoEveryone(eonarchiverepositorydir);
            }
            if (!Directory.Exists(eonrepositorydir))
            {
                Directory.CreateDirectory(eonrepositorydir);
                SetAccessRuletoEveryone(eonrepositorydir);
            }
        }
        private string EonApplicationArchiveRepositoryPath(int appid)
        {
            return Path.Combine(rooteonapplicationarchive, appid.ToString());
        }
        private string EonApplicationRepositoryPath(int appid)
        {
            return Path.Combine(rooteonapplicationrepository, appid.ToString());
        }
        /// <summary>
        /// First install step: gets the archive URL from the portal, prepares the folders and
        /// starts the download into the archive folder under the URL's file name, so a path ending
        /// in /apps/demo.zip becomes demo.zip. Returns the downloader's id, which the Retrieve
        /// methods and GetRemoteFileSize take.
        /// </summary>
        public int StartDownloadEonApplication(int appid, DownloadEventFinishedHandler downloadfinishedhandler)
        {
            MelroNoInfo appinfo = QueryMelroNoInfo(appid);
            if (appinfo == null)
            {
                throw new Exception("Unable to contact portal service");
            }
            InitializeEonApplicationRepository(appid);

            Uri appUri = new Uri(appinfo.ApplicationURL);

            string filenameapp = Path.Combine(EonApplicationArchiveRepositoryPath(appid), Path.GetFileName(appUri.LocalPath));

            IDownloader downloader = DownloaderFactory.GetDownloader();

            return downloader.DownloadFile(appinfo.ApplicationURL, filenameapp,downloadfinishedhandler);
        }
        /// <summary>
        /// Downloads synchronously and reports failure as false; the exception detail is not
        /// logged.
        /// </summary>
        private bool DownloadThumbnail(string urlthumbnail, string filenamethumbnail)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.DownloadFile(urlthumbnail, filenamethumbnail);
                webClient.Dispose();
            }
            catch(Exception)
            {
                log.Debug("Error downloading thumbnail!");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds metadata from the portal record; the simulation paths are fixed names inside the
        /// repository folder and are set whether or not the archive contained those files.
        /// </summary>
        private LocalApplicationInfor CreateAndSaveAppMetadata(MelroNoInfo appinfo, int appid,string filenamethumbnail)
        {
            LocalApplicationInfor appmetadata = new LocalApplicationInfor();
            // The id comes from the portal record, not from the appid argument, while the folders
            // are named by appid.
            appmetadata.ApplicationId = appinfo.ApplicationID;
            appmetadata.ApplicationDescription = appinfo.Description;
            appmetadata.ApplicationName = appinfo.Name;
            appmetadata.LocalThumbnailPath = filenamethumbnail;
            appmetadata.NormalSimulationFilePath = Path.Combine(EonApplicationRepositoryPath(appid), "normal.edz");
            appmetadata.StereoSimulationFilePath = Path.Combine(EonApplicationRepositoryPath(appid), "stereo.edz");
            appmetadata.InterleavedSimulationFilePath = Path.Combine(EonApplicationRepositoryPath(appid), "interleaved.edz");
            appmetadata.AboveBelowSimulationFilePath = Path.Combine(EonApplicationRepositoryPath(appid), "abovebelow.edz");
            appmetadata.LeftRightSimulationFilePath = Path.Combine(EonApplicationRepositoryPath(appid), "leftright.edz");
            appmetadata.Timestamp = appinfo.ApplicationTimeStamp;
            appmetadata.CompanyName = appinfo.CompanyName;
            appmetadata.DisplayInformation = appinfo.DisplayText;
            appmetadata.ApplicationHelpUrl = appinfo.ApplicationInfoURL;
            // Left null here; LoadApplications fills the license on every load.
            appmetadata.ApplicationLicenseInfo = null;
            // Saved in the archive folder, where LoadApplications looks for it.
            if(!CreateEonApplicationMetaData(EonApplicationArchiveRepositoryPath(appid), appmetadata))
            {
                throw new Exception("error writing eon application metadata file");
            }
            return appmetadata;
        }
        /// <summary>
        /// Second install step, to be called only after the download from
        /// StartDownloadEonApplication has finished. It queries the portal again, fetches the
        /// thumbnail, unpacks the archive into the cleared repository folder and saves the
        /// metadata. Each failing step throws and leaves files from earlier steps in place.
        /// </summary>
        public LocalApplicationInfor ProcessEonApplicationDownload(int appid)
        {
            MelroNoInfo appinfo = QueryMelroNoInfo(appid);
            if (appinfo == null)
            {
                throw new Exception("Unable to contact portal service");
            }
            Uri thumbnailUri = new Uri(appinfo.ThumbnailURL);
            string filenamethumbnail = Path.Combine(EonApplicationArchiveRepositoryPath(appid), Path.GetFileName(thumbnailUri.LocalPath));
            if (!DownloadThumbnail(appinfo.ThumbnailURL, filenamethumbnail))
            {
                throw new Exception("Unable to download thumbnail");
            }

            // install the app archive
            Uri appUri = new Uri(appinfo.ApplicationURL);
            // Built the same way as in StartDownloadEonApplication, so the portal must still
            // report the same archive URL for the file to be found.
            string downloadedPath = Path.Combine(EonApplicationArchiveRepositoryPath(appid), Path.GetFileName(appUri.LocalPath));
            
            if(!UnzipEonApplication(downloadedPath, "", EonApplicationRepositoryPath(appid)))
            {
                throw new Exception("error unpacking eon application zip file");
            }

            return CreateAndSaveAppMetadata(appinfo, appid, filenamethumbnail);
        }
        public LicenseInfor AutoActivateLicense(int userid, int appid)
        {
            return LicenseManager.Instance.AutoActivateLicense(userid,appid);
        }
        public LicenseInfor ManualActivateLicense(string activationkey,int userid, int appid)
        {            
            return LicenseManager.Instance.ManualActivateLicense(activationkey,userid,appid);
        }
        public LicenseInfor GetLicenseInfo(int appid)
        {
            return LicenseManager.Instance.GetLicenseInfo(appid);
        }
        public bool SaveLicenseInformation(LicenseInfor currLicenseInfo)
        {
            return LicenseManager.Instance.SaveLicenseInformation(currLicenseInfo);
        }
        public FileDownloadState RetrieveDownloadState(int id)
        {
            // Status calls take the id returned by StartDownloadEonApplication and go to the same
            // downloader instance that runs the download.
            return DownloaderFactory.GetDownloader().RetrieveDownloadState(id);
        }
        public TimeSpan RetrieveTimeRemaining(int id)
        {
            return DownloaderFactory.GetDownloader().RetrieveTimeRemaining(id);
        }
        public int RetrieveDownloadProgress(int id)
        {
            return DownloaderFactory.GetDownloader().RetrieveDownloadProgress(id);
        }
        public long GetRemoteFileSize(int downloadid)
        {
            return DownloaderFactory.GetDownloader().GetRemoteFileSize(downloadid);
        }

        public void Release()
        {
            // Calls Release on the same downloader singleton that DownloaderFactory returns.
            MyDownloader.Instance.Release();
        }
    }
}
