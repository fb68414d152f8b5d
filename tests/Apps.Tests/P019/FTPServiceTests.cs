/*
 * Checks FTPService against the FTP server named by TestSettings: one test uploads a string and a
 * binary file under a fresh name and reads both back, the other expects WebException for a missing
 * object and for a bad password. Each test builds its own client through Connect, so changing
 * Password in one test leaves the other untouched.
 */
using System;
using System.IO;
using System.Net;
using FTPWrapper;
using Xunit;

namespace Apps.Tests.P019
{
    public class FTPServiceTests
    {
        private static FTPService Connect()
        {
            Uri server = new Uri(TestSettings.FtpUri);
            return new FTPService { Hostname = server.Host, Port = server.Port, Username = TestSettings.FtpUser, Password = TestSettings.FtpPassword };
        }

        [Fact]
        public void UploadsAndDownloadsAStringAndAFile()
        {
            FTPService ftp = Connect();
            // The "N" format gives 32 hex digits without hyphens, so each run uses new object
            // names.
            string name = Guid.NewGuid().ToString("N");
            string upload = Path.GetTempFileName(), download = Path.GetTempFileName();
            // Bytes 0, 255 and CR LF make the comparison fail if the transfer rewrites line
            // endings or loses high bytes.
            File.WriteAllBytes(upload, new byte[] { 0, 1, 2, 255, 13, 10 });

            // The é character checks that non-ASCII text survives the string round trip.
            ftp.AddStringObject(name + ".xml", "<space>café</space>");
            ftp.AddFileObject(name + ".bin", upload);

            Assert.Equal("<space>café</space>", ftp.GetStringObject(name + ".xml"));
            Assert.True(ftp.GetFileObject(name + ".bin", download));
            Assert.Equal(File.ReadAllBytes(upload), File.ReadAllBytes(download));
        }

        [Fact]
        public void MissingObjectOrWrongPasswordThrows()
        {
            FTPService ftp = Connect();
            Assert.Throws<WebException>(() => ftp.GetStringObject("missing.xml"));
            // Only this client instance gets the wrong password.
            ftp.Password = "wrong";
            Assert.Throws<WebException>(() => ftp.GetFileObject("missing.bin", Path.GetTempFileName()));
        }
    }
}
