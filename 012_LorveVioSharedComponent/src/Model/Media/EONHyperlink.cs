/*
 * Holds one hyperlink as three strings plus an id, and converts it to and from a flat JSON object.
 * The constructor's property names match those written by ToJSONString, so the output of
 * ToJSONString can be parsed back by the constructor. A missing name is read as an empty string. A
 * missing path or address is read as null, and ToJSONString then writes it as a JSON null.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LorveVio.SharedComponent.Model.Media
{
    /// <summary>
    /// A hyperlink attached to a scene object, exchanged with the engine as JSON (id, interactionHyperlinkPath, interactionHyperlinkUrl, interactionHyperlinkName).
    /// </summary>
    public class EONHyperlink : EonMediaContentBase
    {
        #region Constructors

        public EONHyperlink()
        {
        }

        public EONHyperlink(string json)
        {
            JObject jsonobject = JObject.Parse(json);
            // When the id property is absent, _ID keeps the value it already had. An id that is
            // not a valid GUID string makes new Guid throw a FormatException.
            if (jsonobject.SelectToken("id") != null)
                this._ID = new Guid((string)jsonobject.SelectToken("id"));
            this._Path = (string)jsonobject.SelectToken("interactionHyperlinkPath");
            this._Source = (string)jsonobject.SelectToken("interactionHyperlinkUrl");
            // Only the name falls back to an empty string. The path and address stay null when
            // their properties are missing.
            this._Name = (string)jsonobject.SelectToken("interactionHyperlinkName") ?? String.Empty;
        }
        #endregion
        #region Method

        public override string ToJSONString()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            // Disposing the writer also closes the StringWriter. The StringBuilder can still be
            // read afterwards, which is why the result is taken from sb after the using block
            // ends.
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                // Indented output spreads the object over several lines. Parsing by the
                // constructor is not affected.
                writer.Formatting = Formatting.Indented;
                writer.WriteStartObject();
                writer.WritePropertyName("id");
                writer.WriteValue(this._ID.ToString());
                writer.WritePropertyName("interactionHyperlinkPath");
                writer.WriteValue(this._Path);
                writer.WritePropertyName("interactionHyperlinkUrl");
                writer.WriteValue(this._Source);
                writer.WritePropertyName("interactionHyperlinkName");
                writer.WriteValue(this._Name);
                writer.WriteEndObject();
            }
            return sb.ToString();
        }
        #endregion
    }
}
