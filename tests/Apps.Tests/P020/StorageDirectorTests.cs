/*
 * Runs the same store-and-fetch round trip through FTPStorage and AmazonS3Storage, chosen by the
 * theory's kind argument. StorageDirector.Construct hands the chosen storage the credentials and
 * URI for its server. After that, the test uses only the Storage base type, so both kinds meet
 * identical assertions. Local files live in a temporary subdirectory that is deleted whether or
 * not the assertions pass.
 */
using System;
using System.IO;
using Affirma.ThreeSharp.Wrapper;
using StorageManager;
using Xunit;

namespace Apps.Tests.P020
{
    public class StorageDirectorTests
    {
        [Theory]
        [InlineData("ftp")]
        [InlineData("s3")]
        public void StoresAndGivesBackStringsAndFiles(string kind)
        {
            Storage storage;
            StorageDirector director = new StorageDirector();
            if (kind == "ftp")
            {
                storage = new FTPStorage();
                director.Construct(storage, TestSettings.FtpUser, TestSettings.FtpPassword, new Uri(TestSettings.FtpUri));
            }
            else
            {
                // ServiceUrl is assigned through the type, so the value is shared by all later
                // ThreeSharpWrapper use in the test process; it is set before the storage is
                // built.
                ThreeSharpWrapper.ServiceUrl = TestSettings.S3Url;
                storage = new AmazonS3Storage();
                director.Construct(storage, TestSettings.S3AccessKey, TestSettings.S3SecretKey, new Uri(TestSettings.S3Url));
            }
            // The kind prefix keeps FTP and S3 object names apart, e.g. "s3" followed by 32 hex
            // digits.
            string name = kind + Guid.NewGuid().ToString("N");
            string dir = Directory.CreateTempSubdirectory("p020-").FullName;
            try
            {
                string upload = Path.Combine(dir, "upload.bin");
                byte[] bytes = new byte[5000];
                // Seed 20 makes the 5000 bytes identical on every run.
                new Random(20).NextBytes(bytes);
                File.WriteAllBytes(upload, bytes);
                string download = Path.Combine(dir, "download.bin");

                storage.AddStringObject(name + ".space", "<space name=\"lobby\" />");
                storage.AddFileObject(name + ".bin", upload);

                Assert.Equal("<space name=\"lobby\" />", storage.GetStringObject(name + ".space"));
                Assert.True(storage.GetFileObject(name + ".bin", download));
                Assert.Equal(bytes, File.ReadAllBytes(download));
            }
            finally
            {
                // Recursive delete removes upload.bin and download.bin even when an assertion
                // throws.
                Directory.Delete(dir, true);
            }
        }
    }
}
