/*
 * Exposes the creator service to the rest of the program as static methods. Each service call uses
 * a new CreatorServiceClient, sets its user name and password from Configurations, makes one
 * request and disposes the client when its using block ends, so no client outlives a call. Most
 * methods let service and transport exceptions reach the caller. Product key activation turns them
 * into user messages, and the download counter and ownership check swallow them. GetContent keeps
 * fetched content in a static cache that all threads share.
 */
namespace CylaDor.ExperienceServices
{
    using log4net;
    using System;
    using System.Collections.Specialized;
    using System.Reflection;
    using System.ServiceModel;

    public class EEPortalServices
    {
        /// <summary>
        /// One logger for the class, named after its type; only the two methods that swallow
        /// exceptions write to it.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Process-wide content cache keyed by content ID and file type. It is shared by all
        /// callers and nothing here removes entries.
        /// </summary>
        protected static HybridDictionary HashContent = new HybridDictionary();

        /// <summary>
        /// Checks the arguments, then activates the key through the service, turning every failure
        /// into a plain Exception with a user-facing message, so callers can tell failures apart
        /// only by the message text.
        /// </summary>
        public static void ActivateProductKey(string licensekey, int userid)
        {
            // A null key fails here with NullReferenceException instead of the message below,
            // since Length is read before the try.
            if (licensekey.Length == 0)
            {
                throw new Exception("License key information is missing, please input the correct license key.");
            }
            // User IDs of zero or below are rejected before any service call is made.
            if (userid <= 0)
            {
                throw new Exception("Invalid User ID , unable to active license key.");
            }
            try
            {
                using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
                {
                    client.ClientCredentials.UserName.UserName = Configurations.Username;
                    client.ClientCredentials.UserName.Password = Configurations.Password;
                    client.ActivateProductKey(licensekey, userid);
                }
            }
            catch (FaultException<CreatorServices.LicenseActivationException> exception)
            {
                // An exception thrown inside this catch block leaves the method unchanged; the
                // general catch below only sees exceptions from the try block, so these messages
                // reach the caller as written.
                switch (exception.Detail.ErrorCode)
                {
                    case CreatorServices.LicenseActivationErrorEnum.InvalidProductKey:
                        throw new Exception("Product key is invalid, please send email to support@helpdesk.example to get a valid product key");

                    case CreatorServices.LicenseActivationErrorEnum.ProductKeyActivated:
                        throw new Exception("License key has already been activated!");
                }
                // Any fault code other than the two above ends here.
                throw new Exception("Server error occurred when activating license key, please try again later or send email to support@helpdesk.example to activate your license");
            }
            catch (Exception)
            {
                // Any other failure in the try, such as a timeout or a refused connection, is
                // replaced by this single message.
                throw new Exception("Error communicating with the server, please try again later please try again later or send email to support@helpdesk.example to activate your license");
            }
        }

