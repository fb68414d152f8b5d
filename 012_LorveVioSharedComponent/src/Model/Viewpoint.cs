/*
 * Maps a camera viewpoint to and from a compact JSON object with id, name and isAvailable. A new
 * instance starts with a fresh GUID, an empty name and IsAvailable false. FromJson overwrites
 * these only where the JSON provides values. The EonController property is never written to or
 * read from JSON.
 */
using System;
using LorveVio.SharedComponent.Controller;
using Newtonsoft.Json.Linq;

namespace LorveVio.SharedComponent.Model
{
    /// <summary>
    /// One camera viewpoint of the engine's view maker, exchanged with the engine as a JSON
    /// object ({"id", "name", "isAvailable"}).
    /// </summary>
    public class Viewpoint
    {
        public Viewpoint()
        {
            Id = Guid.NewGuid();
            Name = String.Empty;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsAvailable { get; set; }
        public LorveVioController EonController { get; set; }

        public void FromJson(JObject json)
        {
            // With no id in the JSON, the GUID generated in the constructor is kept. A null json
            // argument throws on this line.
            if (json["id"] != null)
                Id = new Guid((string)json["id"]);
            Name = (string)json["name"] ?? String.Empty;
            // A missing isAvailable is read as false. A value that cannot be converted to bool
            // throws.
            IsAvailable = json["isAvailable"] != null && (bool)json["isAvailable"];
        }

        public string ToJson()
        {
            JObject json = new JObject();
            json["id"] = Id.ToString();
            json["name"] = Name;
            json["isAvailable"] = IsAvailable;
            // Formatting.None writes the object on a single line with no indentation.
            return json.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
