/*
 * Checks ContentConversion: a portal EonContent becomes EonLocalContent with its id, name,
 * categories, source, file name, type, version and Last-Modified time. CompareType is checked
 * across pairs of catalogue and local types, and CompareCategory against category lists of
 * different counts and names.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Alvavel.Libs.SceneFileManager.Utilities;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using LorveVio.Control.ContentRepository.Models;
using Xunit;

namespace Apps.Tests.P016
{
    [Collection("services")]
    public class ContentConversionTests
    {
        readonly ServicesStandIn services;

        public ContentConversionTests(ServicesStandIn services)
        {
            this.services = services;
        }

        [Fact]
        public void PortalContentBecomesLocalMetadata()
        {
            // Content 3 is asked for as EOP and converts to the LorveVioProject local type.
            EonContent content = EEPortalServices.GetContent(3, FileFormat.EOP);

            EonLocalContent local = ContentConversion.ConvertFromAlvavelContent(content);

            Assert.Equal(3, local.RemoteID);
            Assert.Equal("Prototype", local.Name);
            Assert.Equal(new List<string> { "Architecture" }, local.Categories);
            Assert.Equal(content.ContentURL, local.Source);
            // The local file name is built from "EEP", the remote id and a file name, the same
            // shape as the library file in the download test.
            Assert.Equal("EEP.3.prototype.eop", local.Filename);
            Assert.Equal(ContentType.LorveVioProject, local.Type);
            Assert.Equal((short)1, local.Version);
            using (HttpClient http = new HttpClient())
            using (HttpResponseMessage head = http.SendAsync(new HttpRequestMessage(HttpMethod.Head, content.ContentURL)).Result)
            {
                // A HEAD request reads the Last-Modified header without the body. Both sides are
                // compared in UTC, so the local time zone doesn't matter.
                Assert.Equal(head.Content.Headers.LastModified.Value.UtcDateTime, local.Last_Modified.ToUniversalTime());
            }
        }

        [Theory]
        [InlineData(ColiseumType.SpecialSourceData, ContentType.LandScapeMesh, true)]
        [InlineData(ColiseumType.SpecialSourceData, ContentType.Component, true)]
        [InlineData(ColiseumType.SpecialSourceData, ContentType.Scene, false)]
        [InlineData(ColiseumType.Room, ContentType.LorveVioProject, true)]
        [InlineData(ColiseumType.SceneFile, ContentType.Scene, true)]
        [InlineData(ColiseumType.SceneFile, ContentType.Component, false)]
        [InlineData(ColiseumType.Boutique, ContentType.Fools, true)]
        [InlineData(ColiseumType.Space, ContentType.Scene, false)]
        public void CompareTypeMatchesCatalogueAndLocalTypes(ColiseumType coliseum, ContentType local, bool expected)
        {
            // SpecialSourceData matches LandScapeMesh and Component but not Scene; SceneFile
            // matches only Scene; Space does not match Scene.
            Assert.Equal(expected, ContentConversion.CompareType(coliseum, local));
        }

        [Fact]
        public void CompareCategoryNeedsSameCountAndEveryName()
        {
            // The collection's order is the reverse of the first list's, so order can't matter.
            // The second list fails on its count alone, and the third has the right count but an
            // unknown name.
            EonCategoryCollection col = new EonCategoryCollection();
            col.Add(new EonCategory { Name = "Architecture" });
            col.Add(new EonCategory { Name = "Interiors" });

            Assert.True(ContentConversion.CompareCategory(col, new List<string> { "Interiors", "Architecture" }));
            Assert.False(ContentConversion.CompareCategory(col, new List<string> { "Architecture" }));
            Assert.False(ContentConversion.CompareCategory(col, new List<string> { "Architecture", "Music" }));
        }
    }
}
