/*
 * Tests the content repository's local metadata save and load, lookup of stored files, version
 * parsing and comparison, and filename generation by content type. In the save test,
 * SaveContentMetadataToLocalStorage fills in content.Filename, and the load call then uses that as
 * its key. The audio test writes a real file into the folder that GetContentDestinationPath picks
 * and deletes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using Xunit;

namespace Apps.Tests.P003
{
    public class RepositoryTests
    {
        [Fact]
        public void ContentMetadataSavedToLocalStorageLoadsBack()
        {
            EonLocalContent content = new EonLocalContent();
            content.Name = "Red chair";
            content.Type = ContentType.Object;
            content.RemoteID = 42;
            content.Categories = new List<string> { "Furniture" };
            content.ContentVersion = new EonContentVersion { MajorRelease = 2, BuildNumber = 7 };

            RepositoryManager.Instance.SaveContentMetadataToLocalStorage(content);

            // Saving sets Filename to a generated prefix followed by the name with its space
            // turned into an underscore, so only the ending is checked.
            Assert.EndsWith(".Red_chair.eop", content.Filename);
            EonLocalContent loaded = RepositoryManager.Instance.LoadContentMetadataFromLocalStorage(content.Filename);
            Assert.Equal("Red chair", loaded.Name);
            Assert.Equal(ContentType.Object, loaded.Type);
            Assert.Equal(42, loaded.RemoteID);
            Assert.Equal(new List<string> { "Furniture" }, loaded.Categories);
            // Uses the version type's own == operator rather than the default equality of
            // Assert.Equal.
            Assert.True(loaded.ContentVersion == content.ContentVersion);
            // A name with no saved metadata loads as null rather than throwing.
            Assert.Null(RepositoryManager.Instance.LoadContentMetadataFromLocalStorage("missing.eop"));
        }

        [Fact]
        public void AudioIsFoundInTheFolderItIsStoredIn()
        {
            // A random name keeps this file from clashing with other content in the shared
            // repository folder.
            string name = Guid.NewGuid().ToString("N") + ".mp3";
            string path = Path.Combine(Utility.GetContentDestinationPath(name), name);
            // The destination folder may not exist yet, so it is created before writing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[] { 1 });
            try
            {
                Assert.True(Utility.IsFileExistedInRepository(name));
                Assert.True(Utility.IsFileExistedInRepository(name, out string fullPath));
                Assert.Equal(path, fullPath);
            }
            finally
            {
                // Deleting in finally keeps a failed assertion from leaving the file behind.
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("1.2.3.4", true, "1.2.3.4")]
        [InlineData(" 8.0.1.12 ", true, "8.0.1.12")]
        [InlineData("1.2.3", false, null)]
        [InlineData("1.x.3.4", false, null)]
        public void ContentVersionParsesFourNumbers(string text, bool parsed, string shown)
        {
            EonContentVersion version;
            Assert.Equal(parsed, EonContentVersion.ParseString(text, out version));
            // The out value is checked only on success; nothing is asserted about it on failure.
            if (parsed)
            {
                Assert.Equal(shown, version.ToString());
            }
        }

        [Fact]
        public void ContentVersionComparesPartByPart()
        {
            EonContentVersion older, newer, same;
            EonContentVersion.ParseString("1.9.9.9", out older);
            EonContentVersion.ParseString("2.0.0.0", out newer);
            EonContentVersion.ParseString("2.0.0.0", out same);

            Assert.True(older < newer);
            Assert.True(newer > older);
            Assert.True(newer == same);
            Assert.True(newer >= same && newer <= same);
            // A null version counts as less than any parsed one.
            Assert.True(null < older);
            Assert.True(new EonContentVersion().IsDefaultValue());
        }

        /// <summary>
        /// Presentations are stored as .zip whatever their source extension, video and audio keep
        /// their own, spaces and applications use .eop, and a scene gets no filename.
        /// </summary>
        [Theory]
        [InlineData(ContentType.Presentation, "deck.pptx", ".zip")]
        [InlineData(ContentType.Video, "clip.mp4", ".mp4")]
        [InlineData(ContentType.Space, "room.eop", ".eop")]
        [InlineData(ContentType.Application, "app.eop", ".eop")]
        [InlineData(ContentType.Audio, "song.mp3", ".mp3")]
        [InlineData(ContentType.Scene, "scene.eos", null)]
        public void FilenameFollowsContentType(ContentType type, string source, string extension)
        {
            EonLocalContent content = new EonLocalContent { Name = "My  clip", Type = type, Source = source };

            string filename = Utility.GenerateFilename(content);

            if (extension == null)
            {
                Assert.Null(filename);
            }
            else
            {
                // Expects 32 lowercase hex characters, a dot, then the name with its double space
                // collapsed to one underscore, then the extension with its dot escaped for the
                // regex; a video named "My  clip" gives "<32 hex>.My_clip.mp4".
                Assert.Matches("^[0-9a-f]{32}\\.My_clip" + extension.Replace(".", "\\.") + "$", filename);
            }
        }
    }
}
