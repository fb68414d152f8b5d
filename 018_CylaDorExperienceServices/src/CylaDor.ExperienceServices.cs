/*
 * Exposes the app store service as static methods that turn failures into null. Each one builds a
 * MelroNoStoreServiceClient, sets fixed service credentials, makes one request and returns its
 * result. Any exception from the try block, including a fault the service declares, aborts the
 * client, is logged, and yields null. GetAppInfo has one overload for an array of IDs and one for
 * a single ID.
 */
namespace CylaDor.ExperienceServices
{
    using log4net;
    using System;
    using System.Reflection;

    public class EEPAppStoreServices
    {
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Asks for every ID in the array in one request.
        /// </summary>
        public static AppStoreService.MelroNoInfoCollection GetAppInfo(int[] AppID)
        {
            AppStoreService.MelroNoStoreServiceClient client = new AppStoreService.MelroNoStoreServiceClient();
            try
            {
                client.ClientCredentials.UserName.UserName = "<service-user>";
                client.ClientCredentials.UserName.Password = "<service-password>";
                AppStoreService.MelroNoInfoCollection result = client.GetAlvavelAppsInfo(AppID);
                // Close runs only after the call succeeds; on failure the catch aborts instead,
                // since a faulted channel cannot be closed normally.
                client.Close();
                return result;
            }
            catch (Exception exception)
            {
                client.Abort();
                log.Error("Unable to get application information", exception);
                return null;
            }
        }

        /// <summary>
        /// A MelroNoStoreException fault from the service is caught by the general handler like any
        /// other failure and gives null.
        /// </summary>
        public static AppStoreService.MelroNoInfo GetAppInfo(int appid)
        {
            AppStoreService.MelroNoStoreServiceClient client = new AppStoreService.MelroNoStoreServiceClient();
            try
            {
                client.ClientCredentials.UserName.UserName = "<service-user>";
                client.ClientCredentials.UserName.Password = "<service-password>";
                AppStoreService.MelroNoInfo result = client.GetMelroNoInformation(appid);
                client.Close();
                return result;
            }
            catch (Exception exception)
            {
                client.Abort();
                log.Error("Unable to get application information", exception);
                return null;
            }
        }

        /// <summary>
        /// The result returns straight from the try block; a fault's MelroNoStoreErrorEnum code is
        /// not passed on, because every failure becomes null.
        /// </summary>
        public static AppStoreService.MelroNoActivationInformation AutoActivateApp(int ApplicationID, string machineid, int userID)
        {
            AppStoreService.MelroNoStoreServiceClient client = new AppStoreService.MelroNoStoreServiceClient();
            try
            {
                client.ClientCredentials.UserName.UserName = "<service-user>";
                client.ClientCredentials.UserName.Password = "<service-password>";
                return client.AutoActivateApp(ApplicationID, machineid, userID);
            }
            catch (Exception exception)
            {
                client.Abort();
                log.Error("Unable to activate application", exception);
                return null;
            }
        }

        /// <summary>
        /// Same handling as AutoActivateApp, with an activation key sent along.
        /// </summary>
        public static AppStoreService.MelroNoActivationInformation ManualActivateApp(string activationKey, int ApplicationID, string machineid, int userID)
        {
            AppStoreService.MelroNoStoreServiceClient client = new AppStoreService.MelroNoStoreServiceClient();
            try
            {
                client.ClientCredentials.UserName.UserName = "<service-user>";
                client.ClientCredentials.UserName.Password = "<service-password>";
                return client.ManualActivateApp(activationKey, ApplicationID, machineid, userID);
            }
            catch (Exception exception)
            {
                client.Abort();
                log.Error("Unable to activate application", exception);
                return null;
            }
        }

        /// <summary>
        /// Returns license data for the installed apps collection, or null on any failure; the log
        /// message is the same one the activation methods use.
        /// </summary>
        public static AppStoreService.MelroNoLicenseInformationCollection RetrieveApplicationLicense(AppStoreService.EonInstalledAppsCollection installedapplications)
        {
            AppStoreService.MelroNoStoreServiceClient client = new AppStoreService.MelroNoStoreServiceClient();
            try
            {
                client.ClientCredentials.UserName.UserName = "<service-user>";
                client.ClientCredentials.UserName.Password = "<service-password>";
                return client.RetrieveApplicationLicense(installedapplications);
            }
            catch (Exception exception)
            {
                client.Abort();
                log.Error("Unable to activate application", exception);
                return null;
            }
        }
    }
}
