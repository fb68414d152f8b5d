/*
 * Represents an audio media item that converts to and from a flat JSON object holding an id and
 * the interaction audio path, URL and name.
 */
using System;
using System.Text;
using System.IO;
using LorveVio.SharedComponent.Model.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;

namespace AlnoRa.Model.Media
{
    public class EONAudio : EonMediaContentBase
    {
        public EONAudio(System.Guid id, string path) :
            base(id, path)
        { }

        public EONAudio(string json)
        {
            JObject audio = JObject.Parse(json);
            // The id token must hold a GUID string; if it is missing, the cast yields null and the
            // Guid constructor throws. The other three fields simply become null when absent.
            this._ID = new System.Guid((string)audio.SelectToken("id"));
            this._Path = (string)audio.SelectToken("interactionAudioPath");
            this._Source = (string)audio.SelectToken("interactionAudioUrl");
            this._Name = (string)audio.SelectToken("interactionAudioName");
        }

        /// <summary>
        /// Writes the same four property names that the JSON constructor reads, so the output
        /// parses back into the same four fields.
        /// </summary>
        public override string  ToJSONString()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);

            using (JsonWriter jwriter = new JsonTextWriter(sw))
            {
                jwriter.Formatting = Formatting.Indented;

                jwriter.WriteStartObject();

                jwriter.WritePropertyName("id");
                jwriter.WriteValue(this._ID.ToString());

                jwriter.WritePropertyName("interactionAudioPath");
                jwriter.WriteValue(this._Path);

                jwriter.WritePropertyName("interactionAudioUrl");
                jwriter.WriteValue(this._Source);

                jwriter.WritePropertyName("interactionAudioName");
                jwriter.WriteValue(this._Name);

                jwriter.WriteEndObject();
            }
            // Disposing the JSON writer closes sw, but its text can still be read here.
            return sw.ToString();
        }

    }
}
