using System.IO;
using Alvavel.Libs.SceneFileManager;
using BribeNor.UI.SharedComponent.Utilities;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using LorveVio.Control.ContentRepository;
using Configurations = LorveVio.Control.ContentRepository.Configurations;
using Xunit;

namespace Apps.Tests.P006
{
    /// <summary>
    /// The player's remote start (creator://simulation_&lt;id&gt;): the steps its view model takes in
    /// FinalInitialize, against the web-services stand-in. The view model and App themselves are
    /// WPF types and do not load here.
    /// </summary>
    [Collection("services")]
    public class RemoteContentTests
    {
        [Fact]
        public void SimulationByIdIsResolvedAndDownloadedIntoTheRepository()
        {
            Utility.CreateRepository();
            EonContent content = EEPortalServices.GetContent(1, FileFormat.Eoz);
            string path;
            Assert.True(SceneUtils.DownloadContent(content, SceneUtils.ContentFormat.Simulation, out path));
            Assert.Equal(Path.Combine(Configurations.SimulationPath, "EEP.1.room.eoz"), path);
            Assert.Equal("EOZ scene: demo room\n", File.ReadAllText(path));

            // Content with neither an EOZ nor an EDZ file: after the EDZ fallback the download
            // gives no path, and the view model reports that nothing was loaded.
            Assert.Equal(0, EEPortalServices.GetContent(2, FileFormat.Eoz).ID);
            content = EEPortalServices.GetContent(2, FileFormat.Edz);
            Assert.False(SceneUtils.DownloadContent(content, SceneUtils.ContentFormat.Simulation, out path));
            Assert.Equal(string.Empty, path);
        }

        [Fact]
        public void SceneByIdIsDownloadedAndOpensAsTheControllerOpensIt()
        {
            // creator://environment_<id>: the scene's ENV file, kept under its own name, opened by EoSFile.Load.
            Utility.CreateRepository();
            EonContent content = EEPortalServices.GetContent(4, FileFormat.Scene);
            string path;
            Assert.True(SceneUtils.DownloadContent(content, SceneUtils.ContentFormat.Scene, out path));
            Assert.Equal(Path.Combine(Configurations.EnvironmentsPath, "scene.eos"), path);

            EoSInformation scene = new EoSInformation(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                Assert.True(new EoSFile().Load(scene, path));
                Assert.Equal("Demo scene", scene.SceneMetadata.Name);
                Assert.True(File.Exists(scene.SceneMetadata.Source));
            }
            finally
            {
                Directory.Delete(scene.WorkingDirectory, true);
            }
        }
    }
}
