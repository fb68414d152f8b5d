/*
 * Holds the metadata of one content item and maps it to XML under the root element
 * EonContentMetadata, with the ID as an attribute and several elements renamed. The constructor
 * fills defaults, so an item built in code has a fresh ID, empty strings and -1 markers until real
 * values are set.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace LorveVio.Control.ContentRepository.Models
{
    [XmlRoot(ElementName = "EonContentMetadata", IsNullable = false)]
    public class EonLocalContent
    {
        [XmlAttribute("ID")]
        public Guid ID { get; set; }
        public int RemoteID { get; set; }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Keywords { get; set; }
        public List<string> Categories { get; set; }
        public string Author { get; set; }
        public string Source { get; set; }
        public string Filename { get; set; }
        public string Thumbnail { get; set; }
        public string ThumbnailSource { get; set; }

        /// <summary>
        /// These element names contain hyphens, which C# identifiers cannot, so the attributes
        /// supply them.
        /// </summary>
        [XmlElement("Last-Modified")]
        public DateTime Last_Modified { get; set; }
        [XmlElement("Content-Type")]
        public string Content_Type { get; set; }
        [XmlElement("Content-Length")]
        public long Content_Length { get; set; }

        public ContentType Type { get; set; }
        public float[] BBoxSize { get; set; }
        public short Version { get; set; }
        /// <summary>
        /// The constructor leaves this null; with IsNullable true, a null value still writes the
        /// element, marked nil, instead of omitting it.
        /// </summary>
        [XmlElement("EonContentVersion", IsNullable = true)]
        public EonContentVersion ContentVersion { get; set; }

        [XmlElement("LessonTarget", IsNullable = true)]
        public string LessonTarget { get; set; }

        [XmlElement("LessonObjective", IsNullable = true)]
        public string LessonObjective { get; set; }


        public EonLocalContent()
        {
            // XmlSerializer runs this constructor before filling properties, so a deserialized
            // item keeps a newly generated ID if the XML lacks the ID attribute.
            ID = Guid.NewGuid();
            Categories = new List<string>();
            Type = ContentType.Object;
            Name = Description = Keywords = Author = Source = Filename = Thumbnail = Content_Type = String.Empty;
            Last_Modified = default(DateTime);
            // The -1 defaults here and in Version and RemoteID differ from the zeros of
            // uninitialized fields. ThumbnailSource, LessonTarget, LessonObjective and
            // ContentVersion stay null.
            BBoxSize = new float[] { -1, -1, -1 };
            Version = -1;
            RemoteID = -1;
        }
    }
}
