/*
 * Serves an update XML through TestHttpServer and checks that EONUpdater, given the matching
 * product name, reads the version, update mode, download link and message from it.
 */
using System.Text;
using SolneTro;
using Xunit;

namespace Apps.Tests.SolneTro
{
    public class EONUpdaterTests
    {
        [Fact]
        public void UpdaterReadsTheServedUpdateXml()
        {
            using (TestHttpServer server = new TestHttpServer())
            {
                // The key must equal the request's absolute path, which is "/update.xml" here.
                server.Files["/update.xml"] = Encoding.UTF8.GetBytes(
                    "<Update><ProductName>Player</ProductName><CurrentVersion>8.1.0.12</CurrentVersion>" +
                    "<DownLoadLink>http://downloads.example.com/player.exe</DownLoadLink>" +
                    "<UpdateMode>FORCE_VERSION_UPDATE</UpdateMode><UpdateMessage>Fixes</UpdateMessage></Update>");

                EONUpdater updater = new EONUpdater("Player", server.BaseUrl + "update.xml/");
                Assert.True(updater.ReadUpdateXML());
                Assert.Equal("8.1.0.12", updater.getNewProductVersion());
                // The test expects the UpdateMode text FORCE_VERSION_UPDATE to come back as the
                // UPDATEMODE_FORCEUPDATE constant.
                Assert.Equal(EONUpdater.UPDATEMODE_FORCEUPDATE, updater.getProductUpdateMode());
                Assert.Equal("http://downloads.example.com/player.exe", updater.getProductDownloadLink());
                Assert.Equal("Fixes", updater.getProductUpdateMessage());

                // With product name Editor, which the served XML does not contain, and a URL
                // without the trailing slash, ReadUpdateXML returns false.
                Assert.False(new EONUpdater("Editor", server.BaseUrl + "update.xml").ReadUpdateXML());
            }
        }
    }
}
