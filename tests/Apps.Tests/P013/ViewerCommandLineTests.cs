/*
 * Feeds launcher-style arguments to the viewer's MainWindowViewModel and checks that -sim,
 * -fullscreen and -ev fill SimulationFile, IsFullScreen and EventsObject, and that absent options
 * leave them at their defaults. The static constructor runs HostFreeProperties.For on the type
 * once before any test.
 */
using LorveVio.SimpleViewer;
using Xunit;

namespace Apps.Tests.P013
{
    /// <summary>013's command line (as 006 and 014 start LorveVioViewer.exe) read into its view model.</summary>
    public class ViewerCommandLineTests
    {
        static ViewerCommandLineTests()
        {
            HostFreeProperties.For(typeof(MainWindowViewModel));
        }

        [Fact]
        public void LauncherArgumentsFillTheViewModel()
        {
            // 006 MainWindowViewModel / 014 AlnoRaWindowViewModel: -sim "<edz>" -fullscreen -ev "{ \"PrototypeName\": \"<name>\" }"
            MainWindowViewModel vm = new MainWindowViewModel();
            // The -ev value is a JSON object, read so it can be indexed by key.
            vm.ProcessCommandLineArguments(new[] { "-sim", @"C:\Apps\IbenchMobileInteraction.edz", "-fullscreen", "-ev", "{ \"PrototypeName\": \"Heart\" }" });

            Assert.Equal(@"C:\Apps\IbenchMobileInteraction.edz", vm.SimulationFile);
            Assert.True(vm.IsFullScreen);
            Assert.Equal("Heart", (string)vm.EventsObject["PrototypeName"]);
        }

        [Fact]
        public void MissingOptionsLeaveTheDefaults()
        {
            MainWindowViewModel vm = new MainWindowViewModel();
            // A null argument list is accepted and leaves every option unset.
            vm.ProcessCommandLineArguments(null);
            Assert.Null(vm.SimulationFile);

            vm.ProcessCommandLineArguments(new[] { "-sim", "scene.edz" });
            Assert.Equal("scene.edz", vm.SimulationFile);
            Assert.False(vm.IsFullScreen);
            Assert.Null(vm.EventsObject);
        }
    }
}
