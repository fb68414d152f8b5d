/*
 * Builds names and locations for content files in a local repository and moves content metadata to
 * and from disk. GenerateFilename makes a unique name whose extension depends on the content type.
 * GetContentDestinationPath and IsFileExistedInRepository read that extension to pick a folder
 * under the paths from Configurations, so the extension rules in these methods must stay in step.
 * Other helpers read file headers and last-modified times from local file URIs or remote URLs,
 * serialize EonLocalContent to ".metadata" XML files, create the repository folders, and check
 * whether a file can be opened exclusively.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Security;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using LorveVio.Control.ContentRepository.Models;
using log4net;
using System.Reflection;

namespace LorveVio.Control.ContentRepository
{
    public class Utility
    {
        /// <summary>
        /// One logger shared by every static method here, named after the declaring type through
        /// reflection.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public const int metadata_version = 1;

        /// <summary>
        /// Extension that GetContentDestinationPath and both IsFileExistedInRepository overloads
        /// map to the environments folder. The comparisons against it are exact and case-sensitive,
        /// so ".EOS" does not match.
        /// </summary>
        const String EESceneFileExt = ".eos";

        /// <summary>
        /// Looks the extension up under HKEY_CLASSES_ROOT and returns its "Content Type" value. If
        /// the key or value is missing, the generic octet-stream default is returned instead. This
        /// only works where the Windows registry is present.
        /// </summary>
        public static string GetMimeType(string filename)
        {
            /* Use default
             * http://en.wikipedia.org/wiki/Mime#Content-Type_specification
             4.2.1. application/octetstream.The definition given in [RFC2045] for
             the "octetstream" subtype says this about its use: "This is defined
             as a generic subtype.  There may be times when the content-type
             cannot be determined, but the treatment of the data as octet-streams
             is desired.  Another use of this same content-type might be for the
             transmission of binary data, which for some reason cannot easily be
             described in the upper-level content-types defined in 'Internet
             Media Type' [RFC2045].  The default subtype is "octet-stream".*/
            string result = "application/octetstream";

            // Find actual Content Type based on file extension
            string fileExtension = Path.GetExtension(filename).ToLower();
            // The extension is lower-cased first, so ".WMV" and ".wmv" find the same registry key.
            Microsoft.Win32.RegistryKey extensionKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(fileExtension);
            // GetValue is called a second time inside the branch; both calls read the same named
            // value.
            if (extensionKey != null && extensionKey.GetValue("Content Type") != null)
            {
                result = extensionKey.GetValue("Content Type").ToString();
            }
            return result;
        }

        /// <summary>
        /// Returns a new, empty directory with a random name under the user's temp path. The method
        /// creates the directory but never deletes it, so cleanup is the caller's job.
        /// </summary>
        public static string GetTempDirectory()
        {
            String tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            // CreateDirectory runs before the path is returned, so callers can write into it at
            // once.
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        } 

        /// <summary>
        /// The name of the file should be unique across all servers
        /// E.g. Especially when there are hundred of contents creator in a work space content server,
        /// we don't want a content to overwrite others. 
        /// So the content creator or content server will generate the filename.
        /// Naming convention &lt;guid&gt;.&lt;content name&gt;&lt;extension&gt;
        /// </summary>
        /// <param name="metadata"></param>
        /// <returns>string</returns>
        public static string GenerateFilename(EonLocalContent metadata)
        {
            // Stays null if any step below throws, and null is what the caller receives in that
            // case.
            string filename = null;
          
            try
            {
                // A null Name is treated as empty. The result then has nothing between the dot and
                // the extension, for example "<32 hex>..zip".
                string name = metadata.Name ?? string.Empty;
                if (name != String.Empty)
                {
                    // Any run of whitespace, including tabs and newlines, becomes a single
                    // underscore. For example, "My  Demo File" becomes "My_Demo_File".
                    Regex rxSpaces = new Regex(@"\s+");
                    
                    name = rxSpaces.Replace(name, "_");
                }

                // The GUID in "N" style has its hyphens removed, giving 32 hex digits. Tracing
                // Name "My Demo File", type Video and Source "clip.wmv": "<32 hex>.My_Demo_File"
                // is built here, and the video branch then appends ".wmv".
                filename = Guid.NewGuid().ToString().Replace("-", "") + "." + name;

                // URL-encoding runs before the extension is added, so only the GUID and name part
                // are encoded. Letters, digits, '.' and '_' pass through unchanged, while
                // characters such as '/' or '#' become %XX sequences.
                filename = HttpUtility.UrlEncode(filename);


                // The extension chosen here decides the folder used later. ".zip" maps to
                // presentations and ".eop" to prototypes in GetContentDestinationPath(string).
                if (metadata.Type == ContentType.Presentation)
                {
                    filename += ".zip";
                }
                else if (metadata.Type == ContentType.Video || metadata.Type == ContentType.Audio)
                {   
                    // Video and audio keep the source file's own extension; if Source has none,
                    // nothing is appended and the name has no extension at all.
                    string ext = Path.GetExtension(metadata.Source);
                    filename += ext;
                }
                else if (metadata.Type == ContentType.Avatar ||
                         metadata.Type == ContentType.Environment ||
                         metadata.Type == ContentType.Object ||
                         metadata.Type == ContentType.Space ||
                         metadata.Type == ContentType.Application)
                {
                    // The five model-like types share ".eop", so all of them end up in the
                    // prototypes folder.
                    filename += ".eop";
                }
                else
                {
                    // Caught just below, so callers receive null rather than an exception for
                    // any unlisted type.
                    throw new NotSupportedException("Unsupported content type");
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller sees only a null result.
                log.Error("Unable to generate filename", ex);
                filename = null;
            }
            return filename;
        }

        /// <summary>
        /// This and the next two methods add a fixed prefix to GenerateFilename's result. If
        /// generation fails, string concatenation with null yields just the prefix, such as "EOC.",
        /// and not null.
        /// </summary>
        public static string GenerateFilenamesForCreator(EonLocalContent metadata)
        {
            return "EOC."+GenerateFilename(metadata);
        }

        public static string GenerateFilenamesForColiseum(EonLocalContent metadata)
        {
            return "ECL."+GenerateFilename(metadata);
        }

        public static string GenerateFilenamesForExperience(EonLocalContent metadata)
        {
            return "EEP." + GenerateFilename(metadata);
        }

        /// <summary>
        /// Work with both Url and local file (file:///C/etc/etc)
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static WebHeaderCollection GetWebHeaderCollection(string filename)
        {
            // Whitespace-only input is rejected here with the same exception type as null.
            if (String.IsNullOrWhiteSpace(filename))
            {
                throw new ArgumentNullException("filename");
            }

            WebHeaderCollection result = null;

            try
            {
                // The Uri constructor accepts absolute URIs and rooted local paths such as
                // "C:\x.wmv", which become file URIs. A relative path throws UriFormatException,
                // which the catch below logs and rethrows.
                Uri uri = new Uri(filename);

                if (uri.IsFile)
                {
                    // A file URI that points at a missing file leaves result null, with no
                    // exception.
                    if (File.Exists(uri.LocalPath))
                    {
                        FileInfo info = new FileInfo(uri.LocalPath);
                        result = new WebHeaderCollection();
                        result.Add(HttpResponseHeader.ContentLength, info.Length.ToString());
                        // The MIME type comes from the original string's extension through the
                        // registry lookup, not from reading the file.
                        result.Add(HttpResponseHeader.ContentType, GetMimeType(filename));
                        result.Add(HttpResponseHeader.ContentLocation, uri.AbsoluteUri);
                        // Last-write time is formatted with the current culture's default DateTime
                        // format, not the HTTP date format.
                        result.Add(HttpResponseHeader.LastModified, info.LastWriteTime.ToString());
                    }
                }
                else
                {
                    // A HEAD request fetches only headers, so the remote body is never downloaded.
                    WebRequest request = WebRequest.Create(uri);
                    request.Method = "HEAD";
                    // The user agent can only be set on HTTP requests. Other schemes, such as ftp,
                    // go out without one.
                    if (request is HttpWebRequest)
                    {
                        HttpWebRequest http = request as HttpWebRequest;
                        http.UserAgent = "Content Creator";
                    }

                    using (WebResponse response = request.GetResponse())
                    {
                        // Only HTTP responses fill the result. For any other response type the
                        // method returns null.
                        if (response is HttpWebResponse)
                        {
                            HttpWebResponse http = response as HttpWebResponse;

                            result = new WebHeaderCollection();
                            // The response headers are copied into a new collection, so they stay
                            // usable after the using block disposes the response.
                            result.Add(http.Headers);
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                log.Error("Fail to GetWebHeader", ex);
                // Every failure, including network errors and bad URIs, is logged and then thrown
                // on to the caller.
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// Returns null for a missing local file, for a non-HTTP remote response, and for any
        /// failure. The only exception that reaches the caller is for null or blank input.
        /// </summary>
        public static DateTime? GetLastModifiedTimestamp(string filename)
        {
            if (String.IsNullOrWhiteSpace(filename))
            {
                // This check sits outside the try, so the argument exception is not swallowed by
                // the catches below.
                throw new ArgumentNullException("filename");
            }

            try
            {
                Uri uri = new Uri(filename);

                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath))
                    {
                        FileInfo info = new FileInfo(uri.LocalPath);
                        // LastWriteTime is returned in local time.
                        return info.LastWriteTime;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    WebRequest request = WebRequest.Create(uri);
                    request.Method = "HEAD";
                    if (request is HttpWebRequest)
                    {
                        HttpWebRequest http = request as HttpWebRequest;
                        http.UserAgent = "Content Creator";
                    }

                    using (WebResponse response = request.GetResponse())
                    {
                        if (response is HttpWebResponse)
                        {
                            HttpWebResponse http = response as HttpWebResponse;
                            // Returned straight from the open response; the using block still
                            // disposes the response on the way out.
                            return http.LastModified;
                        }
                    }
                }

            }
            catch(WebException webEx)
            {
                // Catch order matters: WebException and UriFormatException must come before the
                // general Exception handler to get their own log messages.
                log.Error("Fail to GetLastModifiedTimestamp due to unable to contact the storage server." +
                    "It is posible that this content is no longer availble. So do not allow it to be used any more", webEx);
            }
            catch (UriFormatException)
            {
                // A malformed link is logged only at debug level, unlike the other failures.
                log.Debug("link to file is not valid");
            }
            catch (Exception ex)
            {
                log.Error("Fail to GetLastModifiedTimestamp", ex);
            }
            return null;
        }

        /// <summary>
        /// Create the repository with all the sub folders
        /// </summary>
        public static void CreateRepository()
        {
            // CreateDirectory also creates any missing parent folders and does nothing for folders
            // that already exist, so this method can be run repeatedly. Each shared folder has a
            // matching user folder below.
            Directory.CreateDirectory(Configurations.PrototypesPath);
            Directory.CreateDirectory(Configurations.ThumbnailsPath);
            Directory.CreateDirectory(Configurations.VideosPath);
            Directory.CreateDirectory(Configurations.PresentationsPath);
            Directory.CreateDirectory(Configurations.EnvironmentsPath);
            Directory.CreateDirectory(Configurations.AudiosPath);
            Directory.CreateDirectory(Configurations.SimulationPath);
            Directory.CreateDirectory(Configurations.UserPrototypesPath);
            Directory.CreateDirectory(Configurations.UserThumbnailsPath);
            Directory.CreateDirectory(Configurations.UserVideosPath);
            Directory.CreateDirectory(Configurations.UserPresentationsPath);
            Directory.CreateDirectory(Configurations.UserEnvironmentsPath);
            Directory.CreateDirectory(Configurations.UserAudiosPath);
            Directory.CreateDirectory(Configurations.UserSimulationPath);
        }

        /// <summary>
        /// Naming convention &lt;guid&gt;.&lt;content name&gt;&lt;extension&gt;
        /// </summary>
        /// <param name="metadata"></param>
        /// <returns></returns>
        internal static string ValidateFilename(ref EonLocalContent metadata)
        {
            string filename = metadata.Filename;
            if (string.IsNullOrWhiteSpace(filename))//generate file name if needed
            {
                filename = Utility.GenerateFilename(metadata);
                // Writes the new name back so later saves and lookups use the same generated name
                // and no second GUID is made.
                metadata.Filename =filename;
            }

            return filename;
        }

        /// <summary>
        /// Check if the content is exist in the content repository using its file name
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool IsFileExistedInRepository(string filename)
        {
            // Path.GetExtension keeps only the last extension. For example, "x.clip.eop" yields
            // ".eop".
            string FileExtension = Path.GetExtension(filename);
            if (FileExtension == EESceneFileExt)
            {
                if (File.Exists(Path.Combine(Configurations.EnvironmentsPath, filename)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (FileExtension == ".eop")
            {
                if (File.Exists(Path.Combine(Configurations.PrototypesPath, filename)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (FileExtension == ".zip")
            {
                if (File.Exists(Path.Combine(Configurations.PresentationsPath, filename)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Audio extensions are looked up in the audio folder, as GetContentDestinationPath
                // sends them there; every other unmatched extension uses the videos folder.
                string folder = GetContentDestinationPath(filename) == Configurations.AudiosPath ? Configurations.AudiosPath : Configurations.VideosPath;
                if (File.Exists(Path.Combine(folder, filename)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Use to verify if the content file is already existed in the local repository or not
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="FullPath"></param>
        /// <returns></returns>
        public static bool IsFileExistedInRepository(string filename, out string FullPath)
        {
            FullPath = String.Empty;

            string FileExtension = Path.GetExtension(filename);
            if (FileExtension == EESceneFileExt)
            {
                if (File.Exists(Path.Combine(Configurations.EnvironmentsPath, filename)))
                {
                    // The path is combined a second time here, with the same inputs as the
                    // existence check above.
                    FullPath = Path.Combine(Configurations.EnvironmentsPath, filename);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (FileExtension == ".eop")
            {
                if (File.Exists(Path.Combine(Configurations.PrototypesPath, filename)))
                {
                    FullPath = Path.Combine(Configurations.PrototypesPath, filename);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (FileExtension == ".zip")
            {
                if (File.Exists(Path.Combine(Configurations.PresentationsPath, filename)))
                {
                    FullPath = Path.Combine(Configurations.PresentationsPath, filename);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Unrecognized extensions give an empty path from GetContentDestinationPath, which
                // does not equal AudiosPath, so they are looked up in the videos folder.
                string folder = GetContentDestinationPath(filename) == Configurations.AudiosPath ? Configurations.AudiosPath : Configurations.VideosPath;
                if (File.Exists(Path.Combine(folder, filename)))
                {
                    FullPath = Path.Combine(folder, filename);

                    return true;
                }
                else
                {
                    return false;
                }
            } 
        }

        /// <summary>
        /// Save content metadata to a xml file
        /// </summary>
        /// <param name="metadata"></param>
        /// <param name="DestinationFile"></param>
        public static void SaveMetadata(EonLocalContent metadata, string DestinationFile)
        {
            if (metadata == null)
            {
                // A null DestinationFile is not checked here. It fails inside the try and is
                // logged and rethrown.
                throw new ArgumentNullException("metadata");
            }

            FileStream stream = null;

            try
            {
                // The extension check ignores case. "a.METADATA" is kept as is, while "a.xml"
                // becomes "a.xml.metadata".
                if (String.Compare(Path.GetExtension(DestinationFile), ".metadata", true) != 0)
                {
                    DestinationFile = DestinationFile + ".metadata";
                }

                if (File.Exists(DestinationFile))
                {
                    // The old file is deleted before writing. Otherwise OpenOrCreate would
                    // overwrite from the start and leave the tail of a longer previous file behind
                    // the new XML.
                    File.Delete(DestinationFile);
                }

                // FileShare.None keeps other readers and writers out until the stream is closed in
                // finally.
                stream = new FileStream(DestinationFile, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);

                XmlSerializer xs = new XmlSerializer(typeof(EonLocalContent));
                xs.Serialize(stream, metadata);
                // Flush(false) pushes buffered bytes to the operating system. It does not force
                // them to physical disk.
                stream.Flush(false);
            }
            catch (Exception ex)
            {
                // Errors are logged and passed on to the caller; a failed save may leave no file
                // or a partial one.
                log.Error("Fail to SaveContentMetadataToLocalStorage", ex);
                throw;
            }
            finally
            {
                // The stream may still be null if the failure happened before it was opened, for
                // example during the delete.
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Load content metadata from the local metadata file
        /// </summary>
        /// <param name="metadataFilePath"></param>
        /// <returns></returns>
        public static EonLocalContent LoadMetadataFromFile(string metadataFilePath)
        {
            Stream stream = null;
            EonLocalContent metadata=null;

            try
            {
                // FileShare.Read lets other readers open the file at the same time but blocks
                // writers while deserializing.
                stream = new FileStream(metadataFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                XmlSerializer xs = new XmlSerializer(typeof(EonLocalContent));

                stream.Flush();
                // The "as" cast yields null if the deserialized object is not an EonLocalContent.
                metadata = xs.Deserialize(stream) as EonLocalContent;
            }
            catch (Exception ex)
            {
                log.Error("fail to LoadMetadataFromFile", ex);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return metadata;
        }

        /// <summary>
        /// Maps a file name's extension to a repository folder and returns String.Empty for any
        /// extension not listed. Matching is exact and case-sensitive, so ".MP3" also gives
        /// String.Empty.
        /// </summary>
        public static string GetContentDestinationPath(string filename)
        {
            string DestinationPath = string.Empty;
           
            if (Path.GetExtension(filename) == EESceneFileExt)
            {
                DestinationPath = Configurations.EnvironmentsPath;
            }
            else if (Path.GetExtension(filename) == ".eop")
            {
                DestinationPath = Configurations.PrototypesPath;
            }
            else if (Path.GetExtension(filename) == ".zip")
            {
                DestinationPath = Configurations.PresentationsPath;
            }
            else if (Path.GetExtension(filename) == ".avi" || Path.GetExtension(filename) == ".wmv")
            {
                DestinationPath = Configurations.VideosPath;
            }
            else if (Path.GetExtension(filename) == ".mp3" || Path.GetExtension(filename) == ".wav" || Path.GetExtension(filename) == ".wma" || Path.GetExtension(filename) == ".rm" || Path.GetExtension(filename) == ".ra")
            {
                DestinationPath = Configurations.AudiosPath;
            }
 
            return DestinationPath;
        }

        /// <summary>
        /// Chooses the folder from the content type and not from the file name. Presentations go to
        /// the presentations folder, video and audio to their own folders, and every other type,
        /// including Environment, to the prototypes folder. This matches the ".eop" extension
        /// GenerateFilename gives those types.
        /// </summary>
        public static string GetContentDestinationPath(EonLocalContent metadata)
        {
            string DestinationPath = string.Empty;

            if (metadata.Type == ContentType.Video)
            {
                DestinationPath = Configurations.VideosPath;
            }
            else if (metadata.Type == ContentType.Presentation)
            {
                DestinationPath = Configurations.PresentationsPath;
            }
            else if (metadata.Type == ContentType.Environment)
            {
                DestinationPath = Configurations.PrototypesPath;
            }
            else if (metadata.Type == ContentType.Audio)
            {
                DestinationPath = Configurations.AudiosPath;
            }
            else
            {
                DestinationPath = Configurations.PrototypesPath;
            }
            return DestinationPath;
        }

        /// <summary>
        /// Reports true when the file cannot be opened for exclusive reading. Any failure counts,
        /// so a missing file or denied access also returns true.
        /// </summary>
        public static bool IsFileLocked(string filename)
        {
            FileInfo file = new FileInfo(filename);
            FileStream stream = null;
            bool isLocked = false;
            try
            {
                // FileShare.None makes the open fail if another handle already has the file open
                // in a conflicting way.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }      
            catch
            {
                isLocked = true;
            } 
            finally
            {
                //File Stream is open
                if (stream != null)
                {
                    // The test handle is closed at once, so the check itself does not leave the
                    // file locked. Another process may still open it right after this returns.
                    stream.Close();
                }
            }
            return isLocked;
        }
    }
}
