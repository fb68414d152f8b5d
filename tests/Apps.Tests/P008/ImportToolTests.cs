/*
 * Drives the import tool's MainViewModel through ProcessCommandLineArguments and checks what lands
 * in its fields, flags and category choices. Start always passes the simulation file, both
 * category lists, the content JSON and the read-only flag, then appends any extra options a test
 * gives. Other tests edit the view model and read ContentInfo back as JSON, or check that content
 * types and privacy settings carry across by their number. The static constructor runs
 * HostFreeProperties.For on the view model type once, before any test builds one.
 */
using System.Linq;
using AlnoRa.UI.ImportContentTool;
using CylaDor.ExperienceServices.UploadService;
using LorveVio.Control.ContentRepository.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Apps.Tests.P008
{
    /// <summary>008's command line (as 014 starts ImportContentTool.exe), the content JSON it sends back, and its type/privacy mapping.</summary>
    public class ImportToolTests
    {
        /// <summary>
        /// Top-level categories as JSON: IDs 12 and 20, each with ParentID 0.
        /// </summary>
        const string Primary = "[{\"ID\":12,\"Name\":\"Science\",\"ParentID\":0},{\"ID\":20,\"Name\":\"History\",\"ParentID\":0}]";
        /// <summary>
        /// Child categories pointing at their parent by ParentID: 13 and 14 under 12, 21 under 20.
        /// Picking Physics (14) therefore selects primary 12 and narrows the secondary list to
        /// Biology and Physics.
        /// </summary>
        const string Secondary = "[{\"ID\":13,\"Name\":\"Biology\",\"ParentID\":12},{\"ID\":14,\"Name\":\"Physics\",\"ParentID\":12},{\"ID\":21,\"Name\":\"Rome\",\"ParentID\":20}]";

        static ImportToolTests()
        {
            HostFreeProperties.For(typeof(MainViewModel));
        }

        /// <summary>
        /// content is the content record as JSON, readOnly the text "True" or "False"; more is
        /// appended after them.
        /// </summary>
        static MainViewModel Start(string content, string readOnly, params string[] more)
        {
            // Options in the order 014's AlnoRaWindowViewModel passes them.
            MainViewModel vm = new MainViewModel();
            // Concat keeps the fixed options first, so extra options always follow -r.
            vm.ProcessCommandLineArguments(new[] { "-s", @"C:\Apps\Resources\EonPrototypeViewer.edz", "-pri", Primary, "-sec", Secondary, "-c", content, "-r", readOnly }
                .Concat(more).ToArray());
            return vm;
        }

        [Fact]
        public void NewImportArgumentsFillTheViewModel()
        {
            // The C# escapes give the JSON text C:\\Models\\heart.eop, which decodes to
            // C:\Models\heart.eop; Type 1 comes out as Object.
            MainViewModel vm = Start("{\"Filename\":\"C:\\\\Models\\\\heart.eop\",\"Name\":\"Heart\",\"Type\":1,\"Categories\":[\"Physics\"]}", "False",
                "-uid", "42", "-auth", "True", "-cloud", "True", "-hwnd", "655400");

            Assert.Equal(@"C:\Apps\Resources\EonPrototypeViewer.edz", vm.SimulationFile);
            Assert.Equal(@"C:\Models\heart.eop", vm.ContentInfo.Filename);
            Assert.Equal("Heart", vm.Name);
            Assert.Equal(EContentType.Object, vm.ContentType);
            // The stored category picks the secondary one and, through its parent, the primary one.
            Assert.Equal("Physics", vm.SelectedSecondaryCategory.Name);
            Assert.Equal(12, vm.SelectedPrimaryCategory.ID);
            Assert.Equal(new[] { "Biology", "Physics" }, vm.DynamicSecondaryCategories.Select(c => c.Name));
            Assert.Equal(42, vm.UserId);
            Assert.False(vm.IsReadOnly);
            Assert.True(vm.IsEditable);
            Assert.True(vm.IsPublishToServerEnabled);
            // The window handle is read into a long.
            Assert.Equal(655400L, vm.TargetHwnd);
        }

        [Fact]
        public void ReadOnlyArgumentsWithoutUserOrWindow()
        {
            // 014's read-only view passes no -uid/-auth/-cloud/-hwnd.
            MainViewModel vm = Start("{\"Filename\":\"heart.eop\",\"Type\":7}", "True");

            Assert.True(vm.IsReadOnly);
            Assert.False(vm.IsEditable);
            Assert.False(vm.IsPublishToServerEnabled);
            // With no -uid the user ID stays -1, and with no -hwnd the handle stays 0.
            Assert.Equal(-1, vm.UserId);
            Assert.Equal(0L, vm.TargetHwnd);
            Assert.Equal(EContentType.Environment, vm.ContentType);
            // No category stored: no selection, the fallback ID applies only to stored categories.
            Assert.Null(vm.SelectedPrimaryCategory);
        }

        [Fact]
        public void ClearingIsEditableMakesTheItemReadOnly()
        {
            // -auth and -cloud set to True on an editable item turn publishing on.
            MainViewModel vm = Start("{\"Filename\":\"heart.eop\"}", "False", "-auth", "True", "-cloud", "True");
            Assert.True(vm.IsPublishToServerEnabled);

            // Clearing IsEditable sets IsReadOnly and turns publishing off with it.
            vm.IsEditable = false;

            Assert.False(vm.IsEditable);
            Assert.True(vm.IsReadOnly);
            Assert.False(vm.IsPublishToServerEnabled);
        }

        [Fact]
        public void ContentJsonCarriesTheEditedFields()
        {
            MainViewModel vm = Start("{\"Filename\":\"C:\\\\Models\\\\heart.eop\",\"Type\":1}", "False");

            // The values carry surrounding spaces; the JSON below shows them trimmed.
            vm.Name = " Beating Heart ";
            vm.ContentType = EContentType.Avatar;
            vm.Description = "  A heart model ";
            vm.Keywords = "heart, anatomy ";

            // The form sends JsonConvert.SerializeObject(ContentInfo) to 014, which reads it back as EonLocalContent.
            JObject json = JObject.Parse(JsonConvert.SerializeObject(vm.ContentInfo));
            Assert.Equal("Beating Heart", (string)json["Name"]);
            // The enum is compared by number because the JSON holds it as an integer.
            Assert.Equal((int)ContentType.Avatar, (int)json["Type"]);
            Assert.Equal("A heart model", (string)json["Description"]);
            Assert.Equal("heart, anatomy", (string)json["Keywords"]);
            Assert.Equal(@"C:\Models\heart.eop", (string)json["Filename"]);
        }

        /// <summary>
        /// Several repository types fold into one tool choice: Event becomes Object and Simulation
        /// becomes Environment, while Video has no choice and gives Unknown.
        /// </summary>
        [Theory]
        [InlineData(ContentType.Object, EContentType.Object)]
        [InlineData(ContentType.Event, EContentType.Object)]
        [InlineData(ContentType.Environment, EContentType.Environment)]
        [InlineData(ContentType.Simulation, EContentType.Environment)]
        [InlineData(ContentType.Avatar, EContentType.Avatar)]
        [InlineData(ContentType.Video, EContentType.Unknown)]
        public void ContentTypeMapsOntoTheToolsChoices(ContentType type, EContentType expected)
        {
            MainViewModel vm = Start("{\"Filename\":\"heart.eop\",\"Type\":" + (int)type + "}", "False");
            Assert.Equal(expected, vm.ContentType);

            // A choice made in the tool is written back as the repository type of the same number.
            if (expected != EContentType.Unknown)
            {
                // Going through Unknown and back writes the chosen value into ContentInfo.Type, so
                // an Event item comes back as Object.
                vm.ContentType = EContentType.Unknown;
                vm.ContentType = expected;
                Assert.Equal(expected.ToString(), vm.ContentInfo.Type.ToString());
            }
        }

        /// <summary>
        /// Both enums must share their numbers; Share pairs with ShareLink.
        /// </summary>
        [Theory]
        [InlineData(EPrivacySettings.Unknown, PrivacySettingType.Unknown)]
        [InlineData(EPrivacySettings.Public, PrivacySettingType.Public)]
        [InlineData(EPrivacySettings.Private, PrivacySettingType.Private)]
        [InlineData(EPrivacySettings.Share, PrivacySettingType.ShareLink)]
        public void PrivacySettingTravelsAsTheUploadServicesValue(EPrivacySettings setting, PrivacySettingType expected)
        {
            // The tool sends (int)PrivacySetting as wParam; 014 casts it to PrivacySettingType for the upload.
            Assert.Equal(expected, (PrivacySettingType)(int)setting);
        }
    }
}
