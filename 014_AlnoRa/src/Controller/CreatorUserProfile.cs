/*
 * Holds the single signed-in user profile and the licence state that decides which application
 * features are switched on. The constructor makes the licensing folder, loads the locally saved
 * category list and starts from a trial token with no feature bits. LoadCachedLicenseToken may
 * then replace that token with one read from an encrypted cache file, unless the last login is
 * more than 14 days old or an expiry checkpoint file exists. Both login methods call the portal
 * service, record the login time, build a token from the returned licence data, set the expiry
 * flag and checkpoint files, then either cache or delete the token, and finally refresh the
 * categories from the service. Every feature query tests one bit of the current token's Feature
 * mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using CylaDor.ExperienceServices.CreatorServices;
using System.IO;
using System.Xml.Serialization;
using log4net;

namespace AlnoRa.Controller
{
    /// <summary>
    /// Sealed, with a private constructor, so the only instance is the one exposed through
    /// Instance.
    /// </summary>
    public sealed class CreatorUserProfile : LorveVio.SharedComponent.Model.LorveVioUserProfile
    {
        /// <summary>
        /// One logger for the class; most file and cache failures are only written at Debug level
        /// and are otherwise swallowed.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds the singleton in a nested static class so that the CLR's type initialization
        /// creates it once, thread-safely, the first time it is needed.
        /// </summary>
        private static class Nested
        {
            internal static readonly CreatorUserProfile instance = new CreatorUserProfile();
        }
        public static CreatorUserProfile Instance
        {
            get { return Nested.instance; }
        }
        /// <summary>
        /// Name of the encrypted, hidden licence cache inside licensepathfolder.
        /// </summary>
        const string licensefilename = "license.dat";
        /// <summary>
        /// The first expiry checkpoint lives in licensepathfolder and the second in the user's
        /// Personal folder. Only the existence of either file is checked, so both must be deleted
        /// to clear the expired state.
        /// </summary>
        const string expiredcheckpointfilename1 = "checkpoint1.dat";
        const string expiredcheckpointfilename2 = "checkpoint2.dat";
        /// <summary>
        /// Name of the encrypted login record whose date drives the 14-day cache expiry in
        /// LoadCachedLicenseToken.
        /// </summary>
        const string loginrecordfilename = "login.dat";

        /// <summary>
        /// Per-user licensing folder under ApplicationData; the constructor creates it before any
        /// licence or login file is read or written there.
        /// </summary>
        string licensepathfolder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ObdaTec\AlnoRa\licensing";
        
        /// <summary>
        /// Captured once, when the singleton is built. Every expiry comparison and day count uses
        /// this moment rather than the current time, and WriteLoginRecord stores it as the login
        /// date.
        /// </summary>
        DateTime currDate = DateTime.UtcNow;
        /// <summary>
        /// Backing flag for isAuthenticated. Only the two login methods set it to true, and nothing
        /// in this class sets it back to false.
        /// </summary>
        bool isAuthorized = false;
        /// <summary>
        /// Set only when the saved login record is more than 14 days old at startup.
        /// </summary>
        private bool _isLicenseCacheExpired = false;
        /// <summary>
        /// True when the current token's AlnoRaExpiryDate has passed, a checkpoint file was found,
        /// or the cache failed to decrypt. A login with a future expiry date resets it.
        /// </summary>
        private bool _isCreatorLicenseExpired = false;
        public bool IsCreatorLicenseExpired
        {
            get { return _isCreatorLicenseExpired; }
        }
        /// <summary>
        /// Starts as an empty token; the constructor fills in the trial defaults before any cached
        /// or portal licence replaces it.
        /// </summary>
        LorveVio.SharedComponent.Model.LicenseToken currLicenseToken = new LorveVio.SharedComponent.Model.LicenseToken();
        public LorveVio.SharedComponent.Model.LicenseToken ExperienceLicenseToken
        {
            get
            {
                return currLicenseToken;
            }
        }
        public bool IsLicenseCacheExpired
        {
            get
            {
                return _isLicenseCacheExpired;
            }
        }
        /// <summary>
        /// Needs both the OnlineStorage feature bit and a successful login in this session; a token
        /// loaded from cache alone leaves this false.
        /// </summary>
        public bool IsLicensed
        {
            get
            {
                return OnlineStorageEnabled() && isAuthenticated;
            }
        }
        /// <summary>
        /// Truncates toward zero through TimeSpan.Days. An expiry 2 days 20 hours after currDate
        /// gives 2, and a past expiry (including the trial default of MinValue) gives 0 rather than
        /// a negative count.
        /// </summary>
        public int NumDaysBeforeCurrentLicenseExpires()
        {
            TimeSpan ts = currLicenseToken.AlnoRaExpiryDate.Subtract(currDate);
            if (ts.Days < 0)
                return 0;
            return ts.Days;
        }
        /// <summary>
        /// Same rule as above, applied to the BribeNor expiry date.
        /// </summary>
        public int NumDaysBeforeCurrentBribeNorLicenseExpires()
        {
            TimeSpan ts = currLicenseToken.BribeNorExpiryDate.Subtract(currDate);
            if (ts.Days < 0)
                return 0;
            return ts.Days;
        }
        /// <summary>
        /// Comes from the portal's DaysBeforeWarning through LoadPortalLicense; for the trial
        /// default token it is whatever LicenseToken defaults to.
        /// </summary>
        public int NumDaysWhenToShowExpiryNotice()
        {
            return currLicenseToken.NumberDaysExpiry;
        }
        /// <summary>
        /// Set by a successful portal call in either login method; null until then, which UserID
        /// reports as -1.
        /// </summary>
        private CylaDor.ExperienceServices.CreatorServices.UserData objUser;
        public bool isAuthenticated
        {
            get { return isAuthorized; }
            set { isAuthorized = value; }
        }
        /// <summary>
        /// Clears only the remembered user name and persists it. The authentication flag, current
        /// token and stored protected password are left as they are.
        /// </summary>
        public override void Logout()
        {
            Properties.Settings.Default["CacheUserName"] = "";
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Replaced with the service's DefaultCreatorContent on each successful login.
        /// </summary>
        public CylaDor.ExperienceServices.CreatorServices.EonContentCollection defaultusercontent = new CylaDor.ExperienceServices.CreatorServices.EonContentCollection();

        /// <summary>
        /// The order matters here. The folder must exist before the cache and login files are
        /// touched, and the trial defaults must be set before LoadCachedLicenseToken, which may
        /// overwrite them or return early and leave them in place.
        /// </summary>
        private CreatorUserProfile()
        {
            // Does nothing if the folder already exists.
            Directory.CreateDirectory(licensepathfolder);
            LoadCategoryList();
            currLicenseToken.Feature = 0;
            currLicenseToken.Trial = true;
            currLicenseToken.AlnoRaExpiryDate = DateTime.MinValue.ToUniversalTime();
            currLicenseToken.BribeNorExpiryDate = DateTime.MinValue.ToUniversalTime();
            currLicenseToken.LicenseName = "AlnoRa (trial)";
            LoadCachedLicenseToken();
        }

        /// <summary>
        /// Returns false in every case, regardless of isAuthenticated.
        /// </summary>
        public bool IsLogin()
        {
            return false;
        }

        /// <summary>
        /// Each feature check masks Feature with one CreatorFeature flag. With Feature = 0b0101 and
        /// a flag value of 0b0100 the result is 4, so the feature is on; with the trial default
        /// Feature = 0 every check is false.
        /// </summary>
        public bool OffLineMode()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.OfflineMode) > 0);
        }
        public bool SaveEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.Save) > 0);
        }
        /// <summary>
        /// Also true when the IbenchMobile or IDesk bits are set, or when the external standalone
        /// stereo check passes. Short-circuiting means that external check runs only when none of
        /// the three bits are set.
        /// </summary>
        public bool StereoEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.Stereo) > 0 || IbenchMobileEnabled() || IdeskEnabled() || Alvavel.Libs.Utilities.AlvavelStandaloneDynLoad.Instance.ValidateStereoLicense());
        }
        public bool PublishSceneEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.PublishScene) > 0);
        }
        public bool IbenchMobileEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.IbenchMobile) > 0);
        }
        public bool IdeskEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.IDesk) > 0);
        }
        public string  GetLicenseName()
        {
            return currLicenseToken.LicenseName;
        }
        public bool ImportEOPEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.ImportEOP) > 0);
        }
        public bool ImportMediaEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.ImportMedia) > 0);
        }
        public bool OnlineStorageEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.OnlineStorage) > 0);
        }
        public bool NoWatermarkEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.NoWatermark) > 0);
        }
        public bool ColiseumStartMeetingEnabled()
        {
            return ((currLicenseToken.Feature & (ulong)CylaDor.ExperienceServices.CreatorServices.CreatorFeature.ColiseumStartMeeting) > 0);
        }

        /// <summary>
        /// Builds a string of the requested length. For each character, Next(1,3) picks 1 or 2 with
        /// equal chance: 1 gives a lowercase letter from codes 97 to 122, and 2 gives a digit from
        /// codes 48 to 57, since the upper bound of Next is exclusive. The content is never read
        /// back; only the existence of the checkpoint files matters.
        /// </summary>
        private string generateRandomString(int length)
        {
            Random rd = new Random();
            string sret = "";
            int ret;
            for(int i=0;i<length;i++)
            {
                if(rd.Next(1,3) == 1)
                    ret = rd.Next(97, 123); 
                else
                    ret = rd.Next(48, 58);
                sret = sret + (char)ret;
            }
            return sret;
        }

        /// <summary>
        /// Saves currDate as the last login time: the LoginToken is XML-serialized, encrypted with
        /// the inherited EncryptString under GeneratePassword, and written as a hidden file. Any
        /// failure is logged and ignored, so the login still counts.
        /// </summary>
        private void WriteLoginRecord()
        {
            try
            {
                LorveVio.SharedComponent.Model.LoginToken lt = new LorveVio.SharedComponent.Model.LoginToken();
                lt.LastLoginDate = currDate;
                string fileName = Path.Combine(licensepathfolder, loginrecordfilename);

                XmlSerializer serializer = new XmlSerializer(typeof(LorveVio.SharedComponent.Model.LoginToken));
                StringWriter sw = new StringWriter();

                serializer.Serialize((TextWriter)sw, lt);
                string data = sw.ToString();

                string encdata = this.EncryptString(data, LorveVio.SharedComponent.Model.LorveVioUserProfile.GeneratePassword());
                
                // The old file is hidden, and File.CreateText refuses to overwrite a hidden file,
                // so it is deleted first and the Hidden attribute is applied again afterwards.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                using (TextWriter writer = File.CreateText(fileName))
                {
                    writer.Write(encdata);
                }

                if (File.Exists(fileName))
                {
                    FileAttributes attributes = File.GetAttributes(fileName);
                    File.SetAttributes(fileName, attributes | FileAttributes.Hidden);
                }
            }
            catch (Exception ex)
            {
                log.Debug("Error writing the login record " + ex.ToString());
            }
        }

        /// <summary>
        /// Reverses WriteLoginRecord. It returns null when the file is missing, when DecryptString
        /// returns null, or on any read or deserialization error, and the caller then skips the
        /// 14-day check.
        /// </summary>
        private LorveVio.SharedComponent.Model.LoginToken RetrieveLastLogin()
        {
            try
            {
                string fileName = Path.Combine(licensepathfolder, loginrecordfilename);

                if (!File.Exists(fileName))
                    return null;

                string encdata;
                using (TextReader reader = File.OpenText(fileName))
                {
                    encdata = reader.ReadToEnd();
                }

                string Xmldata = this.DecryptString(encdata, LorveVio.SharedComponent.Model.LorveVioUserProfile.GeneratePassword());

                if (Xmldata == null)
                    return null;

                StringReader sr = new StringReader(Xmldata);
                XmlSerializer mySerializer = new XmlSerializer(typeof(LorveVio.SharedComponent.Model.LoginToken));
                LorveVio.SharedComponent.Model.LoginToken lt = (LorveVio.SharedComponent.Model.LoginToken)mySerializer.Deserialize(sr);
                return lt;
            }
            catch (Exception ex)
            {
                log.Debug("Error reading login token " + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Marks the licence as expired in a way that survives restarts. It writes one hidden file
        /// of 50 random characters in each of two different folders, and IsExpiryFileExist treats
        /// either file as enough.
        /// </summary>
        private void WriteExpiryCheckPointFiles()
        {
            string expfilecontent1 = generateRandomString(50);
            string expfilecontent2 = generateRandomString(50);
            try
            {
                // Deletes earlier hidden checkpoints first, because File.CreateText fails on an
                // existing hidden file.
                RemoveExpiryCheckPointFiles();
                using(TextWriter writer = File.CreateText(System.IO.Path.Combine(licensepathfolder,expiredcheckpointfilename1)))
                {
                    writer.Write(expfilecontent1);
                }
                using (TextWriter writer = File.CreateText(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), expiredcheckpointfilename2)))
                {
                    writer.Write(expfilecontent2);
                }
                if (File.Exists(System.IO.Path.Combine(licensepathfolder, expiredcheckpointfilename1)))
                {
                    FileAttributes attributes = File.GetAttributes(System.IO.Path.Combine(licensepathfolder, expiredcheckpointfilename1));
                    File.SetAttributes(System.IO.Path.Combine(licensepathfolder, expiredcheckpointfilename1), attributes | FileAttributes.Hidden);
                }
                if (File.Exists(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), expiredcheckpointfilename2)))
                {
                    FileAttributes attributes = File.GetAttributes(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), expiredcheckpointfilename2));
                    File.SetAttributes(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), expiredcheckpointfilename2), attributes | FileAttributes.Hidden);
                }


            }
            catch (Exception ex)
            {
                log.Debug("Error in writing expiry checkpoint files " + ex.ToString());
            }
        }

        /// <summary>
        /// Clears both checkpoint files. MergeNewLicensewithCurrentLicense calls it when a login
        /// returns a licence that has not expired, which is what lifts the expired state.
        /// </summary>
        private void RemoveExpiryCheckPointFiles()
        {
            try
            {
                if (File.Exists(System.IO.Path.Combine(licensepathfolder, expiredcheckpointfilename1)))
                {
                    File.Delete(System.IO.Path.Combine(licensepathfolder, expiredcheckpointfilename1));
                }
                if (File.Exists(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), expiredcheckpointfilename2)))
                {
                    File.Delete(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), expiredcheckpointfilename2));
                }
            }
            catch (Exception ex)
            {
                log.Debug("Error in removing expiry checkpoint files " + ex.ToString());
            }
        }

        /// <summary>
        /// True if either checkpoint file exists, so both must be gone before a cached licence can
        /// be used.
        /// </summary>
        private bool IsExpiryFileExist()
        {
            return File.Exists(System.IO.Path.Combine(licensepathfolder, expiredcheckpointfilename1)) || File.Exists(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), expiredcheckpointfilename2));
        }

        /// <summary>
        /// Has no try block of its own, so a failed delete goes to the caller's general catch; in
        /// both login methods that happens after isAuthenticated is already true.
        /// </summary>
        private void RemoveLicenseFromCache()    // remove license from cache if any is present in cache
        {
            string fileName = System.IO.Path.Combine(licensepathfolder,licensefilename);
            if (File.Exists(fileName))
                File.Delete(fileName);
        }
        /// <summary>
        /// Serializes currLicenseToken to XML, encrypts it with the same key source as the login
        /// record, and writes it as the hidden cache file. It deletes the old hidden file first for
        /// the same File.CreateText reason. Failures are only logged.
        /// </summary>
        public void SaveLicenseToCache()
        {
            try
            {
                string fileName = System.IO.Path.Combine(licensepathfolder,licensefilename);

                XmlSerializer serializer = new XmlSerializer(typeof(LorveVio.SharedComponent.Model.LicenseToken));
                StringWriter sw = new StringWriter();

                serializer.Serialize((TextWriter)sw, this.currLicenseToken);
                string data = sw.ToString();

                string encdata = this.EncryptString(data,LorveVio.SharedComponent.Model.LorveVioUserProfile.GeneratePassword());

                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }


                using (TextWriter writer = File.CreateText(fileName))
                {
                    writer.Write(encdata);
                }


                if (File.Exists(fileName))
                {
                    FileAttributes attributes = File.GetAttributes(fileName);
                    File.SetAttributes(fileName, attributes | FileAttributes.Hidden);
                }
           }
            catch(Exception ex)
            {
                log.Debug("Error saving the license to the cache " + ex.ToString());
            }
        }

        /// <summary>
        /// Decides the startup licence in a fixed order: stale login record, then checkpoint files,
        /// then the cache file, then the expiry date inside the cached token. Each early return
        /// leaves whichever token was set by then, and an exception keeps the token at its last
        /// assigned value.
        /// </summary>
        private void LoadCachedLicenseToken()
        {
            try
            {
                string fileName = System.IO.Path.Combine(licensepathfolder, licensefilename);

                string encdata;

                LorveVio.SharedComponent.Model.LoginToken logintoken = this.RetrieveLastLogin();
                if (logintoken != null)
                {
                    // TimeSpan.Days counts whole days. A login 15 days and 1 hour before currDate
                    // gives 15 and expires the cache, while 14 days and 23 hours gives 14 and
                    // passes. With no login record this check is skipped.
                    if (currDate.Subtract(logintoken.LastLoginDate).Days > 14)
                    {
                        _isLicenseCacheExpired = true;
                        if (File.Exists(fileName))        // remove license from cache if any is present in cache
                            File.Delete(fileName);
                        return;
                    }
                }
                    
                // Checked before the cache file is read, so once a checkpoint exists even a valid
                // cached licence is ignored until a login clears the checkpoints.
                if (IsExpiryFileExist())
                {
                    // BribeNorExpiryDate is not set here, so it keeps LicenseToken's own default
                    // rather than the constructor's MinValue.
                    currLicenseToken = new LorveVio.SharedComponent.Model.LicenseToken();
                    currLicenseToken.Feature = 0;
                    currLicenseToken.Trial = true;
                    currLicenseToken.AlnoRaExpiryDate = DateTime.MinValue.ToUniversalTime();
                    currLicenseToken.LicenseName = "AlnoRa (Expired license)";
                    _isCreatorLicenseExpired = true;
                    return;
                }

                if (File.Exists(fileName))
                {
                    using (TextReader reader = File.OpenText(fileName))
                    {
                        encdata = reader.ReadToEnd();
                    }

                    string Xmldata = this.DecryptString(encdata, LorveVio.SharedComponent.Model.LorveVioUserProfile.GeneratePassword());

                    if (Xmldata == null)  // potential license cache tamering;
                    {
                        // Writing the checkpoints makes the expired state persist: even if a new
                        // cache file appears later, IsExpiryFileExist blocks it on the next start.
                        File.Delete(fileName);
                        _isCreatorLicenseExpired = true;
                        WriteExpiryCheckPointFiles();
                        log.Debug("License cache tampering detected. ");
                        return;
                    }

                    StringReader sr = new StringReader(Xmldata);
                    XmlSerializer mySerializer = new XmlSerializer(typeof(LorveVio.SharedComponent.Model.LicenseToken));
                    // Replaces the trial defaults entirely with the cached token, including its
                    // Feature bits.
                    currLicenseToken = (LorveVio.SharedComponent.Model.LicenseToken)mySerializer.Deserialize(sr);

                    // Compares the cached expiry with the startup time. A cached expiry one minute
                    // before currDate downgrades to the expired trial token and writes
                    // checkpoints, so later starts take the earlier checkpoint branch.
                    if (currDate > currLicenseToken.AlnoRaExpiryDate)
                    {
                        currLicenseToken = new LorveVio.SharedComponent.Model.LicenseToken();
                        currLicenseToken.Feature = 0;
                        currLicenseToken.Trial = true;
                        currLicenseToken.AlnoRaExpiryDate = DateTime.MinValue.ToUniversalTime();
                        currLicenseToken.LicenseName = "AlnoRa (Expired license)";
                        _isCreatorLicenseExpired = true;
                        WriteExpiryCheckPointFiles();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Debug("Error reading the license token from the cache " + ex.ToString());
            }
        }
        /// <summary>
        /// Copies the portal's licence fields one-to-one into a new token. The service's
        /// LicenseFeatureBit becomes the Feature mask that all the feature checks test.
        /// </summary>
        private LorveVio.SharedComponent.Model.LicenseToken LoadPortalLicense(EonUserLicenseInfo licenseInfo)
        {
            LorveVio.SharedComponent.Model.LicenseToken lt = new LorveVio.SharedComponent.Model.LicenseToken()
            {
                Trial = licenseInfo.IsLicenseTrialMode,
                AlnoRaExpiryDate = licenseInfo.LicenseExpiryDate,
                BribeNorExpiryDate = licenseInfo.BribeNorLicenseExpiryDate,
                DaysOffline = licenseInfo.PermittedDaysOfflineMode,
                Feature = licenseInfo.LicenseFeatureBit,
                NumberDaysExpiry = licenseInfo.DaysBeforeWarning,
                LicenseName = licenseInfo.LicenseName
            };
            return lt;
        }

        /// <summary>
        /// Returns -1 until a login has stored objUser.
        /// </summary>
        public int UserID
        {
            get
            {
                if (objUser == null)
                {
                    return -1;
                }
                return objUser.UserID;
            }
        }

        /// <summary>
        /// Replaces the current token outright rather than combining bits, then keeps the expiry
        /// flag and checkpoint files consistent with the new expiry date. A past date writes the
        /// checkpoints; any other date removes them.
        /// </summary>
        private void MergeNewLicensewithCurrentLicense(LorveVio.SharedComponent.Model.LicenseToken newLicense)
        {
            currLicenseToken = newLicense;
            if (currDate > newLicense.AlnoRaExpiryDate)
            {
                _isCreatorLicenseExpired = true;
                WriteExpiryCheckPointFiles();
            }
            else
            {
                _isCreatorLicenseExpired = false;
                RemoveExpiryCheckPointFiles();
            }
        }

        /// <summary>
        /// Opens the activation window modally, with the e-mail field preset to the name that needs
        /// activation.
        /// </summary>
        void ShowUserActivationDialog(string username)
        {
            AlnoRa.View.UserActivationDialog activationwindow = new AlnoRa.View.UserActivationDialog();
            activationwindow.userEmail = username;
            activationwindow.ShowDialog();
        }

        /// <summary>
        /// Logs in through a social network ID. It follows the same steps as Authenticate but has
        /// no remember-me handling and takes the user name from the service's LoginEmail. The
        /// returned flag turns true as soon as the service call succeeds, so a later failure in
        /// this block still returns true.
        /// </summary>
        public bool AuthenticateSocialNetwork(string _userID)
        {
            bool issuccess = false;
            
            try
            {
                objUser = CylaDor.ExperienceServices.EEPortalServices.ValidateUserSocialNetwork(_userID, currentMachineInformation);
                issuccess = true;
                isAuthenticated = true;
                WriteLoginRecord();
                LorveVio.SharedComponent.Model.LicenseToken newlicense = LoadPortalLicense(objUser.LicenseInformation);
                MergeNewLicensewithCurrentLicense(newlicense);

                    // A token is cached only when its own OfflineMode bit is set and the
                    // SaveLicenseToCache setting allows it; otherwise any earlier cache file is
                    // deleted, so a later start sees no cached licence.
                    if (this.OffLineMode() && Properties.Settings.Default.SaveLicenseToCache)
                        SaveLicenseToCache();
                    else
                        RemoveLicenseFromCache();        // no license required to be cached here or remove it

                Properties.Settings.Default.Save();
                username = objUser.LoginEmail;
                defaultusercontent = objUser.DefaultCreatorContent;
                // The result is ignored; if the service fails, the categories loaded earlier from
                // local storage stay in place.
                RetrieveCategoryList();
            }
            catch (System.ServiceModel.FaultException<CylaDor.ExperienceServices.CreatorServices.UserValidationException> ex)
            {
                switch (ex.Detail.ErrorCode)
                {
                    case UserValidationExceptionEnum.InvalidUserFault:
                        System.Windows.Forms.MessageBox.Show("Please check the E-mail/password and try again", "Login Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        break;
                    case UserValidationExceptionEnum.CreatorVersionObsoleteFault:
                        System.Windows.Forms.MessageBox.Show("This version of software is obsolete, please update your Software by clicking Check for Updates in Home Menu", "Obsolete Software Version", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("Unable to verify user, please try again later.", "Authentication Failure", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        break;
                }
            }
            catch (System.Net.WebException)
            {
                System.Windows.Forms.MessageBox.Show("Unable to access the authentication service.", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);            
            }
            catch (Exception ex)
            {
                log.Error("Unable to authenticate", ex);
                // This particular message is logged but produces no dialog; every other unexpected
                // error shows the connection warning.
                if (ex.Message != "SocialLink ID does not exist")
                    System.Windows.Forms.MessageBox.Show("Unable to authenticate, please check your internet connection.", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            return issuccess;
        }

        /// <summary>
        /// Username and password login. It returns isAuthenticated rather than a local result, so
        /// the value also reflects any earlier successful login in this session. Service faults and
        /// network errors show a dialog and leave the token and files as they were.
        /// </summary>
        public override bool Authenticate(string _username, string _password, bool IsRememberMe)
        {
            try
            {
                objUser = CylaDor.ExperienceServices.EEPortalServices.ValidateUser(_username, _password, currentMachineInformation);
                isAuthenticated = true;
                WriteLoginRecord();
                LorveVio.SharedComponent.Model.LicenseToken newlicense = LoadPortalLicense(objUser.LicenseInformation);
                MergeNewLicensewithCurrentLicense(newlicense);

                    if (this.OffLineMode() && Properties.Settings.Default.SaveLicenseToCache)
                        SaveLicenseToCache();
                    else
                        RemoveLicenseFromCache();        // no license required to be cached here or remove it

                #region Security
                // Remember-me stores the user name and an encrypted password in user settings;
                // otherwise both settings are emptied, and either way they are saved immediately.
                if (IsRememberMe)
                {
                    Properties.Settings.Default["CacheUserName"] = _username;
                    // The password is stored only after passing through the library's symmetric
                    // encryption with these fixed arguments, so reading it back needs the same
                    // arguments.
                    Properties.Settings.Default["CacheProtectedPassword"] = (Alvavel.Libs.Utilities.SymmetricEncryption.Encrypt(_password, "<passphrase>", "<salt>", "SHA1", 2, "<init-vector-16>", 256));
                }
                else
                {
                    Properties.Settings.Default["CacheUserName"] = string.Empty;
                    Properties.Settings.Default["CacheProtectedPassword"] = string.Empty;
                }
                Properties.Settings.Default.Save();
                #endregion Security

                username = _username;
                defaultusercontent = objUser.DefaultCreatorContent;
                RetrieveCategoryList();
            }
            catch (System.ServiceModel.FaultException<CylaDor.ExperienceServices.CreatorServices.UserValidationException> ex)
            {
                UserValidationExceptionEnum exceptionerrorcode = ex.Detail.ErrorCode;
                switch (exceptionerrorcode)
                {
                    case UserValidationExceptionEnum.InvalidUserFault:
                        System.Windows.Forms.MessageBox.Show("Please check the E-mail/password and try again", "Login Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        break;
                    case UserValidationExceptionEnum.CreatorVersionObsoleteFault:
                        System.Windows.Forms.MessageBox.Show("This version of software is obsolete, please update your Software by clicking Check for Updates in Home Menu", "Obsolete Software Version", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        break;
                    case UserValidationExceptionEnum.NeedActivationFault:
                        // Queued on the WPF dispatcher with BeginInvoke, so the activation dialog
                        // opens on the UI thread after this call has returned false.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action<string>(ShowUserActivationDialog), _username);
                        break;
                    default:
                        System.Windows.Forms.MessageBox.Show("Unable to verify user, please try again later.", "Authentication Failure", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        break;
                }
            }
            catch (System.Net.WebException ex)
            {
                log.Error("Unable to authenticate", ex);
                System.Windows.Forms.MessageBox.Show("Unable to access the authentication service.", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                log.Error("Unable to authenticate", ex);
                System.Windows.Forms.MessageBox.Show("Unable to authenticate, please check your internet connection.", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);            }
            return isAuthenticated;
        }

        /// <summary>
        /// Full category list from the service or local file. TopCategoryList holds the entries
        /// with ParentID 0 and SecondaryCategoryList holds all the others.
        /// </summary>
        public EonCategoryCollection CategoryList { get; set; }
        public EonCategoryCollection TopCategoryList { get; set; }
        public EonCategoryCollection SecondaryCategoryList { get; set; }

        /// <summary>
        /// Fetches categories from the service, splits them into top and secondary lists, and saves
        /// them locally for the next startup. It returns false on any error; a null list from the
        /// service throws in the loop and ends in the catch.
        /// </summary>
        bool RetrieveCategoryList()
        {
            try
            {
                // The service client is disposed when the using block ends, after the split has
                // finished.
                using (CreatorServiceClient csClient = new CreatorServiceClient())
                {
                    csClient.ClientCredentials.UserName.UserName = "<service-user>";
                    csClient.ClientCredentials.UserName.Password = "<service-password>";
                    CategoryList = csClient.GetCategoryList();

                    // Existing collection instances are cleared and refilled rather than replaced,
                    // so anything already holding them sees the new contents.
                    if (TopCategoryList == null)
                        TopCategoryList = new EonCategoryCollection();
                    else
                        TopCategoryList.Clear();
                    if (SecondaryCategoryList == null)
                        SecondaryCategoryList = new EonCategoryCollection();
                    else
                        SecondaryCategoryList.Clear();

                    foreach (EonCategory item in CategoryList)
                    {
                        // For example, an entry with ParentID 0 becomes a top category, while one
                        // with ParentID 5 goes to the secondary list.
                        if (item.ParentID == 0)
                            TopCategoryList.Add(item);
                        else
                            SecondaryCategoryList.Add(item);
                    }
                }

                //geting online category list successful, save this category list locally
                if (CategoryList != null)
                {
                    // Saved so that LoadCategoryList in the constructor has data on the next
                    // start, even without a connection.
                    SaveCategoryList();
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                log.Error("Unable to retrieve category from online server", ex);
                return false;
            }                      
        }

        /// <summary>
        /// A field initializer, so it runs before the constructor body and the path is ready when
        /// the constructor calls LoadCategoryList.
        /// </summary>
        string CategoryLocalPath = Path.Combine(LorveVio.Control.ContentRepository.Configurations.RepositoryPath, "categories.metadata");
        // local version of method CylaDor.ExperienceServices.CreatorServices.CreatorServiceClient::GetCategoryList
        void SaveCategoryList()
        {
            //Serialization of the categroy list
            if (CategoryList != null)
            {
                // SaveCategoryList overwrites categories.metadata (FileMode.Create truncates it)
                // with the XML form of CategoryList, allowing readers while it writes. Errors are
                // logged, and the stream is closed in finally.
                Stream CategoryStream = null;
                try
                {
                    //save to file
                    CategoryStream = new FileStream(CategoryLocalPath, FileMode.Create, FileAccess.Write, FileShare.Read);
                    XmlSerializer xs = new XmlSerializer(typeof(EonCategoryCollection));
                    xs.Serialize(CategoryStream, CategoryList);
                    CategoryStream.Flush();
                }
                catch (Exception ex)
                {
                    log.Error("Fail to SaveCategoryList", ex);
                }
                finally
                {
                    if (CategoryStream != null)
                        CategoryStream.Close();
                }
            }
        }
        // local version of method CylaDor.ExperienceServices.CreatorServices.CreatorServiceClient::GetCategoryList
        bool LoadCategoryList()
        {
            // LoadCategoryList reads the list saved by SaveCategoryList and rebuilds the top and
            // secondary lists the same way RetrieveCategoryList does. On a first run the file does
            // not exist, the open throws, the error is logged, and the method returns false with
            // the lists unchanged.
            Stream CategoryStream = null;
            //if not saved before, return false, use CylaDor.ExperienceServices.CreatorServices.CreatorServiceClient::GetCategoryList to retrieve one
            //                     return true, take the local one 
            try
            {
                CategoryStream = new FileStream(CategoryLocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                XmlSerializer xs = new XmlSerializer(typeof(EonCategoryCollection));
                CategoryStream.Flush();
                CategoryList = xs.Deserialize(CategoryStream) as EonCategoryCollection;

                if (TopCategoryList == null)
                    TopCategoryList = new EonCategoryCollection();
                else
                    TopCategoryList.Clear();

                if (SecondaryCategoryList == null)
                    SecondaryCategoryList = new EonCategoryCollection();
                else
                    SecondaryCategoryList.Clear();

                // A file whose content deserializes to null throws here and is handled by the
                // catch.
                foreach (EonCategory item in CategoryList)
                {
                    if (item.ParentID == 0)
                        TopCategoryList.Add(item);
                    else
                        SecondaryCategoryList.Add(item);
                }

                if (CategoryList != null)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                log.Error("Fail to load Category List from Local Storage Path", ex);
            }
            finally
            {
                if (CategoryStream != null)
                    CategoryStream.Close();
            }
            // Reached only after an exception; the successful path has already returned from the
            // try block.
            return false;
        }
    }
}
