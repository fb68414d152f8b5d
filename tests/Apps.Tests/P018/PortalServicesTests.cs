/*
 * Calls the static wrappers of EEPortalServices and the creator service client against the server
 * run by ServicesStandIn. It covers sign-in with typed faults, product key refusal messages,
 * content lookup by id and format, lists read from the server's store, ownership and share links,
 * and the download counter. Two helpers read a URL's body or its Last-Modified header over plain
 * HTTP, blocking on the result.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using Xunit;

namespace Apps.Tests.P018
{
    /// <summary>018's static wrappers against the web-services stand-in.</summary>
    [Collection("services")]
    public class PortalServicesTests
    {
        readonly ServicesStandIn services;

        public PortalServicesTests(ServicesStandIn services)
        {
            this.services = services;
        }

        static string Download(string url)
        {
            using (HttpClient http = new HttpClient())
                return http.GetStringAsync(url).Result;
        }

        /// <summary>
        /// HEAD fetches only the headers; the result is null when the server sends no
        /// Last-Modified.
        /// </summary>
        static DateTimeOffset? LastModified(string url)
        {
            using (HttpClient http = new HttpClient())
            using (HttpResponseMessage head = http.SendAsync(new HttpRequestMessage(HttpMethod.Head, url)).Result)
                return head.Content.Headers.LastModified;
        }

        [Fact]
        public void SignInChecksTheUserList()
        {
            // The demo user signs in as user 1 with licence information attached.
            UserData user = EEPortalServices.ValidateUser("demo@example.com", "demo", new DravaLio());
            Assert.Equal(1, user.UserID);
            Assert.Equal("demo@example.com", user.LoginEmail);
            Assert.NotNull(user.LicenseInformation);

            // Failures arrive as FaultException carrying a UserValidationException detail: a wrong
            // password gives WRONG_CONFIRMATION_PASSWORD, and a user still awaiting activation
            // gives NeedActivationFault.
            var wrong = Assert.Throws<FaultException<UserValidationException>>(() => EEPortalServices.ValidateUser("demo@example.com", "nope", new DravaLio()));
            Assert.Equal(UserValidationExceptionEnum.WRONG_CONFIRMATION_PASSWORD, wrong.Detail.ErrorCode);
            var pending = Assert.Throws<FaultException<UserValidationException>>(() => EEPortalServices.ValidateUser("pending@example.com", "pending", new DravaLio()));
            Assert.Equal(UserValidationExceptionEnum.NeedActivationFault, pending.Detail.ErrorCode);

            UserData profile;
            // The profile comes back through the out parameter, with the success flag as the
            // return value.
            Assert.True(EEPortalServices.RetrieveUserProfile(out profile, "demo@example.com", "demo"));
            Assert.Equal(1, profile.UserID);
            // Social sign-in faults arrive typed now that the operation declares them.
            Assert.Throws<FaultException<UserValidationException>>(() => EEPortalServices.ValidateUserSocialNetwork("unknown", new DravaLio()));
        }

        [Fact]
        public void ProductKeyActivationIsRefusedWithTheCodesMessage()
        {
            // Assert.Throws needs exactly Exception, not a subclass. A rejected key and an empty
            // key are told apart by the start of the message.
            Exception refused = Assert.Throws<Exception>(() => EEPortalServices.ActivateProductKey("ABCD-EFGH", 1));
            Assert.StartsWith("Product key is invalid", refused.Message);
            Assert.StartsWith("License key information is missing", Assert.Throws<Exception>(() => EEPortalServices.ActivateProductKey("", 1)).Message);
        }

        [Fact]
        public void ContentIsLookedUpByIdAndType()
        {
            EonContent eoz = EEPortalServices.GetContent(1, FileFormat.Eoz);
            Assert.Equal("Demo room", eoz.Name);
            // Eoz and EOZ are equal, so either spelling asks for the same format.
            Assert.Equal(FileFormat.EOZ, FileFormat.Eoz);
            Assert.Equal("EOZ scene: demo room\n", Download(eoz.ContentURL));
            // The cache keeps each type apart: the EDZ answer is not the cached EOZ one.
            Assert.Equal("EDZ scene: demo room\n", Download(EEPortalServices.GetContent(1, FileFormat.Edz).ContentURL));
            // Content 2 asked for as EOZ comes back with ID 0, while PST finds it, so a lookup has
            // to name the content's own format.
            Assert.Equal(0, EEPortalServices.GetContent(2, FileFormat.EOZ).ID);
            Assert.Equal(2, EEPortalServices.GetContent(2, FileFormat.PST).ID);

            // The thumbnail URL is served with a Last-Modified header.
            Assert.NotNull(LastModified(eoz.ThumbnailURL));
        }

        [Fact]
        public void ListsComeFromTheStore()
        {
            EonCategoryCollection categories;
            // The client is disposed as soon as the category list is read.
            using (CreatorServiceClient client = new CreatorServiceClient())
                categories = client.GetCategoryList();
            Assert.Contains(categories, c => c.Name == "Interiors" && c.ParentID == 1);
            // User 2 owns exactly one EOP item.
            Assert.Single(EEPortalServices.GetMyEopContent(2));
            Assert.Equal(new[] { "Lesson scene" }, EEPortalServices.GetUserContent(1, FileFormat.PST).Select(c => c.Name));
            Assert.Contains(EEPortalServices.GetMusicListByEON(3), m => m.MediaName == "Theme song");
            Assert.Contains(EEPortalServices.GetVideoListByUser(1), m => m.MediaName == "Tour video");
            Assert.Contains(EEPortalServices.GetPowerpointListByUser(1), m => m.MediaName == "Slides" && m.MediaFormat == EonMediaFormat.PPTX);
        }

        [Fact]
        public void OwnershipAndShareLink()
        {
            Assert.True(EEPortalServices.IsContentOwner(1, 1));
            Assert.False(EEPortalServices.IsContentOwner(1, 3));
            Assert.False(string.IsNullOrEmpty(EEPortalServices.RetrieveSceneShareURL(1, 1)));
            // An unknown content id gives a typed ContentValidationException fault instead of an
            // empty link.
            Assert.Throws<FaultException<ContentValidationException>>(() => EEPortalServices.RetrieveSceneShareURL(1, 999));
        }

        [Fact]
        public void DownloadCountReachesTheServer()
        {
            int before = services.Server.Store.Content.Single(c => c.ID == 3).Downloads;
            // One call raises the server's count for content 3 by exactly one.
            EEPortalServices.IncreaseContentDownloadCount(Configurations.DefaultUserid, 3);
            Assert.Equal(before + 1, services.Server.Store.Content.Single(c => c.ID == 3).Downloads);
        }
    }
}
