/*
 * Keeps each application's license as an encrypted XML file in the archive folder, in a subfolder
 * named by the numeric application id. Activation calls the remote store service, turns the
 * returned type and expiry into a LicenseInfor, and writes it with SaveLicenseInformation.
 * GetLicenseInfo and ValidateLicenses read files back through ReadLicenseInformation. Every file
 * is encrypted with a key derived from the machine id. All date checks compare against one UtcNow
 * value taken when the singleton is created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CylaDor.ExperienceServices.AppStoreService;
using CylaDor.ExperienceServices;
using LorveVio.SharedComponent;
using System.IO;
using log4net;
using System.Reflection;
using LorveVio.Control.ContentRepository;

namespace ApplicationRepository
{
    /// <summary>
    /// The static initializer creates a single shared instance, and the instance fields below are
    /// read from configuration and the machine once, at that moment.
    /// </summary>
    class LicenseManager : IApplicationLicense
    {
        private const string licensefilename = "eonapplicense.lic";

        //Create singleton instance
        private static readonly LicenseManager instance = new LicenseManager();
        /// <summary>
        /// Property of singleton instance
        /// </summary>
        public static LicenseManager Instance
        {
            get
            {
                return instance;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private string rooteonapplicationrepository = LorveVio.Control.ContentRepository.Configurations.ApplicationPath;
        /// <summary>
        /// Root folder under which each application's license file lives, in a subfolder named by
        /// its numeric id.
        /// </summary>
        private string rooteonapplicationarchive = LorveVio.Control.ContentRepository.Configurations.ArchivedApplicationPath;

        private string eonmetadatafilename = Shared.eonmetadatafilename;

        /// <summary>
        /// Serves both as the encryption passphrase and as the MachineCode written into each
        /// license, so if this value changes, files written earlier no longer decrypt to their XML.
        /// </summary>
        private string uniquemachineid = Globals.GenerateMachineID();
        /// <summary>
        /// Captured once at construction, so a long-running process keeps comparing expiry and
        /// last-access times against its start time, not the current clock.
        /// </summary>
        private DateTime currentDateTime = DateTime.UtcNow;

        #region Encrypt/Decypt
        /// <summary>
        /// Returns the base64 of the TripleDES ECB ciphertext. PKCS7 pads to a multiple of 8 bytes,
        /// so a 20-byte UTF-8 message becomes 24 bytes of ciphertext and a 32-character base64
        /// string.
        /// </summary>
        private string EncryptString(string Message, string Passphrase)
        {
            byte[] Results;
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();
            // Step 1. We hash the passphrase using MD5
            // We use the MD5 hash generator as the result is a 128 bit byte array
            // which is a valid length for the TripleDES encoder we use below
            System.Security.Cryptography.MD5CryptoServiceProvider HashProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));

            // Step 2. Create a new TripleDESCryptoServiceProvider object
            System.Security.Cryptography.TripleDESCryptoServiceProvider TDESAlgorithm = new System.Security.Cryptography.TripleDESCryptoServiceProvider();

            // Step 3. Setup the encoder
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = System.Security.Cryptography.CipherMode.ECB;
            TDESAlgorithm.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            // Step 4. Convert the input string to a byte[]
            byte[] DataToEncrypt = UTF8.GetBytes(Message);

            // Step 5. Attempt to encrypt the string
            try
            {
                System.Security.Cryptography.ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
                Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
            }
            finally
            {
                // Clear the TripleDes and Hashprovider services of any sensitive information
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }

            // Step 6. Return the encrypted string as a base64 encoded string
            return Convert.ToBase64String(Results);
        }

        /// <summary>
        /// Reverses EncryptString and needs the same passphrase, mode and padding. Input that is
        /// not valid base64 throws in Convert.FromBase64String before any decryption.
        /// </summary>
        private string DecryptString(string Message, string Passphrase)
        {
            byte[] Results;
            System.Text.UTF8Encoding UTF8 = new System.Text.UTF8Encoding();

            // Step 1. We hash the passphrase using MD5
            // We use the MD5 hash generator as the result is a 128 bit byte array
            // which is a valid length for the TripleDES encoder we use below
            System.Security.Cryptography.MD5CryptoServiceProvider HashProvider = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Passphrase));

            // Step 2. Create a new TripleDESCryptoServiceProvider object
            System.Security.Cryptography.TripleDESCryptoServiceProvider TDESAlgorithm = new System.Security.Cryptography.TripleDESCryptoServiceProvider();

            // Step 3. Setup the decoder
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = System.Security.Cryptography.CipherMode.ECB;
            TDESAlgorithm.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            // Step 4. Convert the input string to a byte[]
            byte[] DataToDecrypt = Convert.FromBase64String(Message);

            // Step 5. Attempt to decrypt the string
            try
            {
                System.Security.Cryptography.ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
                Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
            }
            finally
            {
                // Clear the TripleDes and Hashprovider services of any sensitive information
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }

            // Step 6. Return the decrypted string in UTF8 format
            if (Results.Length == 0)
                return null;
            else
                return UTF8.GetString(Results);
        }
        #endregion

        /// <summary>
        /// Returns null instead of throwing in every failure case: missing file, folder name that
        /// is not an integer, empty plaintext, XML that does not deserialize, or an ApplicationId
        /// that differs from the folder name.
        /// </summary>
        private LicenseInfor ReadLicenseInformation(string targetdir)
        {
            string licenseFile = Path.Combine(targetdir, licensefilename);
            string licestr = null;
            if (!File.Exists(licenseFile))
                return null;

            DirectoryInfo di = Directory.GetParent(licenseFile);            
            
            try
            {
                // The parent folder name is taken as the application id. A folder named with
                // letters makes Convert.ToInt32 throw, and the catch returns null.
                int id = Convert.ToInt32(di.Name);

                using (TextReader tr = File.OpenText(licenseFile))
                {
                    licestr = tr.ReadToEnd();
                }

                // Uses the same machine-id passphrase as SaveLicenseInformation, so a file written
                // under a different id does not give back the original XML.
                string strlic = DecryptString(licestr, uniquemachineid);
                if (strlic == null)
                    return null;

                StringReader srlic = new StringReader(strlic);
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LicenseInfor));

                LicenseInfor licenseinfo = (LicenseInfor)serializer.Deserialize(srlic);

                // Rejects a license file placed in another application's folder; for example,
                // folder 12 holding a license for id 7 returns null.
                if (id != licenseinfo.ApplicationId)
                    return null;

                return licenseinfo;
            }
            catch (Exception ex)
            {
                log.Debug("Error reading license file " + ex);
                return null;
            }
        }

        /// <summary>
        /// Overwrites archive/&lt;ApplicationId&gt;/&lt;license file&gt; with the encrypted XML of
        /// licenseInfo. The folder is not created here: if it is missing, File.CreateText throws,
        /// and the method logs the error and returns false, the same as for any serialization or IO
        /// error.
        /// </summary>
        public bool SaveLicenseInformation(LicenseInfor licenseInfo)
        {
            string licenseFile = Path.Combine(rooteonapplicationarchive, licenseInfo.ApplicationId.ToString(), licensefilename);

            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LicenseInfor));

                String strLic = null;
                using (StringWriter stream = new StringWriter())
                {
                    serializer.Serialize(stream, licenseInfo);
                    strLic = stream.ToString();
                }

                strLic = EncryptString(strLic, uniquemachineid);

                if (File.Exists(licenseFile))
                    File.Delete(licenseFile);

                using (TextWriter tw = File.CreateText(licenseFile))
                {
                    tw.Write(strLic);
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Debug("Error saving license to file " + ex);
            }
            return false;
        }

        /// <summary>
        /// Builds a fresh license from the service's activation reply. It stamps the license with
        /// this machine's id and with the cached currentDateTime as LastAccessTime, which
        /// GetLicenseInfo later uses for its clock check.
        /// </summary>
        private LicenseInfor GenerateNewLicenseInfo(int appid, MelroNoActivationInformation activationinfo)
        {
            LicenseInfor licenseInfo = new LicenseInfor();
            licenseInfo.ApplicationId = appid;
            licenseInfo.ExpiredDate = activationinfo.expiredDate;

            switch (activationinfo.licenseType)
            {
                case AppLicenseType.Evaluation:
                    licenseInfo.LicenseType = LicenseType.EVALUATION;
                    break;
                case AppLicenseType.Standard:
                    licenseInfo.LicenseType = LicenseType.STANDARD;
                    break;
                case AppLicenseType.Professional:
                    licenseInfo.LicenseType = LicenseType.PROFESSIONAL;
                    break;
                // Any service license type not listed above falls back to EVALUATION.
                default:
                    licenseInfo.LicenseType = LicenseType.EVALUATION;
                    break;
            }

            //validate expired date            
            if (currentDateTime > licenseInfo.ExpiredDate)
                licenseInfo.LicenseStatus = LicenseStatus.INVALID;
            else
                licenseInfo.LicenseStatus = LicenseStatus.VALID;

            licenseInfo.MachineCode = uniquemachineid;
            licenseInfo.LastAccessTime = currentDateTime;
            return licenseInfo;
        }

        /// <summary>
        /// Asks the service to activate without a key, then saves the result. Returns null both
        /// when the service call throws and when the file cannot be saved; only the log tells the
        /// two apart.
        /// </summary>
        public LicenseInfor AutoActivateLicense(int userid, int appid)
        {
            LicenseInfor licenseInfo = new LicenseInfor();
            
            try
            {
                MelroNoActivationInformation actvInfo = EEPAppStoreServices.AutoActivateApp(appid, uniquemachineid, userid);
                licenseInfo = GenerateNewLicenseInfo(appid, actvInfo);

                if (!SaveLicenseInformation(licenseInfo))
                {
                    log.Debug("Error saving license information ");
                    return null;
                }

                return licenseInfo;
            }
            catch (Exception ex)
            {
                log.Debug("Error activating trial license " + ex);
            }

            return null;
        }

        /// <summary>
        /// Same flow as AutoActivateLicense, but passes the user-supplied activation key to the
        /// service.
        /// </summary>
        public LicenseInfor ManualActivateLicense(string activationkey, int userid, int appid)
        {
            LicenseInfor licenseInfo = new LicenseInfor();
            try
            {
                MelroNoActivationInformation actvInfo = EEPAppStoreServices.ManualActivateApp(activationkey, appid, uniquemachineid, userid);
                licenseInfo = GenerateNewLicenseInfo(appid, actvInfo);
                if (!SaveLicenseInformation(licenseInfo))
                {
                    log.Debug("Error saving license information ");
                    return null;
                }

                return licenseInfo;
            }
            catch (Exception ex)
            {
                log.Debug("Error activating  license " + ex);
            }

            return null;
        }

        /// <summary>
        /// Runs in three phases: read every license under the archive root, report the readable
        /// ones to the service as the installed-apps list, then overwrite each file with the
        /// license the service returns. Directory.GetDirectories sits outside the try, so a missing
        /// archive root throws to the caller; only the service call and the rewrites are guarded.
        /// </summary>
        public void ValidateLicenses()
        {
            string[] folders = System.IO.Directory.GetDirectories(rooteonapplicationarchive);
            EonInstalledAppsCollection installedapps = new EonInstalledAppsCollection();
            List<LicenseInfor> checkcollection = new List<LicenseInfor>();

            foreach (string folder in folders)
            {
                LicenseInfor currLicenseInfor = ReadLicenseInformation(folder);
                if (currLicenseInfor != null)
                {
                    // A license whose LastAccessTime is later than currentDateTime, as after the
                    // system clock is set back, is left out of the report and so is not refreshed
                    // by the service.
                    if (currentDateTime >= currLicenseInfor.LastAccessTime)
                    {
                        checkcollection.Add(currLicenseInfor);                        
                    }                    
                }
            }

            foreach (LicenseInfor licaccess in checkcollection)
            {
                EonInstalledAppsInfo installedapp = new EonInstalledAppsInfo();
                installedapp.ApplicationID = licaccess.ApplicationId;
                installedapp.machineID = licaccess.MachineCode;

                // There is no default branch, so a LicenseType outside the three listed values
                // leaves installedapp.licenseType at its default.
                switch (licaccess.LicenseType)
                {
                    case LicenseType.EVALUATION:
                        installedapp.licenseType = AppLicenseType.Evaluation;
                        break;
                    case LicenseType.STANDARD:
                        installedapp.licenseType = AppLicenseType.Standard;
                        break;
                    case LicenseType.PROFESSIONAL:
                        installedapp.licenseType = AppLicenseType.Professional;
                        break;
                }
                
                installedapps.Add(installedapp);
            }

            try
            {
                MelroNoLicenseInformationCollection applicense = EEPAppStoreServices.RetrieveApplicationLicense(installedapps);

                foreach (MelroNoLicenseInformation appLic in applicense)
                {
                    LicenseInfor currLicenseInfo = new LicenseInfor();
                    currLicenseInfo.ApplicationId = appLic.applicationID;
                    currLicenseInfo.ExpiredDate = appLic.expiredDate;

                    //validate expired date            
                    if (currentDateTime > currLicenseInfo.ExpiredDate)
                        currLicenseInfo.LicenseStatus = LicenseStatus.INVALID;
                    else
                        currLicenseInfo.LicenseStatus = LicenseStatus.VALID;

                    // Each returned license is bound to this machine and stamped with the cached
                    // time, which moves LastAccessTime forward for the next clock check.
                    currLicenseInfo.MachineCode = uniquemachineid;
                    currLicenseInfo.LastAccessTime = currentDateTime;

                    switch (appLic.licenseType)
                    {
                        case AppLicenseType.Evaluation:
                            currLicenseInfo.LicenseType = LicenseType.EVALUATION;
                            break;
                        case AppLicenseType.Standard:
                            currLicenseInfo.LicenseType = LicenseType.STANDARD;
                            break;
                        case AppLicenseType.Professional:
                            currLicenseInfo.LicenseType = LicenseType.PROFESSIONAL;
                            break;
                        default:
                            currLicenseInfo.LicenseType = LicenseType.EVALUATION;
                            break;
                    }
                    // A failed save for one application is only logged, and the loop goes on with
                    // the rest.
                    if (!SaveLicenseInformation(currLicenseInfo))
                    {
                        log.Debug("Error saving license information ");
                    }
                }
            }
            catch (Exception ex)
            {
                log.Debug("There was an error calling client.ValidateLicenses! " + ex);
            }
        }

        /// <summary>
        /// Reads the stored license and marks it INVALID if the clock is earlier than
        /// LastAccessTime or later than ExpiredDate. The change is made only on the returned
        /// object, not on disk. With no readable file it returns an INVALID EVALUATION placeholder
        /// rather than null, so callers always get an object.
        /// </summary>
        public LicenseInfor GetLicenseInfo(int appid)
        {
            string sourcedir = Path.Combine(rooteonapplicationarchive, appid.ToString());

            LicenseInfor licenseinfo = ReadLicenseInformation(sourcedir);

            if (licenseinfo != null)
            {
                if (currentDateTime < licenseinfo.LastAccessTime || currentDateTime > licenseinfo.ExpiredDate)
                    licenseinfo.LicenseStatus = LicenseStatus.INVALID;
            }
            else
            {
                licenseinfo = new LicenseInfor();
                licenseinfo.ApplicationId = appid;
                // DateTime.MinValue marks that no expiry is known for this application.
                licenseinfo.ExpiredDate = DateTime.MinValue;
                licenseinfo.LicenseStatus = LicenseStatus.INVALID;
                licenseinfo.LicenseType = LicenseType.EVALUATION;
                licenseinfo.MachineCode = uniquemachineid;
            }
            
            return licenseinfo;
        }

    }
}
