using System;
using System.IO;
using System.Linq;
using BribeNor.Control.ContentRepository.Controller;
using BribeNor.Control.ContentRepository.Data;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using Xunit;

namespace Apps.Tests.P001
{
    public class RepositoryTests
    {
        [Fact]
        public void XmlRepositoryReadsAndEditsTheCatalogue()
        {
            // A fresh file name per run keeps runs from sharing or overwriting a catalogue.
            string catalogue = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            // The second environment has a non-numeric id and no name. The videos element is
            // empty, and one presentation slide is listed.
            File.WriteAllText(catalogue,
                "<bribenor><environments>" +
                "<environment id=\"3\" name=\"Lobby\" description=\"Entrance\" type=\"space\" thumbnailURI=\"lobby.png\" prototypeURI=\"lobby.eop\"/>" +
                "<environment id=\"x\" prototypeURI=\"hall.eop\"/>" +
                "</environments><applications><application id=\"5\" name=\"Engine\"/></applications>" +
                "<videos/><presentationslides><presentationslide id=\"9\" name=\"Deck\"/></presentationslides></bribenor>");
            Repository repository = new XMLRepository();
            // Both ways of loading are used: through the director here, and through Contruct
            // directly on reread below.
            new RepositoryDirector().Contruct(repository, catalogue);

            var spaces = repository.GetSpaces();
            Assert.Equal(2, spaces.Count);
            Assert.Equal(3, spaces[0].ID);
            Assert.Equal("Lobby", spaces[0].Name);
            Assert.Equal("lobby.eop", spaces[0].PrototypeURL);
            Assert.Equal("lobby.png", spaces[0].ThumbnailURL);
            // The id "x" gives ID 0, and the missing name gives an empty string rather than null.
            Assert.Equal(0, spaces[1].ID);
            Assert.Equal("", spaces[1].Name);
            Assert.Equal("Engine", repository.Get3DApps().Single().Name);
            Assert.Empty(repository.GetVideos());
            Assert.Equal(9, repository.GetPPTs().Single().ID);

            // Adding and deleting write to the catalogue file. A fresh repository then finds Lobby
            // gone and Garden added after hall.
            repository.AddSpace(new ColiseumContent { ID = 4, Name = "Garden", PrototypeURL = "garden.eop" });
            repository.DeleteSpace(spaces[0]);
            Repository reread = new XMLRepository();
            reread.Contruct(catalogue);
            Assert.Equal(new[] { "hall.eop", "garden.eop" }, reread.GetSpaces().Select(s => s.PrototypeURL));
        }

        [Fact]
        public void LocalRepositoryListsSavedContentAfterItsImportEntry()
        {
            // The unique name lets Single below find only this item among whatever the shared
            // local storage already holds.
            EonLocalContent space = new EonLocalContent
            {
                Name = "Studio " + Guid.NewGuid().ToString("N"),
                Type = ContentType.Space,
                Thumbnail = "studio.png",
                Source = "http://portal.example.com/studio.eop"
            };
            RepositoryManager.Instance.SaveContentMetadataToLocalStorage(space);
            // The prototype file goes under the name that saving the metadata chose.
            File.WriteAllText(Path.Combine(Configurations.PrototypesPath, space.Filename), "eop");
            Repository repository = new LocalRepository();
            repository.Contruct(null);

            var spaces = repository.GetSpaces();

            // The import entry always comes first and has no prototype.
            Assert.Equal("Import space", spaces[0].Name);
            Assert.Null(spaces[0].PrototypeURL);
            ColiseumContent listed = spaces.Single(s => s.Name == space.Name);
            Assert.Equal(space.Filename, listed.PrototypeURL);
            // The thumbnail is resolved against ThumbnailsPath, while the prototype stays the bare
            // file name.
            Assert.Equal(Path.Combine(Configurations.ThumbnailsPath, "studio.png"), listed.ThumbnailURL);
            Assert.True(listed.IsAvaiableOnline);
            Assert.Equal("Import application", repository.Get3DApps()[0].Name);
        }
    }
}
