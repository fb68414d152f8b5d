/*
 * Holds one application's license state, supplied by the license manager and attached to each
 * loaded application record.
 */
using System;

namespace ApplicationRepository
{
    public class LicenseInfor
    {
        public int ApplicationId { get; set; }
        public string MachineCode { get; set; }
        public LicenseStatus LicenseStatus { get; set; }
        public DateTime ExpiredDate { get; set; }
        public DateTime LastAccessTime { get; set; }

        public LicenseType LicenseType { get; set; }
    }
}
