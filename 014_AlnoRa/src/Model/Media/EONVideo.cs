/*
 * Converts a video media item to and from a flat JSON object with four string properties: id,
 * interactionVideoPath, interactionVideoUrl and interactionVideoName. The JSON constructor reads
 * those tokens into the base-class fields, and ToJSONString writes the same names back, so a round
 * trip only works while both sides use identical property names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text;
using LorveVio.SharedComponent.Model.Media;

namespace AlnoRa.Model.Media
{
    public class EONVideo : EonMediaContentBase
    {
        #region Constructor
        public EONVideo(Guid id, String path): base(id,path) { }
        public EONVideo(String json)
        {
            JObject video = JObject.Parse(json);
            // A missing "id" token casts to a null string, which makes the Guid constructor throw;
            // a malformed id throws a format error. The other three fields simply stay null when
            // their tokens are absent.
            this._ID = new Guid((String)video.SelectToken("id"));
            this._Path = (String)video.SelectToken("interactionVideoPath");
            this._Source = (String)video.SelectToken("interactionVideoUrl");
            this._Name = (String)video.SelectToken("interactionVideoName");
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Writes an indented object in a fixed property order, with the Guid in its default
        /// hyphenated form; null fields come out as JSON null.
        /// </summary>
        public override string ToJSONString()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);

            using (JsonWriter jw = new JsonTextWriter(sw))
            {
                jw.Formatting = Newtonsoft.Json.Formatting.Indented;

                jw.WriteStartObject();
                jw.WritePropertyName("id");
                jw.WriteValue(this._ID.ToString());

                jw.WritePropertyName("interactionVideoPath");
                jw.WriteValue(this._Path);

                jw.WritePropertyName("interactionVideoUrl");
                jw.WriteValue(this._Source);

                jw.WritePropertyName("interactionVideoName");
                jw.WriteValue(this._Name);
                jw.WriteEndObject();
            }

            return sw.ToString();
        }
        #endregion
    }
}
