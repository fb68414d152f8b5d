/*
 * Describes one installed application: its portal details, the local paths of its thumbnail and
 * five simulation files, and its license. It is serialized as XML into the per-application
 * metadata file.
 */
using System;

namespace ApplicationRepository
{
    public class LocalApplicationInfor
    {
        public int ApplicationId { get; set; }
        public String ApplicationName { get; set; }
        public String ApplicationDescription { get; set; }
        public String NormalSimulationFilePath { get; set; }
        public String StereoSimulationFilePath { get; set; }
        public String InterleavedSimulationFilePath { get; set; }
        public String AboveBelowSimulationFilePath { get; set; }
        public String LeftRightSimulationFilePath { get; set; }
        public String LocalThumbnailPath { get; set; }
        /// <summary>
        /// The portal timestamp at install; a later portal value marks the application as updated.
        /// </summary>
        public DateTime Timestamp { get; set; }
        public LicenseInfor ApplicationLicenseInfo { get; set; }
        public String CompanyName { get; set; }
        public String ApplicationHelpUrl { get; set; }
        public String DisplayInformation { get; set; }
    }
}
