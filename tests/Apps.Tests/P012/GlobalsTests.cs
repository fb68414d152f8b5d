using LorveVio.SharedComponent;
using Xunit;

namespace Apps.Tests.P012
{
    public class GlobalsTests
    {
        [Theory]
        [InlineData("creator://environment_42", Globals.LoadProtocol.customprotocol)]
        [InlineData("http://host/scene.eos", Globals.LoadProtocol.httpprotocol)]
        [InlineData("https://host/scene.eos", Globals.LoadProtocol.httpsprotocol)]
        [InlineData("scenes/plan.eos", Globals.LoadProtocol.local_file)]
        public void CheckArgumentTellsLinksFromFiles(string argument, Globals.LoadProtocol expected)
        {
            // Anything without a known scheme counts as a local file, e.g. a relative path.
            Assert.Equal(expected, Globals.CheckArgument(argument));
        }

        [Fact]
        public void CustomProtocolLinksGiveTheirIds()
        {
            // environment and simulation links parse without a trailing slash; component and
            // joinmeeting are given one.
            Assert.Equal(42, Globals.ExtractSceneIdForLoading("creator://environment_42"));
            Assert.Equal(7, Globals.ExtractPrototypeIdForLoading("creator://component_7/"));
            Assert.Equal(13, Globals.ExtractSimulationIdForLoading("creator://simulation_13"));
            Assert.Equal(5, Globals.ExtractMeetingIdForJoinMeeting("creator://joinmeeting_5/"));

            int contentId, userId;
            // startmeeting carries the content ID, then the user ID, split by an underscore.
            Globals.ExtractMeetingIdForStartMeeting("creator://startmeeting_11_22/", out contentId, out userId);
            Assert.Equal(11, contentId);
            Assert.Equal(22, userId);

            int appUser, appId;
            // eonapplication carries the user first and the app ID second.
            Assert.True(Globals.ExtractApplicationIDForDownload("creator://eonapplication_3_99/", out appUser, out appId));
            Assert.Equal(3, appUser);
            Assert.Equal(99, appId);
        }

        [Fact]
        public void MalformedOrOtherLinksGiveNoId()
        {
            // A link of another kind, or with no number, yields -1 / false.
            Assert.Equal(-1, Globals.ExtractSceneIdForLoading("creator://component_7"));
            Assert.Equal(-1, Globals.ExtractSceneIdForLoading("creator://environment_x"));
            // The same joinmeeting link parses with a trailing slash and gives -1 without one.
            Assert.Equal(-1, Globals.ExtractMeetingIdForJoinMeeting("creator://joinmeeting_5"));

            int appUser, appId;
            // A non-numeric app ID fails, as does a link of another kind.
            Assert.False(Globals.ExtractApplicationIDForDownload("creator://eonapplication_3_x/", out appUser, out appId));
            Assert.False(Globals.ExtractApplicationIDForDownload("creator://environment_42", out appUser, out appId));
        }
    }
}
