/*
 * Represents a presentation media item that can be built from an id and path or from a JSON
 * string, and written back out as JSON. Both the JSON constructor and ToJSONString use the same
 * four property names, so output from ToJSONString can be fed back into the constructor to rebuild
 * an equal object.
 */
using LorveVio.SharedComponent.Model.Media;
using LorveVio.SharedComponent.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.IO;
using Microsoft.Win32;
using LorveVio.SharedComponent;
using System.Windows;

namespace AlnoRa.Model.Media
{
    public class EONPresentation : EonMediaContentBase
    {
        #region Constructors

        public EONPresentation(Guid id, string path)
            : base (id, path)
        {
        }

        /// <summary>
        /// Reads each field with SelectToken; a missing property becomes null, except the id, which
        /// must be present and parse as a Guid or the constructor throws.
        /// </summary>
        public EONPresentation(string json)
        {
            JObject jsonobject = JObject.Parse(json);
            // new Guid throws ArgumentNullException when "id" is absent and FormatException when
            // it is not a valid Guid string.
            this._ID = new Guid((string)jsonobject.SelectToken("id"));
            this._Path = (string)jsonobject.SelectToken("interactionPresentationPath");
            this._Source = (string)jsonobject.SelectToken("interactionPresentationUrl");
            this._Name = (string)jsonobject.SelectToken("interactionPresentationName");
        }
        #endregion
        #region Method

        public override string ToJSONString()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartObject();
                writer.WritePropertyName("id");
                // Guid.ToString gives the hyphenated form, for example
                // "3f2504e0-4f89-11d3-9a0c-0305e82c3301", which the Guid constructor above parses
                // back.
                writer.WriteValue(this._ID.ToString());
                writer.WritePropertyName("interactionPresentationPath");
                writer.WriteValue(this._Path);
                writer.WritePropertyName("interactionPresentationUrl");
                writer.WriteValue(this._Source);
                writer.WritePropertyName("interactionPresentationName");
                writer.WriteValue(this._Name);
                writer.WriteEndObject();
            }
            // The writer has closed the object by now, so sw holds the complete indented JSON.
            return sw.ToString();
        }
        #endregion

    }
}
