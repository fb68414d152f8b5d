/*
 * Round-trips the JSON of each media kind through the EONAudio, EONVideo or EONPresentation
 * constructor and back out through ToJSONString. Name and Source must come from the kind's Name
 * and Url keys, and the JSON written back must match the request.
 */
using System;
using AlnoRa.Model.Media;
using LorveVio.SharedComponent.Model.Media;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Apps.Tests.P014
{
    /// <summary>The media the engine asks for (Load*Request) and gets back (Load*Responsed) as JSON.</summary>
    public class MediaJsonTests
    {
        [Theory]
        [InlineData("Audio")]
        [InlineData("Video")]
        [InlineData("Presentation")]
        public void MediaJsonRoundTrips(string kind)
        {
            // The keys carry the kind in their names; for "Video" they are interactionVideoPath,
            // interactionVideoUrl and interactionVideoName, next to a plain id.
            JObject request = new JObject
            {
                { "id", Guid.NewGuid().ToString() },
                { "interaction" + kind + "Path", "/media/" + kind + "/item" },
                { "interaction" + kind + "Url", "http://portal.example/media/" + kind },
                { "interaction" + kind + "Name", kind + " item" }
            };
            string json = request.ToString();
            EonMediaContentBase media = kind == "Audio" ? new EONAudio(json)
                : kind == "Video" ? (EonMediaContentBase)new EONVideo(json) : new EONPresentation(json);

            Assert.Equal(kind + " item", media.Name);
            Assert.Equal("http://portal.example/media/" + kind, media.Source);
            // DeepEquals fails if any key is lost, added or changed in value, the id included.
            Assert.True(JToken.DeepEquals(request, JObject.Parse(media.ToJSONString())));
        }
    }
}
