/*
 * Holds how an annotation looks: a transparency flag plus a background color and a text color. It
 * converts this to and from a small JSON object. The constructor reads the keys
 * backgroundTransparent, backgroundColor and textColor. Each color is an array of RGB fractions,
 * scaled to 0–255 bytes with alpha set to 255. ToJSONString writes the same three keys back,
 * dividing each byte by 255, so its output can be given to the constructor again; alpha is not
 * written.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Media;

using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlnoRa.Model
{
    public class AnnotationSetting
    {
        /// <summary>
        /// Logger named after this class; the constructor uses it only to record color parse
        /// failures at Debug level.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Color _BackgroundColor;
        private bool _IsTransparentBackrgound;
        private Color _TextColor;
        public Color BackgroundColor
        {
            get { return this._BackgroundColor; }
            set { this._BackgroundColor = value; }
        }
        public bool IsTransparentBackrgound
        {
            get { return this._IsTransparentBackrgound; }
            set { this._IsTransparentBackrgound = value; }
        }
        public Color TextColor
        {
            get { return this._TextColor; }
            set { this._TextColor = value; }
        }

        public AnnotationSetting(string jsontext)
        {
            JObject JObj = JObject.Parse(jsontext);
            // This read is outside the try blocks, so a missing key or a value that won't convert
            // to bool makes the constructor throw; problems with the colors below are only logged.
            _IsTransparentBackrgound = (bool)JObj["backgroundTransparent"];

            // BackgroundColor RGB floats
            try
            {
                // If the key is missing or is not an array, this block is skipped and the field
                // keeps its default Color, with all four channels 0.
                JArray backgroundrgbs = JObj["backgroundColor"] as JArray;
                if (backgroundrgbs != null)
                {
                    // Channels missing from a short array stay 0: [1, 0.5] gives R 255, G 127, B
                    // 0.
                    double[] rgbfloats = { 0, 0, 0 };
                    // Iteration stops at the first element that isn't a plain JSON value.
                    JValue itor = backgroundrgbs.First as JValue;
                    int i = 0;
                    _BackgroundColor = new Color();
                    while (itor != null)
                    {
                        try
                        {
                            // An element that can't convert to a number, such as null or a string
                            // of letters, becomes 0 for that channel.
                            rgbfloats[i] = (float)(JToken)itor;
                        }
                        catch (Exception ex)
                        {
                            rgbfloats[i] = 0;
                        }
                        itor = itor.Next as JValue;
                        i += 1;
                    }
                    _BackgroundColor.A = 255;
                    // Each fraction is multiplied by 255 and truncated toward zero: 0.2 gives 51
                    // and 0.3 gives 76.
                    _BackgroundColor.R = (byte)(rgbfloats[0] * 255);
                    _BackgroundColor.G = (byte)(rgbfloats[1] * 255);
                    _BackgroundColor.B = (byte)(rgbfloats[2] * 255);
                }
            }
            catch (Exception e)
            {
                log.Debug(e.ToString());
            }

            // TextColor RGB floats
            try
            {
                // Same parsing as the background color, applied to the textColor array.
                JArray textrgbs = JObj["textColor"] as JArray;
                if (textrgbs != null)
                {
                    double[] rgbfloats = { 0, 0, 0 };
                    JValue itor = textrgbs.First as JValue;
                    int i = 0;
                    _TextColor = new Color();
                    while (itor != null)
                    {
                        try
                        {
                            rgbfloats[i] = (float)(JToken)itor;
                        }
                        catch (Exception ex)
                        {
                            rgbfloats[i] = 0;
                        }
                        itor = itor.Next as JValue;
                        i += 1;
                    }
                    _TextColor.A = 255;
                    _TextColor.R = (byte)(rgbfloats[0] * 255);
                    _TextColor.G = (byte)(rgbfloats[1] * 255);
                    _TextColor.B = (byte)(rgbfloats[2] * 255);
                }
            }
            catch (Exception e)
            {
                log.Debug(e.ToString());
            }
        }

        public string ToJSONString()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);

            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                writer.Formatting = Formatting.Indented;

                writer.WriteStartObject();
                writer.WritePropertyName("backgroundTransparent");
                writer.WriteValue(this._IsTransparentBackrgound);
                writer.WritePropertyName("backgroundColor");
                writer.WriteStartArray();
                // Bytes go back out as fractions, so a round trip is not exact: 0.5 read in
                // becomes 127 and is written back as about 0.498.
                writer.WriteValue(this._BackgroundColor.R / 255D);
                writer.WriteValue(this._BackgroundColor.G / 255D);
                writer.WriteValue(this._BackgroundColor.B / 255D);
                writer.WriteEndArray();
                writer.WritePropertyName("textColor");
                writer.WriteStartArray();
                writer.WriteValue(this._TextColor.R / 255D);
                writer.WriteValue(this._TextColor.G / 255D);
                writer.WriteValue(this._TextColor.B / 255D);
                writer.WriteEndArray(); 
                writer.WriteEndObject();
            }

            // Read after the using block, so the writer has closed every object and array and
            // flushed its text into the builder.
            return sw.ToString();
        }
    }
}
