/*
 * Keeps a Wikipedia entry as a path, an address, a name and a GUID id, and moves it to and from
 * JSON with fixed property names. The constructor and ToJSONString use the same four names, so a
 * written object reads back with the same values. A missing name is read as an empty string. A
 * missing path or address stays null and is written as a JSON null.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LorveVio.SharedComponent.Model.Media
{
    /// <summary>
    /// A Wikipedia article attached to a scene object, exchanged with the engine as JSON (id, interactionWikiPath, interactionWikiUrl, interactionWikiName).
    /// </summary>
    public class EONWiki : EonMediaContentBase
    {
        #region Constructors

        public EONWiki()
        {
        }

        public EONWiki(string json)
        {
            JObject jsonobject = JObject.Parse(json);
            // Without an id property, _ID is not assigned here. An id that is not a valid GUID
            // makes the Guid constructor throw.
            if (jsonobject.SelectToken("id") != null)
                this._ID = new Guid((string)jsonobject.SelectToken("id"));
            this._Path = (string)jsonobject.SelectToken("interactionWikiPath");
            this._Source = (string)jsonobject.SelectToken("interactionWikiUrl");
            // A missing name becomes an empty string. A missing path or address becomes null.
            this._Name = (string)jsonobject.SelectToken("interactionWikiName") ?? String.Empty;
        }
        #endregion
        #region Method

        public override string ToJSONString()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            // Closing the writer closes the StringWriter too. Only the StringBuilder is read after
            // the block.
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartObject();
                writer.WritePropertyName("id");
                writer.WriteValue(this._ID.ToString());
                // These names must match the constructor's SelectToken names for the object to
                // round-trip.
                writer.WritePropertyName("interactionWikiPath");
                writer.WriteValue(this._Path);
                writer.WritePropertyName("interactionWikiUrl");
                writer.WriteValue(this._Source);
                writer.WritePropertyName("interactionWikiName");
                writer.WriteValue(this._Name);
                writer.WriteEndObject();
            }
            return sb.ToString();
        }
        #endregion
    }
}
