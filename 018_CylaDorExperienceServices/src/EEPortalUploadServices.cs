/*
 * Static wrappers around the upload service: each call creates a FileTransferServiceClient,
 * forwards the metadata and stream, and disposes the client when the `using` block ends, so a
 * client never outlives a single call. Each method returns the service's success flag and copies
 * the reply's ID or URL into its out parameters.
 */
using System;
using CylaDor.ExperienceServices.UploadService;
using System.IO;

namespace CylaDor.ExperienceServices
{
    public class EEPortalUploadServices
    {
 
        public static Boolean UploadCreatorContent(AlnoRaContent ContentMetadata, Stream ContentFileStream, out int CreatorContentID, out string PortalShareURL)
        {
            // The default constructor takes its binding and address from Configurations for
            // "FileTransferService.svc", so every wrapper here talks to the same endpoint.
            using (FileTransferServiceClient client = new FileTransferServiceClient())
            {
                return client.UploadCreatorContent(ContentMetadata, ContentFileStream, out CreatorContentID, out PortalShareURL);
            }
        }

        public static bool OverwriteCreatorContent(AlnoRaContent ContentMetadata, Stream ContentFileStream, out string PortalShareURL)
        {
            // Same flow as an upload, but the overwrite reply carries no ID, only the share URL.
            using (FileTransferServiceClient client = new FileTransferServiceClient())
            {
                return client.OverwriteCreatorContent(ContentMetadata, ContentFileStream, out PortalShareURL);
            }
        }

        public static Boolean UploadMedia(EonMedia MediaMetadata, Stream MediaFileByteStream, out int MediaID, out string MediaURL)
        {
            using (FileTransferServiceClient client = new FileTransferServiceClient())
            {
                return client.UploadMedia(MediaMetadata, MediaFileByteStream, out MediaID, out MediaURL);
            }
        }
    }
}
