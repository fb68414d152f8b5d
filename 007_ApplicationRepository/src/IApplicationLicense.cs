/*
 * Contract for getting, storing and checking application licenses: activation with or without a
 * key, lookup by application id, saving one record, and revalidating all stored ones.
 */
using CylaDor.ExperienceServices.AppStoreService;

namespace ApplicationRepository
{
    interface IApplicationLicense
    {        
        LicenseInfor AutoActivateLicense(int userid, int appid);
        LicenseInfor ManualActivateLicense(string activationkey, int userid, int appid);
        LicenseInfor GetLicenseInfo(int appid);        
        bool SaveLicenseInformation(LicenseInfor currLicenseInfo);
        void ValidateLicenses();
    }
}
