/*
 * Converts scene objects to and from a JSON format: one method builds a SceneObject from a parsed
 * JObject, and two methods serialize one object or a list back to indented JSON text through a
 * shared private writer. Reading is lenient: optional fields that are missing or fail to convert
 * fall back to defaults such as null, -1, 0 or a counter value. Writing is the mirror image: a
 * property is emitted only when its value differs from those defaults, using the same key names,
 * so a written object can be read back. The only shared state touched is the static
 * SceneObject.count, which numbers objects that carry no OrderID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AlnoRa.Controller;
using LorveVio.Control.ContentRepository.Models;

namespace AlnoRa.Model
{
    /// <summary>
    /// Helper Class for the Read and write opperations of EON Objects.
    /// The Eon Object format is a JSON file
    /// </summary>
    class SceneObjectHelper
    {
        /// <summary>
        /// Logger named after this class; only vector and bounding-box parse failures are reported,
        /// at Debug level.
        /// </summary>
        private static readonly ILog log =
                    LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Converts a JSON Object into a EON Scene Object
        /// </summary>
        /// <param name="jobject">JSON Object in ECP format</param>
        /// <returns>EON Scene Object to Use in LorveVio Composer</returns>
        public static SceneObject EonObjectToSceneObject(CreatorEonController controller, JObject jobject)
        {
            // The JObject indexer gives null for an absent key, and the string and nullable casts
            // then yield null rather than throwing.
            string frameName = (string)jobject["frameName"];

            string prototypeUrl = (string)jobject["prototype"];
            String type = (String)jobject["type"];
            ContentType? contenttype = null;
            if (!String.IsNullOrWhiteSpace(type))
            {
                // Matching is case-insensitive, so "Space" and "SPACE" both reach the "space" case
                // and become Environment.
                switch (type.ToLower())
                {
                    case "environment":
                    case "space":
                        contenttype = ContentType.Environment;
                        break;
                    case "object":
                        contenttype = ContentType.Object;
                        break;
                    case "application":
                        contenttype = ContentType.Application;
                        break;
                    case "avatar":
                        contenttype = ContentType.Avatar;
                        break;
                    case "audio":
                        contenttype = ContentType.Audio;
                        break;
                    case "video":
                        contenttype = ContentType.Video;
                        break;
                    case "presentation":
                        contenttype = ContentType.Presentation;
                        break;
                    // Any unrecognised type name falls back to Object, the same as a blank or
                    // missing type.
                    default:
                        contenttype = ContentType.Object;
                        break;
                }
            }
            else
            {
                contenttype = ContentType.Object;
            }

            bool? isSmartObject = (bool?)jobject["isSmartObject"];
            string thumbnailURL = (string)jobject["thumbnail"];

            string thumbnailSource = (string)jobject["thumbnailUrl"];

            string prototypeSource = (string)jobject["prototypeUrl"];

            string displayName = (string)jobject["displayName"];

            // Unlike the other fields, the id is not guarded: a missing or malformed value makes
            // the Guid constructor throw out of this method.
            Guid id = new Guid((string)jobject["id"]);
            String categories = String.Empty;
            try
            {
                // A non-string token such as an array makes this cast throw, and the catch turns
                // it into null.
                categories = (string)jobject["categories"];
            }
            catch { categories = null; }

            int remoteID = -1;
            try
            {
                // A missing key or a value that cannot become an int makes the cast throw, and -1
                // is kept as the "no remote id" marker that WriteObject also checks.
                remoteID = (int)jobject["remoteID"];
            }
            catch { remoteID = -1; }

            long fileSize = 0;
            try
            {
                // 0 means unknown size; WriteObject leaves fileSize out unless it is positive.
                fileSize = (long)jobject["fileSize"];
            }
            catch { fileSize = 0; }
            
            int version = -1;
            try
            {
                version = (int)jobject["version"];
            }
            catch { version = -1; }

            string description = null;
            try
            {
                description = (string)jobject["description"];
            }
            catch
            {
                description = null;
            }

            string keywords = null;
            try
            {
                keywords = (string)jobject["keywords"];
            }
            catch
            {
                keywords = null;
            }

            string author = null;
            try
            {
                author = (string)jobject["author"];
            }
            catch
            {
                author = null;
            }

            int orderID;

            try{
                orderID = (int)jobject["OrderID"];
            }
            catch {
                // Objects without an OrderID take the next value of the static counter, which is
                // advanced by each such call, so several unordered objects get increasing order
                // numbers.
                orderID = SceneObject.count++;
            }

            bool? isVisible = (bool?)jobject["visible"];
            bool? isLocked = (bool?)jobject["locked"];

            Point3D position = null;
            try
            {
                // A missing key or a non-array value leaves position null, and WriteObject then
                // omits it.
                JArray arr = jobject["position"] as JArray;
                if (arr != null)
                {
                    double[] parr = new double[3];

                    JValue v = arr.First as JValue;
                    // Walks the array until the next sibling is not a JValue, so a nested array or
                    // object stops the loop early. Components not supplied stay 0, for example
                    // [2.5] gives (2.5, 0, 0).
                    for (int i = 0; v != null; i++)
                    {
                        try
                        {
                            // Each value passes through float before being stored as double, so
                            // precision is limited to float; a value that cannot convert, such as
                            // a JSON null or non-numeric text, becomes 0.
                            parr[i] = (float)v;
                        }
                        catch { parr[i] = 0.0; }
                        v = v.Next as JValue;
                    }

                    // With more than three entries the fourth index throws, the catch at that
                    // index throws again, the outer catch logs it and position stays null.
                    position = new Point3D(parr[0], parr[1], parr[2]);
                }
            }
            catch (Exception ex)
            {
                log.Debug(ex.ToString());
            }

            Point3D orientation = null;
            try
            {
                // Parsed the same way as position: missing components are 0, bad ones 0, and a
                // missing key leaves orientation null.
                JArray arr = jobject["orientation"] as JArray;
                if (arr != null)
                {
                    double[] parr = new double[3];

                    JValue v = arr.First as JValue;
                    for (int i = 0; v != null; i++)
                    {
                        try
                        {
                            parr[i] = (float)v;
                        }
                        catch { parr[i] = 0.0; }
                        v = v.Next as JValue;
                    }

                    orientation = new Point3D(parr[0], parr[1], parr[2]);
                }
            }
            catch (Exception ex)
            {
                log.Debug(ex.ToString());
            }
            Point3D scale = null;
            try
            {
                JArray arr = jobject["scale"] as JArray;
                if (arr != null)
                {
                    // Scale starts from 1.0 so that a short array keeps unsupplied axes at unit
                    // scale, for example [2] gives (2, 1, 1); a value that fails to convert still
                    // becomes 0, not 1.
                    double[] parr = new double[] { 1.0, 1.0, 1.0 };

                    JValue v = arr.First as JValue;
                    for (int i = 0; v != null; i++)
                    {
                        try
                        {
                            parr[i] = (float)v;
                        }
                        catch { parr[i] = 0.0; }
                        v = v.Next as JValue;
                    }

                    scale = new Point3D(parr[0], parr[1], parr[2]);
                }
            }
            catch (Exception ex)
            {
                log.Debug(ex.ToString());
            }

            float[] bboxSize = null;
            try
            {
                JArray arr = jobject["bboxSize"] as JArray;
                if (arr != null)
                {
                    // Entries not supplied stay -1, while entries that fail to convert become 0,
                    // so the two cases remain distinguishable.
                    bboxSize = new float[3] { -1, -1, -1 };

                    JValue v = arr.First as JValue;
                    for (int i = 0; v != null; i++)
                    {
                        try
                        {
                            bboxSize[i] = (float)v;
                        }
                        catch
                        {
                            bboxSize[i] = 0;
                        }
                        v = v.Next as JValue;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Debug(ex.ToString());
            }
            float[] bboxCenter = null;
            try
            {
                JArray arr = jobject["bboxCenter"] as JArray;
                if (arr != null)
                {
                    // Unlike bboxSize, unsupplied center components default to 0; a missing key
                    // leaves the array null.
                    bboxCenter = new float[3];

                    JValue v = arr.First as JValue;
                    for (int i = 0; v != null; i++)
                    {
                        try
                        {
                            bboxCenter[i] = (float)v;
                        }
                        catch
                        {
                            bboxCenter[i] = 0;
                        }
                        v = v.Next as JValue;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Debug(ex.ToString());
            }
            // Every parsed value, including the nulls and sentinels chosen above, is passed
            // straight to the constructor in this order.
            SceneObject sceneObject = new SceneObject(controller, id,
                                                    displayName, thumbnailURL, thumbnailSource,
                                                    prototypeUrl, prototypeSource, position,
                                                    orientation, scale, isLocked, isVisible,
                                                    frameName, contenttype, isSmartObject,
                                                    bboxSize, bboxCenter, categories, remoteID, fileSize, version, description, keywords, author, orderID);

            return sceneObject;
        }

        /// <summary>
        /// Creates a JSON Object formatted string from the EON Scene Object
        /// </summary>
        /// <param name="sceneObject">EON Scene Object to use in LorveVio Composer</param>
        /// <returns>JSON Object in ECP format</returns>
        public static string SceneObjectToEonObjectString(SceneObject sceneObject)
        {
            // The JSON is written into this builder; it is read only after the using block has
            // disposed the JsonWriter, so all output has been flushed.
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);

            using (JsonWriter jsonWriter = new JsonTextWriter(sw))
            {
                jsonWriter.Formatting = Formatting.Indented;

                WriteObject(sceneObject, jsonWriter);
            }

            return sw.ToString();
        }

        /// <summary>
        /// Serializes a list as a single JSON array, each element written by WriteObject; an empty
        /// list produces an empty array and a null list throws at the foreach.
        /// </summary>
        public static string SceneObjectCollectionToEonObjectString(List<SceneObject> col)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);

            using (JsonWriter jsonWriter = new JsonTextWriter(sw))
            {
                jsonWriter.Formatting = Formatting.Indented;
                jsonWriter.WriteStartArray();
                foreach (var obj in col)
                {
                    WriteObject(obj, jsonWriter);
                }
                jsonWriter.WriteEndArray();
            }

            return sw.ToString();
        }
        /// <summary>
        /// Writes one JSON object using the keys EonObjectToSceneObject reads, and skips each
        /// property whose value is null, blank or the reader's default sentinel, so reading the
        /// output yields the same defaults again.
        /// </summary>
        private static void WriteObject(SceneObject sceneObject, JsonWriter jsonWriter)
        {
            jsonWriter.WriteStartObject();


            if (sceneObject.FrameName != null && !string.IsNullOrWhiteSpace(sceneObject.FrameName))
            {
                jsonWriter.WritePropertyName("frameName");
                jsonWriter.WriteValue(sceneObject.FrameName);
            }

            if (sceneObject.PrototypeURL != null && !string.IsNullOrWhiteSpace(sceneObject.PrototypeURL))
            {
                jsonWriter.WritePropertyName("prototype");
                jsonWriter.WriteValue(sceneObject.PrototypeURL);
            }

            // The type is written as the enum's text; the reader lowercases it, so the capitalised
            // name still matches a case there.
            if (sceneObject.Type != null)
            {
                String type;
                type = sceneObject.Type.ToString();
                // A "Space" value is renamed to "Environment"; the reader maps both names to
                // Environment, so the result is the same on reading.
                if (type == "Space")
                {
                    type = "Environment";
                }
                if (!String.IsNullOrEmpty(type))
                {
                    jsonWriter.WritePropertyName("type");
                    jsonWriter.WriteValue(type);
                }
            }
            // Negative order ids are left out, so on reading the object is numbered from
            // SceneObject.count instead.
            if (sceneObject.OrderID >= 0)
            {
                jsonWriter.WritePropertyName("OrderID");
                jsonWriter.WriteValue(sceneObject.OrderID);
            }
            if (sceneObject.IsVisible != null)
            {
                jsonWriter.WritePropertyName("visible");
                jsonWriter.WriteValue(sceneObject.IsVisible.Value);
            }

            if (sceneObject.IsLocked != null)
            {
                jsonWriter.WritePropertyName("locked");
                jsonWriter.WriteValue(sceneObject.IsLocked.Value);
            }

            if (sceneObject.ThumbnailURL != null && !string.IsNullOrWhiteSpace(sceneObject.ThumbnailURL))
            {
                jsonWriter.WritePropertyName("thumbnail");
                jsonWriter.WriteValue(sceneObject.ThumbnailURL);
            }
            if (!String.IsNullOrEmpty(sceneObject.ThumbnailSource) && !string.IsNullOrWhiteSpace(sceneObject.ThumbnailSource))
            {
                jsonWriter.WritePropertyName("thumbnailUrl");
                jsonWriter.WriteValue(sceneObject.ThumbnailSource);
            }
            if (!String.IsNullOrEmpty(sceneObject.PrototypeSource) && !string.IsNullOrWhiteSpace(sceneObject.PrototypeSource))
            {
                jsonWriter.WritePropertyName("prototypeUrl");
                jsonWriter.WriteValue(sceneObject.PrototypeSource);
            }
            if (sceneObject.ID != null)
            {
                jsonWriter.WritePropertyName("id");
                jsonWriter.WriteValue(sceneObject.ID.ToString());
            }

            // RemoteID, FileSize and Version are written as JSON strings; the reader's int and
            // long casts accept numeric strings, so they read back as numbers.
            if (sceneObject.RemoteID != -1)
            {
                jsonWriter.WritePropertyName("remoteID");
                jsonWriter.WriteValue(sceneObject.RemoteID.ToString());
            }

            if (sceneObject.FileSize > 0)
            {
                jsonWriter.WritePropertyName("fileSize");
                jsonWriter.WriteValue(sceneObject.FileSize.ToString());
            }
            
            // -1 is the reader's "no version" marker, so an object read without a version writes
            // none.
            if (sceneObject.Version != -1)
            {
                jsonWriter.WritePropertyName("version");
                jsonWriter.WriteValue(sceneObject.Version.ToString());
            }

            if (!String.IsNullOrEmpty(sceneObject.Description) && !string.IsNullOrWhiteSpace(sceneObject.Description))
            {
                jsonWriter.WritePropertyName("description");
                jsonWriter.WriteValue(sceneObject.Description);
            }

            if (!String.IsNullOrEmpty(sceneObject.Keywords) && !string.IsNullOrWhiteSpace(sceneObject.Keywords))
            {
                jsonWriter.WritePropertyName("keywords");
                jsonWriter.WriteValue(sceneObject.Keywords);
            }

            if (!String.IsNullOrEmpty(sceneObject.Author) && !string.IsNullOrWhiteSpace(sceneObject.Author))
            {
                jsonWriter.WritePropertyName("author");
                jsonWriter.WriteValue(sceneObject.Author);
            }


            if (sceneObject.DisplayName != null && !string.IsNullOrWhiteSpace(sceneObject.DisplayName))
            {
                jsonWriter.WritePropertyName("displayName");
                jsonWriter.WriteValue(sceneObject.DisplayName);
            }
            if (!String.IsNullOrEmpty(sceneObject.Categories) && !string.IsNullOrWhiteSpace(sceneObject.Categories))
            {
                jsonWriter.WritePropertyName("categories");
                jsonWriter.WriteValue(sceneObject.Categories);
            }

            // Vectors are written as three-number arrays, the form the reader's array loops
            // expect.
            if (sceneObject.Position != null)
            {
                jsonWriter.WritePropertyName("position");

                jsonWriter.WriteStartArray();
                jsonWriter.WriteValue(sceneObject.Position.X);
                jsonWriter.WriteValue(sceneObject.Position.Y);
                jsonWriter.WriteValue(sceneObject.Position.Z);
                jsonWriter.WriteEndArray();

            }
            if (sceneObject.Orientation != null)
            {
                jsonWriter.WritePropertyName("orientation");

                jsonWriter.WriteStartArray();
                jsonWriter.WriteValue(sceneObject.Orientation.X);
                jsonWriter.WriteValue(sceneObject.Orientation.Y);
                jsonWriter.WriteValue(sceneObject.Orientation.Z);
                jsonWriter.WriteEndArray();

            }
            if (sceneObject.Scale != null)
            {
                jsonWriter.WritePropertyName("scale");


                jsonWriter.WriteStartArray();
                jsonWriter.WriteValue(sceneObject.Scale.X);
                jsonWriter.WriteValue(sceneObject.Scale.Y);
                jsonWriter.WriteValue(sceneObject.Scale.Z);
                // WriteEnd closes the innermost open container, which here is the scale array, so
                // it has the same effect as WriteEndArray.
                jsonWriter.WriteEnd();
            }

            // IsSmartObject reads false when unset, so only a smart object carries the flag.
            if (sceneObject.IsSmartObject == true)
            {
                jsonWriter.WritePropertyName("isSmartObject");
                jsonWriter.WriteValue(true);
            }

            if (sceneObject.BBoxSize != null)
            {
                jsonWriter.WritePropertyName("bboxSize");
                jsonWriter.WriteStartArray();
                // The bounding-box arrays are written at whatever length they hold, including any
                // -1 placeholders set by the reader.
                foreach (float value in sceneObject.BBoxSize)
                {
                    jsonWriter.WriteValue(value);
                }
                jsonWriter.WriteEndArray();
            }

            if (sceneObject.BBoxCenter != null)
            {
                jsonWriter.WritePropertyName("bboxCenter");
                jsonWriter.WriteStartArray();
                foreach (float value in sceneObject.BBoxCenter)
                {
                    jsonWriter.WriteValue(value);
                }
                jsonWriter.WriteEndArray();
            }

            // Closes the object opened at the start; in the collection case the caller then writes
            // the closing bracket of the array.
            jsonWriter.WriteEndObject();
        }
    }
}
