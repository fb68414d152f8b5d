/*
 * Keeps a YouTube entry as a path, an address, a name and a GUID id, and moves it to and from JSON
 * in the same way as the other media types. IsolateVideo is the extra step for this type. It takes
 * a full page address held in the path, keeps the full address as the source, and leaves only the
 * video id in the path. ToJSONString writes whatever the fields hold at the time it is called, so
 * calling it before or after IsolateVideo gives different path and address values.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LorveVio.SharedComponent.Model.Media
{
    /// <summary>
    /// A YouTube video attached to a scene object, exchanged with the engine as JSON (id, interactionYoutubePath, interactionYoutubeUrl, interactionYoutubeName).
    /// </summary>
    public class EONYoutube : EonMediaContentBase
    {
        #region Constructors

        public EONYoutube()
        {
        }

        public EONYoutube(string json)
        {
            JObject jsonobject = JObject.Parse(json);
            // An absent id leaves _ID unchanged. A malformed id throws a FormatException.
            if (jsonobject.SelectToken("id") != null)
                this._ID = new Guid((string)jsonobject.SelectToken("id"));
            this._Path = (string)jsonobject.SelectToken("interactionYoutubePath");
            this._Source = (string)jsonobject.SelectToken("interactionYoutubeUrl");
            // The name falls back to an empty string. The path and address stay null when missing.
            this._Name = (string)jsonobject.SelectToken("interactionYoutubeName") ?? String.Empty;
        }
        #endregion
        #region Method

        public override string ToJSONString()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            // Disposing the writer closes the StringWriter. The result is read from sb after the
            // block.
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartObject();
                writer.WritePropertyName("id");
                writer.WriteValue(this._ID.ToString());
                writer.WritePropertyName("interactionYoutubePath");
                writer.WriteValue(this._Path);
                writer.WritePropertyName("interactionYoutubeUrl");
                writer.WriteValue(this._Source);
                writer.WritePropertyName("interactionYoutubeName");
                writer.WriteValue(this._Name);
                writer.WriteEndObject();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reduces Path (a YouTube page address) to the video's id; false when the address names
        /// no video ("v=" query value or a youtu.be / embed / v path).
        /// </summary>
        public bool IsolateVideo()
        {
            // A null, empty or whitespace path returns false and leaves every field unchanged.
            if (String.IsNullOrWhiteSpace(_Path))
                return false;
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(_Path,
                @"(?:[?&]v=|youtu\.be/|/embed/|/v/)([A-Za-z0-9_-]{6,})");
            if (!match.Success)
                return false;
            // The source is assigned before the path is overwritten, so the full address is kept.
            // A second call sees only the bare id, finds no "v=", "youtu.be/", "/embed/" or "/v/"
            // in it, and returns false without changing anything.
            _Source = _Path;
            _Path = match.Groups[1].Value;
            return true;
        }

        public void setName(string name)
        {
            // The name is stored as given, with no check, so null is accepted.
            _Name = name;
        }
        #endregion
    }
}
