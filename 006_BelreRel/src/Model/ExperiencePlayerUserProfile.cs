/*
 * Holds the signed-in user's state as one process-wide profile: authentication result, user id and
 * a license feature mask. Authenticate and AuthenticateSocialNetwork query the portal service and
 * then set the mask and user id. Authenticate also stores or clears remembered credentials in
 * application settings. LoadCacheLicenseToken can restore the mask from an encrypted token file.
 * Each assignment to LicenseFeatureBit copies the value into the cached token and raises
 * LicenseFeatureBitUpdated, and the stereo, IbenchMobile and Idesk checks read single bits of that
 * mask.
 */
using System;
using LorveVio.SharedComponent.Model;
using System.Xml.Serialization;
using System.IO;
using System.Windows;
using BelreRel.View;
using BelreRel.Properties;
using Alvavel.Libs.Utilities;
using System.Reflection;
using log4net;
using System.ServiceModel;
using CylaDor.ExperienceServices;
using System.Net;

namespace BelreRel.Model
{
    class ExperiencePlayerUserProfile : LorveVioUserProfile
    {
        /// <summary>
        /// Shared instance used across the program; EonApplication, for example, reads the user id
        /// from it.
        /// </summary>
        public static ExperiencePlayerUserProfile Instance
        {
            get 
            {
                return Nested.instance;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        public ExperiencePlayerUserProfile()
        {
            IsAuthenticated = false;
            IsErrorMessageShown = false;
        }

        /// <summary>
        /// Lazy singleton holder: the empty static constructor stops the runtime from initializing
        /// the field early, so the profile is built on the first read of Instance.
        /// </summary>
        private class Nested
        {
            static Nested() { }
            internal static readonly ExperiencePlayerUserProfile instance = new ExperiencePlayerUserProfile();
        }

        private const string _LicenseFilename = "license.dat";
        /// <summary>
        /// A folder under the current user's roaming application data; LicenseFullPath appends the
        /// token file name to it.
        /// </summary>
        private string _LicensePathFolder = string.Format(@"{0}\Northwind Labs\AlnoRa\licensing", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        private string LicenseFullPath
        {
            get
            {
                return Path.Combine(_LicensePathFolder, _LicenseFilename);
            }
        }

        /// <summary>
        /// Starts as an empty token, so CacheLicenseToken and the LicenseFeatureBit setter have an
        /// object to use before any file is loaded.
        /// </summary>
        private LicenseToken _CacheLicenseToken = new LicenseToken();
        /// <summary>
        /// Returns false when the file is missing or decrypts to blank text, leaving the cached
        /// token unchanged.
        /// </summary>
        public bool LoadCacheLicenseToken()
        {
            if (!File.Exists(LicenseFullPath))
            {
                return false;
            }

            string str;
            using (TextReader streamReader = File.OpenText(LicenseFullPath))
            {
                str = streamReader.ReadToEnd();
            }

            string xml = DecryptString(str, LorveVio.SharedComponent.Model.LorveVioUserProfile.GeneratePassword());
            if (string.IsNullOrWhiteSpace(xml)) 
            {
                return false;
            }
             
            StringReader stringReader = new StringReader(xml);
            XmlSerializer ser = new XmlSerializer(typeof(LicenseToken));
            _CacheLicenseToken = (LicenseToken)ser.Deserialize(stringReader);

            // Assigned through the property so subscribers to LicenseFeatureBitUpdated are told.
            // The token already holds this value, so the setter does not write it back.
            LicenseFeatureBit = _CacheLicenseToken.Feature;
            
            return true;
        }

        public LicenseToken CacheLicenseToken
        {
            get
            {
                return _CacheLicenseToken;
            }
        }

        public delegate void LicenseFeatureBitUpdatedHandler(object sender, object args);
        public event LicenseFeatureBitUpdatedHandler LicenseFeatureBitUpdated;

        /// <summary>
        /// Stays -1 until a successful sign-in sets it from the portal user data.
        /// </summary>
        private int _userid = -1;

        /// <summary>
        /// Gets a Boolean value indicating if the user has been authenticated
        /// </summary>
        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// Get a Boolean value indicating if the error message is shown, this is to prevent showing the message twice
        /// </summary>
        public bool IsErrorMessageShown { get; private set; }

        ulong _licenseFeatureBit;
        public ulong LicenseFeatureBit
        {
            get
            {
                return _licenseFeatureBit;
            }
            // The event fires on every assignment, even when the value is unchanged.
            set
            {
                _licenseFeatureBit = value;
                if (value != CacheLicenseToken.Feature)
                {
                    CacheLicenseToken.Feature = value;
                }
                
                // invoke notify
                if (LicenseFeatureBitUpdated != null)
                {
                    LicenseFeatureBitUpdated(this, value);
                }
            }
        }

        public int UserID
        {
            get
            {
                return _userid;
            }
        }

        public bool StereoEnabled()
        {
            // Stereo is on when bit 2 (value 4) is set, when either device bit is set, or when the
            // standalone library accepts a stereo license; the ternary applies to the whole OR
            // chain. Example: mask 1024 gives true through IbenchMobileEnabled.
            return ((LicenseFeatureBit & 4ul) != 0) || IbenchMobileEnabled() || IdeskEnabled() ||
                AlvavelStandaloneDynLoad.Instance.ValidateStereoLicense() ? true : false;
        }

        /// <summary>
        /// Tests bit 10 (value 1024); mask 1028 sets both this bit and the stereo bit.
        /// </summary>
        public bool IbenchMobileEnabled()
        {
            return ((LicenseFeatureBit & 1024ul) == 0) ? false : true;
        }

        /// <summary>
        /// Tests bit 11 (value 2048).
        /// </summary>
        public bool IdeskEnabled()
        {
            return ((LicenseFeatureBit & 2048ul) == 0) ? false : true;
        }

        private void ShowUserActivationDialog(string username)
        {
            UserActivationDialog userActivationDialog = new UserActivationDialog();
            userActivationDialog.userEmail = username;
            userActivationDialog.ShowDialog();
        }

        /// <summary>
        /// IsErrorMessageShown is reset first, so a new attempt starts without the previous error
        /// mark. On success the mask and user id are stored, remembered credentials are written or
        /// cleared, and the settings are saved.
        /// </summary>
        public override bool Authenticate(string _username, string _password, bool IsRememberMe)
        {
            try
            {
                IsErrorMessageShown = false;
                CylaDor.ExperienceServices.CreatorServices.UserData eUser = null;
                IsAuthenticated = EEPortalServices.RetrieveUserProfile(out eUser, _username, _password);

                // A plain false from the service shows no message and leaves IsErrorMessageShown
                // false.
                if (IsAuthenticated == false)
                {
                    return false; 
                }

                LicenseFeatureBit = eUser.LicenseInformation.LicenseFeatureBit;

                _userid = eUser.UserID;

                if (IsRememberMe)
                {
                    Settings.Default["CacheUserName"] = _username;
                    // Only the encrypted form of the password is kept in the settings.
                    Settings.Default["CacheProtectedPassword"] = SymmetricEncryption.Encrypt(_password, "PASSPHRASE_PLACEHOLDER", "SALT_PLACEHOLDER", "SHA1", 2, "IV_PLACEHOLDER16", 256);
                }
                else
                {
                    Settings.Default["CacheUserName"] = string.Empty;
                    Settings.Default["CacheProtectedPassword"] = string.Empty;
                }
                Settings.Default.Save();

                username = _username;
                password = _password;
                
        	}
			catch (FaultException<CylaDor.ExperienceServices.CreatorServices.UserValidationException> eUserEx)
            {
                CylaDor.ExperienceServices.CreatorServices.UserValidationExceptionEnum error = eUserEx.Detail.ErrorCode;
                if (error == CylaDor.ExperienceServices.CreatorServices.UserValidationExceptionEnum.ACTIVATION_ERROR)
                {
                    // Queued with BeginInvoke, so the activation dialog opens on the UI thread
                    // after this method has returned.
                    Application.Current.Dispatcher.BeginInvoke(new Action<string>(ShowUserActivationDialog), _username);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to verify user, please try again later.", 
                            "Authentication Failure",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                }
                IsErrorMessageShown = true;
                // IsAuthenticated is returned as it stood; when the service call threw, this
                // attempt did not assign it. The two handlers below do the same.
                return IsAuthenticated;
            }
            catch (WebException)
            {
                System.Windows.Forms.MessageBox.Show("Unable to access the authentication service, please try again later.", 
                        "Warning",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                IsErrorMessageShown = true;
                return IsAuthenticated;
            }
            catch (Exception ex)
            {
                log.Debug(ex);
                System.Windows.Forms.MessageBox.Show("Unable to authenticate, please check your internet connection.", 
                        "Warning",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                IsErrorMessageShown = true;
                return IsAuthenticated;
            }

            return IsAuthenticated;
        }

        /// <summary>
        /// Returns 1 on success, 2 when the service reports an unknown social link id, and 0 for
        /// every other failure after showing a message.
        /// </summary>
        public int AuthenticateSocialNetwork(string _userID)
        {
            int result = 0;
            try
            {
                CylaDor.ExperienceServices.CreatorServices.UserData eUser = EEPortalServices.ValidateUserSocialNetwork(_userID, currentMachineInformation);
                IsAuthenticated = true;
                LicenseFeatureBit = eUser.LicenseInformation.LicenseFeatureBit;
                result = 1;
                username = eUser.LoginEmail;
                _userid = eUser.UserID;

            }
           catch (FaultException<CylaDor.ExperienceServices.CreatorServices.UserValidationException> eUserEx)
            {
                CylaDor.ExperienceServices.CreatorServices.UserValidationExceptionEnum error = eUserEx.Detail.ErrorCode;
                if (error == CylaDor.ExperienceServices.CreatorServices.UserValidationExceptionEnum.WRONG_CONFIRMATION_PASSWORD)
                {
                    // Login not success
                    System.Windows.Forms.MessageBox.Show("Please check the E-mail/password and try again",
                            "Login Failed",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);

                }
                else if (error == CylaDor.ExperienceServices.CreatorServices.UserValidationExceptionEnum.VERSION_CONTROL)
                {
                    // SF version  control
                    System.Windows.Forms.MessageBox.Show("This version of software is obsolete, please update your Software by clicking Check for Updates in Home Menu",
                            "Obsolete Software Version",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to verify user, please try again later.",
                            "Authentication Failure",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            catch (WebException)
            {
                System.Windows.Forms.MessageBox.Show("Unable to access the authentication service.", 
                        "Warning",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                // Matched on the exact message text; any other message falls through to the
                // connection warning and a result of 0.
                if (ex.Message == "SocialLink ID does not exist")
                {
                    return 2;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Unable to authenticate, please check your internet connection.",
                                    "Warning",
                                    System.Windows.Forms.MessageBoxButtons.OK,
                                    System.Windows.Forms.MessageBoxIcon.Warning);
                }
               
            }
            return result;
        }

        /// <summary>
        /// UserID and LicenseFeatureBit keep their last values; only the authenticated flag and the
        /// cached user name are reset.
        /// </summary>
        public override void Logout()
        {
            Settings.Default["CacheUserName"] = string.Empty;
            Settings.Default.Save();
            IsAuthenticated = false;
        }
    }
}