        /// <summary>
        /// Returns whatever the service returns for the credentials; there is no result check or
        /// exception handling, so a failed call reaches the caller.
        /// </summary>
        public static CreatorServices.UserData ValidateUser(string eonusername, string eonpassword, CreatorServices.DravaLio userlogininfo)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.ValidateUser(eonusername, eonpassword, userlogininfo);
            }
        }

        /// <summary>
        /// Same flow as ValidateUser, but identifies the user by the userID string alone.
        /// </summary>
        public static CreatorServices.UserData ValidateUserSocialNetwork(string userID, CreatorServices.DravaLio userlogininfo)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.ValidateUserSocialNetwork(userID, userlogininfo);
            }
        }

        /// <summary>
        /// Any failure, including an unreachable service, is logged at Debug level and dropped, so
        /// callers never see an error.
        /// </summary>
        public static void IncreaseContentDownloadCount(int userid, int contentid)
        {
            try
            {
                using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
                {
                    client.ClientCredentials.UserName.UserName = Configurations.Username;
                    client.ClientCredentials.UserName.Password = Configurations.Password;
                    // One-way: the call returns once the request is sent, before Dispose closes
                    // the client.
                    client.IncreaseDownloadCount(userid, contentid);
                }
            }
            catch (Exception exception)
            {
                log.Debug("Exception increasing download count " + exception);
            }
        }

        /// <summary>
        /// If the call fails, the exception is logged and false is returned, so a failure looks the
        /// same to the caller as not owning the content.
        /// </summary>
        public static bool IsContentOwner(int userid, int contentid)
        {
            try
            {
                using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
                {
                    client.ClientCredentials.UserName.UserName = Configurations.Username;
                    client.ClientCredentials.UserName.Password = Configurations.Password;
                    return client.IsContentOwner(userid, contentid);
                }
            }
            catch (Exception exception)
            {
                log.Debug("Exception increasing download count " + exception);
            }
            return false;
        }

        /// <summary>
        /// Like the list and lookup methods below, passes its arguments through and returns the
        /// service's result unchanged.
        /// </summary>
        public static CreatorServices.EonMediaCollection GetMusicListByEON(int id)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.GetMusicListByEON(id);
            }
        }

        /// <summary>
        /// Returns content from the cache when present, otherwise from the service. The lock is
        /// held only around cache access and never during the remote call, so two threads asking
        /// for the same uncached key may both call the service, and the later store overwrites the
        /// earlier.
        /// </summary>
        public static CreatorServices.EonContent GetContent(int contentID, CreatorServices.FileFormat fileType)
        {
            CreatorServices.EonContent content = null;
            // A value tuple key compares both parts, so content 7 as one file format and content 7
            // as another are separate entries.
            var key = (contentID, fileType);
            // The cache is shared by every thread, so each use of it holds its lock.
            bool cached;
            lock (HashContent)
            {
                cached = HashContent.Contains(key);
            }
            if (!cached)
            {
                using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
                {
                    // This is the only method that guards ClientCredentials against null before
                    // setting credentials.
                    if (client.ClientCredentials != null)
                    {
                        client.ClientCredentials.UserName.UserName = Configurations.Username;
                        client.ClientCredentials.UserName.Password = Configurations.Password;
                    }
                    content = client.GetContent(contentID, fileType);
                }
                // A null result is not cached, so the next request for the same key asks the
                // service again.
                if (content != null)
                {
                    // Another thread may have stored the same key since the check above, so the
                    // entry is set rather than added.
                    lock (HashContent)
                    {
                        HashContent[key] = content;
                    }
                }
                // A fresh fetch returns the object this thread received, not whatever another
                // thread stored for the key in the meantime.
                return content;
            }
            // On the cached path the entry is read under a new lock; the as cast yields null if
            // the stored value is not an EonContent.
            lock (HashContent)
            {
                return (HashContent[key] as CreatorServices.EonContent);
            }
        }

        public static CreatorServices.EonMediaCollection GetPowerpointListByUser(int userID)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.GetPowerpointListByUser(userID);
            }
        }

        public static CreatorServices.EonMediaCollection GetVideoListByUser(int userID)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.GetVideoListByUser(userID);
            }
        }

        public static CreatorServices.EonContentCollection GetMyEopContent(int userID)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.GetMyEopContent(userID);
            }
        }

        public static CreatorServices.EonContentCollection GetUserContent(int userID, CreatorServices.FileFormat fileType)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.GetUserContent(userID, fileType);
            }
        }

        /// <summary>
        /// The out parameter is filled by the service call; if that call throws, the exception
        /// reaches the caller and userInfoData is not set.
        /// </summary>
        public static bool RetrieveUserProfile(out CreatorServices.UserData userInfoData, string userEmail, string userPassword)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.RetrieveUserProfile(out userInfoData, userEmail, userPassword);
            }
        }

        /// <summary>
        /// Nothing is returned, so success is known only from the absence of an exception.
        /// </summary>
        public static void UpdateContentVideoURL(int userID, int contentID, string VideoURL)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                client.UpdateContentVideoURL(userID, contentID, VideoURL);
            }
        }

        /// <summary>
        /// Returns the service's string as it comes back.
        /// </summary>
        public static string RetrieveSceneShareURL(int userID, int contentID)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.RetrieveSceneShareURL(userID, contentID);
            }
        }

        public static bool SendUserActivationEmail(string userEmail)
        {
            using (CreatorServices.CreatorServiceClient client = new CreatorServices.CreatorServiceClient())
            {
                client.ClientCredentials.UserName.UserName = Configurations.Username;
                client.ClientCredentials.UserName.Password = Configurations.Password;
                return client.SendUserActivationEmail(userEmail);
            }
        }
    }
}
