using System.IO;
using log4net;
using System.Reflection;
using System.Net;
using System;
using Alvavel.Libs.Utilities;

namespace BribeNor.UI.SharedComponent.Utilities
{
    public class SceneUtils
    {
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public enum ContentFormat
        {
            Scene,
            Component,
            Simulation
        }

        public static bool DownloadContent(CylaDor.ExperienceServices.CreatorServices.EonContent content, ContentFormat format, out string LocalContentPath)
        {
            string URL = content.ContentURL;
            // An empty URL returns false with an empty local path.
            if (string.IsNullOrEmpty(URL))
            {
                LocalContentPath = string.Empty;
                return false;
            }
            
            // Scene folder is the starting value and stays in use when the format matches no case.
            string ContentFolderPath = LorveVio.Control.ContentRepository.Configurations.EnvironmentsPath;
            switch (format)
            {
                case ContentFormat.Scene:
                    ContentFolderPath = LorveVio.Control.ContentRepository.Configurations.EnvironmentsPath;
                    break;
                case ContentFormat.Component:
                    ContentFolderPath = LorveVio.Control.ContentRepository.Configurations.PrototypesPath;
                    break;
                case ContentFormat.Simulation:
                    ContentFolderPath = LorveVio.Control.ContentRepository.Configurations.SimulationPath;
                    break;
            }          
            //obfuscate the filename by prepending an identifier
            string fileName = Path.GetFileName(content.ContentURL);
            // Non-scene files get an "EEP.<id>." prefix unless it is already present. For example,
            // content 42 with a.zip becomes EEP.42.a.zip. Scenes keep their original name.
            if (format != ContentFormat.Scene && !fileName.StartsWith("EEP."))
            {
                fileName = "EEP." + content.ID + "." + fileName;
            }
            // The out path is set before any download, so callers receive it even when false is
            // returned.
            LocalContentPath = Path.Combine(ContentFolderPath, fileName);            

            try
            {
                //check if the content file already exists locally
                if (File.Exists(LocalContentPath))
                {
                    // A local file that passes the checksum is reused without downloading.
                    if (DownloadValidator.ValidateChecksum(LocalContentPath, URL)) //if the existed file is up-to-dated
                    {
                        log.Debug("content is existed in local computer and up-to-dated");
                        return true;
                    }
                    else//if the existed file is out-of-dated
                    {
                        try
                        {
                            log.Debug("content is existed in local computer, but out-of-dated");
                            // If deletion fails, DownloadFile below tries to overwrite the file.
                            // Any error there is caught and false is returned.
                            File.Delete(LocalContentPath);
                        }
                        catch { }//nothing to do if we cannot delete the outdated file
                    }
                }

                //if does not exist or out-of-dated, download it by its URL
                using (var myWebClient = new WebClient())
                {
                    log.Debug("Download scene into local computer. Scene URL = " + content.ContentURL + " .Local Path=" + LocalContentPath);
                    myWebClient.DownloadFile(URL, LocalContentPath);
                }

                //after download completes, verify the downloaded content with the online checksum
                if (!DownloadValidator.ValidateChecksum(LocalContentPath, URL))
                {
                    log.Error("Invalid checksum. The file is corrupted");
                    return false;
                }

                //if everything fine...
                return true;

            }
            catch (Exception)//if checking or downloading failed
            {
                log.Error("Error downloading content file using http protocol " + URL);
            }

        
            //if an error occurred
            return false;
        }
    }
}
