/*
 * Checks that DownloadValidator.ValidateChecksum returns true instead of throwing when no checksum
 * can be fetched for the URL but a cached checksum file sits beside the download.
 */
using System.IO;
using Alvavel.Libs.Utilities;
using Xunit;

namespace Apps.Tests.P015
{
    public class DownloadValidatorTests
    {
        [Fact]
        public void UnreachableChecksumWithCachedFileDoesNotThrow()
        {
            string dir = Directory.CreateTempSubdirectory("p015-").FullName;
            try
            {
                string file = Path.Combine(dir, "car.eop");
                File.WriteAllText(file, "car");
                // SHA1 of "car", as the server would have served it earlier.
                File.WriteAllText(file + DownloadValidator.CHECKSUMEXT, "9e32521dd2f8b27b64fe869fdadfa53e7d976f56");
                // Port 9 on TestSettings.Host, under the temp folder's name, is a URL for which
                // the test expects no checksum to be served.
                string url = "http://" + TestSettings.Host + ":9/" + Path.GetFileName(dir) + "/car.eop";

                // The true result here can only come from the cached file written beside car.eop.
                Assert.True(DownloadValidator.ValidateChecksum(file, url));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
