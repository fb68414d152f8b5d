/*
 * Packs a scene's plan, metadata and snapshot into an .eos archive the way EoSFile.Save does. It
 * then opens the archive with EoSFile.Load into a second working folder and checks the metadata,
 * the rebuilt paths and the file contents. CleanUp must remove that folder. A second test runs
 * NormalizePlanDirectories on a plan file: media paths move into the Configurations folders of
 * their kind, while a pack URI thumbnail and a portal gate's audio are left as they were.
 */
using System;
using System.IO;
using System.Xml;
using Alvavel.Libs.SceneFileManager;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using Xunit;

namespace Apps.Tests.P016
{
    public class EoSFileTests
    {
        [Fact]
        public void SavedSceneOpensIntoNewInformation()
        {
            string dir = Directory.CreateTempSubdirectory("p016-").FullName;
            try
            {
                // The working folder must exist once EoSInformation is built, since the plan is
                // written straight into it.
                EoSInformation saved = new EoSInformation(Path.Combine(dir, "work1"));
                string plan = Path.Combine(saved.WorkingDirectory, "plan.xml");
                File.WriteAllText(plan, "<plan><object><prototype value=\"car.eop\" /></object></plan>");
                saved.SceneMetadata.Name = "Lobby";
                saved.SceneMetadata.Description = "Entrance hall";
                saved.SceneMetadata.Keywords = "hall";
                // The editor keeps the snapshot in the working folder's Snapshot/ folder.
                string snapshot = Path.Combine(Directory.CreateDirectory(Path.Combine(saved.WorkingDirectory, "Snapshot")).FullName, "snapshot.jpg");
                // The snapshot bytes are only compared after opening, so any content does.
                File.WriteAllBytes(snapshot, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                // EoSFile.Save draws the snapshot with System.Drawing, which doesn't run here: its
                // packing steps are taken as it takes them (file names in the metadata, empty password).
                string metadata = Path.Combine(saved.WorkingDirectory, "environment.metadata");
                // Only bare file names go into the metadata, because the archive holds the files
                // flat; Load has to rebuild full paths in its own working folder.
                saved.SceneMetadata.Source = "plan.xml";
                saved.SceneMetadata.Thumbnail = "snapshot.jpg";
                Utility.SaveMetadata(saved.SceneMetadata, metadata);
                string eos = Path.Combine(dir, "lobby.eos");
                _7ZipUtil.Util.ZipEoSFile(new[] { snapshot, plan, metadata }, eos, "");

                // A separate working folder, so nothing read after Load can come from the saved
                // copy.
                EoSInformation opened = new EoSInformation(Path.Combine(dir, "work2"));
                Assert.True(new EoSFile().Load(opened, eos));
                Assert.Equal("Lobby", opened.SceneMetadata.Name);
                Assert.Equal("Entrance hall", opened.SceneMetadata.Description);
                Assert.Equal("hall", opened.SceneMetadata.Keywords);
                // Type is never set in this test, yet the opened metadata must read Scene.
                Assert.Equal(ContentType.Scene, opened.SceneMetadata.Type);
                // Source becomes a full path inside the new working folder, and the plan it names
                // has the same text as the one packed.
                Assert.Equal(Path.Combine(opened.WorkingDirectory, "plan.xml"), opened.SceneMetadata.Source);
                Assert.Equal(File.ReadAllText(plan), File.ReadAllText(opened.SceneMetadata.Source));
                // The snapshot comes back under a Snapshot subfolder of the new working folder,
                // with the bytes unchanged.
                Assert.Equal(Path.Combine(opened.WorkingDirectory, "Snapshot", "snapshot.jpg"), opened.CurrentSnapshotURL);
                Assert.Equal(File.ReadAllBytes(snapshot), File.ReadAllBytes(opened.CurrentSnapshotURL));

                // Closing the scene removes its working folder with the metadata still in it.
                new EoSFile().CleanUp(opened, true);
                Assert.False(Directory.Exists(opened.WorkingDirectory));
            }
            finally
            {
                // Deletes both working folders and the archive with the temp root, whether or not
                // the test passed.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void NormalizePlanDirectoriesMovesMediaIntoRepositoryFolders()
        {
            string dir = Directory.CreateTempSubdirectory("p016-").FullName;
            try
            {
                string plan = Path.Combine(dir, "plan.xml");
                // Three objects: one with a thumbnail and all three media paths, one whose
                // thumbnail is a pack URI, and a portal gate carrying an audio path.
                File.WriteAllText(plan,
                    "<plan>" +
                    "<object><thumbnail value=\"/old/t.jpg\" /><interactionAudioPath value=\"/old/a.mp3\" />" +
                    "<interactionVideoPath value=\"/old/v.wmv\" /><interactionPresentationPath value=\"/old/deck\" /></object>" +
                    "<object><thumbnail value=\"pack://application:,,,/App;component/gate.png\" /></object>" +
                    "<object><isPortalGate value=\"true\" /><interactionAudioPath value=\"/old/g.mp3\" /></object>" +
                    "</plan>");

                // The plan is rewritten in place, so the same file is loaded again below.
                EoSFile.NormalizePlanDirectories(plan);

                XmlDocument doc = new XmlDocument();
                doc.Load(plan);
                Func<string, string> value = xpath => doc.SelectSingleNode(xpath).Attributes["value"].Value;
                // Each path keeps only its file name, joined to the Configurations folder for its
                // element.
                Assert.Equal(Path.Combine(Configurations.ThumbnailsPath, "t.jpg"), value("/plan/object[1]/thumbnail"));
                Assert.Equal(Path.Combine(Configurations.AudiosPath, "a.mp3"), value("/plan/object[1]/interactionAudioPath"));
                Assert.Equal(Path.Combine(Configurations.VideosPath, "v.wmv"), value("/plan/object[1]/interactionVideoPath"));
                Assert.Equal(Path.Combine(Configurations.PresentationsPath, "deck"), value("/plan/object[1]/interactionPresentationPath"));
                // The pack URI and the portal gate's audio path must come through unchanged.
                Assert.Equal("pack://application:,,,/App;component/gate.png", value("/plan/object[2]/thumbnail"));
                Assert.Equal("/old/g.mp3", value("/plan/object[3]/interactionAudioPath"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
