/*
 * Round-trips text through SymmetricEncryption with two hash and key-size pairs, and checks that
 * an 18-character vector is refused. It also runs DownloadValidator against a TestHttpServer that
 * serves .sh1 files: a matching checksum passes and is cached beside the file, a mismatch fails,
 * and a stale cached answer holds until RemoveChecksumCache drops it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Alvavel.Libs.Utilities;
using Xunit;

namespace Apps.Tests.P015
{
    public class UtilitiesTests
    {
        [Theory]
        [InlineData("SHA1", 256)]
        [InlineData("MD5", 128)]
        public void SymmetricEncryptionRoundTrips(string hash, int keySize)
        {
            // Decrypt must get the same passphrase, salt, hash name, 2, vector and key size that
            // Encrypt got, or the text does not come back.
            string cipher = SymmetricEncryption.Encrypt("a remembered secret password", "phrase", "salt value", hash, 2, "0123456789abcdef", keySize);

            Assert.NotEqual("a remembered secret password", cipher);
            Assert.Equal("a remembered secret password", SymmetricEncryption.Decrypt(cipher, "phrase", "salt value", hash, 2, "0123456789abcdef", keySize));
        }

        [Fact]
        public void SymmetricEncryptionNeedsASixteenCharacterVector()
        {
            // The vector here has 18 characters, two more than the 16 used above. ThrowsAny also
            // accepts subclasses of ArgumentException.
            Assert.ThrowsAny<ArgumentException>(() =>
                SymmetricEncryption.Encrypt("secret password", "phrase", "salt value", "SHA1", 2, "0123456789abcdefgh", 256));
        }

        [Fact]
        public void DownloadValidatorComparesTheServedChecksum()
        {
            // The server answers paths found in Files. The checksum is looked up at the content
            // URL plus ".sh1", as the keys below show.
            using (TestHttpServer server = new TestHttpServer())
            {
                string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                string good = Path.Combine(folder, "good.eop"), bad = Path.Combine(folder, "bad.eop");
                File.WriteAllText(good, "prototype");
                File.WriteAllText(bad, "changed on the way");
                string sha1 = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes("prototype"))).ToLowerInvariant();
                // The good file's checksum is served with a trailing CRLF, which the comparison
                // has to tolerate. The bad file is served the hash of "prototype", but its text
                // differs, so it must fail.
                server.Files["/good.eop.sh1"] = Encoding.ASCII.GetBytes(sha1 + "\r\n");
                server.Files["/bad.eop.sh1"] = Encoding.ASCII.GetBytes(sha1);

                Assert.True(DownloadValidator.ValidateChecksum(good, server.BaseUrl + "good.eop"));
                Assert.False(DownloadValidator.ValidateChecksum(bad, server.BaseUrl + "bad.eop"));
                // After a pass, the served checksum is cached beside the file under CHECKSUMEXT.
                Assert.Equal(sha1, File.ReadAllText(good + DownloadValidator.CHECKSUMEXT).Trim());

                // The served checksum now matches the bad file's content, yet the next check still
                // fails until RemoveChecksumCache clears the earlier answer for that URL. After
                // that, the same file passes.
                server.Files["/bad.eop.sh1"] = Encoding.ASCII.GetBytes(Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes("changed on the way"))));
                Assert.False(DownloadValidator.ValidateChecksum(bad, server.BaseUrl + "bad.eop"));
                Assert.True(DownloadValidator.RemoveChecksumCache(server.BaseUrl + "bad.eop"));
                Assert.True(DownloadValidator.ValidateChecksum(bad, server.BaseUrl + "bad.eop"));
            }
        }
    }
}
