using System;
using System.Xml.Serialization;
using log4net;

namespace LorveVio.Control.ContentRepository.Models
{
    #region Content type
    /// <summary>
    /// "Object" = 1,
    /// "Space"  = 2,
    /// "Application" = 3,
    /// "Avatar" = 4,
    /// "Video" = 5
    /// </summary>
    public enum ContentType
    {
        /// <summary>
        /// this is recognized as normal 3D object
        /// </summary>
        [XmlEnum(Name = "Object")]
        Object = 1,

        /// <summary>
        /// this is recognized as normal space/3D environment in which contains other 3D objects
        ///  </summary>
        [XmlEnum(Name = "Space")]
        Space = 2,

        /// <summary>
        /// this is recognized as application (other than 3D based application such as video and picture application)
        /// </summary>
        [XmlEnum(Name = "Application")]
        Application = 3,
        /// <summary>
        /// this is recognized as avatar application (normal 3D avatar and animated avatar)
        /// </summary>
        [XmlEnum(Name = "Avatar")]
        Avatar = 4,
        /// <summary>
        /// this is recognized as video type of application
        /// </summary>
        [XmlEnum(Name = "Video")]
        Video = 5,
        /// <summary>
        /// this is recognized as presentation type of application (which contains set of images)
        /// </summary>
        [XmlEnum(Name = "Presentation")]
        Presentation = 6,
        /// <summary>
        /// this is recognized as eop which takes a whole view of eon immersive space 
        /// </summary>
        [XmlEnum(Name = "Environment")]
        Environment = 7,
        /// <summary>
        /// this is recognized as audio type of application
        /// </summary>
        [XmlEnum(Name = "Audio")]
        Audio = 8,
        /// <summary>
        /// the default type
        /// </summary>
        [XmlEnum(Name = "Unknown")]
        Unknown = 0
    }

    #endregion
}
