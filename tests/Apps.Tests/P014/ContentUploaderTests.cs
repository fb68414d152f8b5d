/*
 * Publishes a local content item through ContentUploader.UploadEOP and checks what reaches the
 * server store. The test signs in by putting the user from ValidateUser into CreatorUserProfile's
 * private objUser field, writes a content file and a thumbnail into the repository folders,
 * uploads, and reads back the stored record and its zip. The files it writes are deleted in a
 * finally block.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using AlnoRa.Controller;
using AlnoRa.Utilities;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using CylaDor.ExperienceServices.UploadService;
using ExperienceServices;
using LorveVio.Control.ContentRepository.Models;
using Xunit;
using Configurations = LorveVio.Control.ContentRepository.Configurations;

namespace Apps.Tests.P014
{
    /// <summary>
    /// Publishing a local content (UploadEOP) to the stand-in. CreatorUserProfile.Authenticate
    /// cannot run here (its error branches show WinForms message boxes), so the test signs the
    /// profile in with the portal's answer to the same ValidateUser call.
    /// </summary>
    [Collection("services")]
    public class ContentUploaderTests
    {
        readonly ServicesStandIn services;

        public ContentUploaderTests(ServicesStandIn services)
        {
            this.services = services;
        }

        [Fact]
        public void LocalContentIsPackedUploadedAndPublishedOnceThePortalHasProcessedIt()
        {
            // The demo account is the one whose record the store shows as user 1.
            UserData user = EEPortalServices.ValidateUser("demo@example.com", "demo", new DravaLio());
            // Reflection on a private instance field: if objUser is renamed, GetField returns null
            // and this line throws.
            typeof(CreatorUserProfile).GetField("objUser", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(CreatorUserProfile.Instance, user);

            // A unique name lets Single find this upload even though the store is shared by the
            // whole collection.
            string name = "Desk " + Guid.NewGuid().ToString("N");
            // RemoteID starts at -1 and is expected to hold the stored ID after publishing.
            EonLocalContent desk = new EonLocalContent
            {
                Name = name,
                Description = "A desk",
                Keywords = "desk",
                Filename = name + ".eop",
                Thumbnail = name + ".png",
                Type = ContentType.SmartObject,
                RemoteID = -1
            };
            string content = Path.Combine(Configurations.PrototypesPath, desk.Filename);
            string thumbnail = Path.Combine(Configurations.ThumbnailsPath, desk.Thumbnail);
            // The folders may not exist yet on a clean machine.
            Directory.CreateDirectory(Configurations.PrototypesPath);
            Directory.CreateDirectory(Configurations.ThumbnailsPath);
            File.WriteAllText(content, "eop");
            File.WriteAllText(thumbnail, "png");
            try
            {
                bool published = new ContentUploader().UploadEOP(desk, PrivacySettingType.Public);

                StoreContent stored = services.Server.Store.Content.Single(c => c.Name == name);
                Assert.Equal(1, stored.UserID);
                Assert.Equal("A desk", stored.Description);
                Assert.Equal("Public", stored.Privacy);
                // A SmartObject is stored with the Object type.
                Assert.Equal(CylaDor.ExperienceServices.CreatorServices.ColiseumType.Object, stored.ColiseumType);
                // Files["EOP"] names the uploaded archive inside the store's files folder.
                using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(services.Server.Store.FilesFolder, stored.Files["EOP"])))
                {
                    // Sorting the names makes the check independent of the order the two files
                    // were packed.
                    Assert.Equal(new[] { desk.Filename, desk.Thumbnail }, zip.Entries.Select(e => e.Name).OrderBy(n => n));
                }
                // The portal answers for the processed form, so the upload counts as published.
                Assert.True(published);
                Assert.Equal(stored.ID, desk.RemoteID);
            }
            finally
            {
                File.Delete(content);
                File.Delete(thumbnail);
            }
        }
    }
}
