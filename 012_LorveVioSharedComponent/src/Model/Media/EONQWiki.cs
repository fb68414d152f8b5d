/*
 * Holds one Qwiki entry as a path, an address, a name and a GUID id, and converts it to and from a
 * JSON object. The property names the constructor reads are the ones ToJSONString writes, so the
 * two round-trip. A missing name becomes an empty string. A missing path or address stays null and
 * is written back as a JSON null.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LorveVio.SharedComponent.Model.Media
{
    /// <summary>
    /// A Qwiki article attached to a scene object, exchanged with the engine as JSON (id, interactionQWikiPath, interactionQWikiUrl, interactionQWikiName).
    /// </summary>
    public class EONQWiki : EonMediaContentBase
    {
        #region Constructors

        public EONQWiki()
        {
        }

        public EONQWiki(string json)
        {
            JObject jsonobject = JObject.Parse(json);
            // An absent id leaves _ID unchanged. A malformed id string throws a FormatException
            // from the Guid constructor, and nothing after it runs.
            if (jsonobject.SelectToken("id") != null)
                this._ID = new Guid((string)jsonobject.SelectToken("id"));
            this._Path = (string)jsonobject.SelectToken("interactionQWikiPath");
            this._Source = (string)jsonobject.SelectToken("interactionQWikiUrl");
            // The fallback to an empty string applies to the name only.
            this._Name = (string)jsonobject.SelectToken("interactionQWikiName") ?? String.Empty;
        }
        #endregion
        #region Method

        public override string ToJSONString()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            // The writer's disposal closes the underlying StringWriter. The text is still read
            // from sb once the block ends.
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartObject();
                writer.WritePropertyName("id");
                writer.WriteValue(this._ID.ToString());
                // The property names written here must stay equal to the ones the constructor
                // selects, or reading the JSON back will lose those fields.
                writer.WritePropertyName("interactionQWikiPath");
                writer.WriteValue(this._Path);
                writer.WritePropertyName("interactionQWikiUrl");
                writer.WriteValue(this._Source);
                writer.WritePropertyName("interactionQWikiName");
                writer.WriteValue(this._Name);
                writer.WriteEndObject();
            }
            return sb.ToString();
        }
        #endregion
    }
}
