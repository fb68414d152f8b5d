/*
 * Uploads a scene and a media clip through EEPortalUploadServices, then finds them again through
 * EEPortalServices and reads their bytes back over HTTP. Overwriting reuses the uploaded id. The
 * app store part checks GetAppInfo for known and unknown ids, and that the activation and licence
 * calls return null.
 */
using System.IO;
using System.Net.Http;
using System.Text;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.UploadService;
using Xunit;

namespace Apps.Tests.P018
{
    /// <summary>Uploads and the app store through 018's static wrappers against the stand-in.</summary>
    [Collection("services")]
    public class UploadAndAppStoreTests
    {
        /// <summary>
        /// Upload bodies are short UTF-8 texts, so a download can be compared with a plain string.
        /// </summary>
        static MemoryStream Text(string s)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(s));
        }

        static string Download(string url)
        {
            using (HttpClient http = new HttpClient())
                return http.GetStringAsync(url).Result;
        }

        [Fact]
        public void SceneUploadedAsStreamIsThenLookedUp()
        {
            // The category is given by ID alone; after upload the lookup shows its name as
            // "Education", so the server fills the name from the id.
            AlnoRaContent metadata = new AlnoRaContent
            {
                UserID = 1, Name = "Uploaded scene", FileName = "uploaded.eoz", ContentType = ColiseumType.EON_SCENE,
                PrivacySetting = PrivacySettingType.MEMBER, Categories = new EonCategoryCollection { new EonCategory { ID = 4 } }
            };
            int id;
            string share;
            // The new content's id and a share URL come back through the out parameters.
            Assert.True(EEPortalUploadServices.UploadCreatorContent(metadata, Text("first"), out id, out share));
            Assert.False(string.IsNullOrEmpty(share));

            var content = EEPortalServices.GetContent(id, CylaDor.ExperienceServices.CreatorServices.FileFormat.EOZ);
            Assert.Equal("Uploaded scene", content.Name);
            Assert.Equal("Education", content.Categories[0].Name);
            Assert.Equal("first", Download(content.ContentURL));
            Assert.True(EEPortalServices.IsContentOwner(1, id));

            // The overwrite needs the id from the upload set on the metadata. The ContentURL
            // fetched earlier then serves the new bytes.
            metadata.ID = id;
            Assert.True(EEPortalUploadServices.OverwriteCreatorContent(metadata, Text("second"), out share));
            Assert.Equal("second", Download(content.ContentURL));
        }

        [Fact]
        public void MediaUploadIsListed()
        {
            EonMedia media = new EonMedia { UserID = 1, MediaName = "clip.wmv", MediaFormat = EonMediaFormat.Video };
            int id;
            string url;
            // The returned URL serves the clip, and the user's video list must hold an entry with
            // both the same id and the same URL.
            Assert.True(EEPortalUploadServices.UploadMedia(media, Text("clip"), out id, out url));
            Assert.Equal("clip", Download(url));
            Assert.Contains(EEPortalServices.GetVideoListByUser(1), m => m.ID == id && m.MediaURL == url);
        }

        [Fact]
        public void AppStoreAnswersInfoButNoLicence()
        {
            var app = EEPAppStoreServices.GetAppInfo(101);
            Assert.Equal("Sample application", app.Name);
            // The application file is checked only by its first two characters.
            Assert.StartsWith("PK", Download(app.ApplicationURL));
            // An unknown id gives null, and the batch lookup leaves it out, so two ids return one
            // entry.
            Assert.Null(EEPAppStoreServices.GetAppInfo(999));
            Assert.Single(EEPAppStoreServices.GetAppInfo(new[] { 101, 999 }));

            // All three licence calls return null, whatever key or app they are given.
            Assert.Null(EEPAppStoreServices.AutoActivateApp(101, "machine", 1));
            Assert.Null(EEPAppStoreServices.ManualActivateApp("KEY", 101, "machine", 1));
            Assert.Null(EEPAppStoreServices.RetrieveApplicationLicense(new CylaDor.ExperienceServices.AppStoreService.EonInstalledAppsCollection()));
        }
    }
}
