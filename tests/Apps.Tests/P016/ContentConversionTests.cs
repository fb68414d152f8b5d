using System.Collections.Generic;
using Alvavel.Libs.SceneFileManager.Utilities;
using CylaDor.ExperienceServices.CreatorServices;
using LorveVio.Control.ContentRepository.Models;
using Xunit;

namespace Apps.Tests.P016
{
    public class ContentConversionTests
    {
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
            Assert.Equal(expected, ContentConversion.CompareType(coliseum, local));
        }

        [Fact]
        public void CompareCategoryNeedsSameCountAndEveryName()
        {
            EonCategoryCollection col = new EonCategoryCollection();
            col.Add(new EonCategory { Name = "Architecture" });
            col.Add(new EonCategory { Name = "Interiors" });

            Assert.True(ContentConversion.CompareCategory(col, new List<string> { "Interiors", "Architecture" }));
            Assert.False(ContentConversion.CompareCategory(col, new List<string> { "Architecture" }));
            Assert.False(ContentConversion.CompareCategory(col, new List<string> { "Architecture", "Music" }));
        }
    }
}
