/*
 * Defines the download states a caller sees, plus the license types and validity values stored in
 * license records.
 */
namespace ApplicationRepository
{
    public enum FileDownloadState
    {
        Downloading,
        DownloadFailed,
        DownloadFinished, 

    }

    public enum LicenseType
    {
        EVALUATION,
        STANDARD,
        PROFESSIONAL,
    }

    public enum LicenseStatus
    {
        INVALID,
        VALID,
    }   
}
