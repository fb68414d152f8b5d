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
        /// this is recognized as scene saved by the editor (.eos)
        /// </summary>
        [XmlEnum(Name = "Scene")]
        Scene = 9,
        /// <summary>
        /// this is recognized as thumbnail image of a content
        /// </summary>
        [XmlEnum(Name = "Thumbnail")]
        Thumbnail = 10,
        /// <summary>
        /// this is recognized as eon prototype file (.eop)
        /// </summary>
        [XmlEnum(Name = "Eop")]
        Eop = 11,
        /// <summary>
        /// this is recognized as content that lives on the web portal
        /// </summary>
        [XmlEnum(Name = "WebPortal")]
        WebPortal = 12,
        /// <summary>
        /// this is recognized as project of the viewer
        /// </summary>
        [XmlEnum(Name = "LorveVioProject")]
        LorveVioProject = 13,
        /// <summary>
        /// this is recognized as component placed in a scene
        /// </summary>
        [XmlEnum(Name = "Component")]
        Component = 14,
        /// <summary>
        /// this is recognized as landscape mesh
        /// </summary>
        [XmlEnum(Name = "LandScapeMesh")]
        LandScapeMesh = 15,
        /// <summary>
        /// this is recognized as fools content
        /// </summary>
        [XmlEnum(Name = "Fools")]
        Fools = 16,
        /// <summary>
        /// this is recognized as event content
        /// </summary>
        [XmlEnum(Name = "Event")]
        Event = 17,
        /// <summary>
        /// this is recognized as simulation content
        /// </summary>
        [XmlEnum(Name = "Simulation")]
        Simulation = 18,
        /// <summary>
        /// this is recognized as smart object
        /// </summary>
        [XmlEnum(Name = "SmartObject")]
        SmartObject = 19,
        /// <summary>
        /// this is recognized as plug-in content
        /// </summary>
        [XmlEnum(Name = "PlugIn")]
        PlugIn = 20,
        /// <summary>
        /// this is recognized as scenario content
        /// </summary>
        [XmlEnum(Name = "Scenario")]
        Scenario = 21,
        /// <summary>
        /// this is recognized as asset bundle
        /// </summary>
        [XmlEnum(Name = "AssetBundle")]
        AssetBundle = 22,
        /// <summary>
        /// this is recognized as eon object
        /// </summary>
        [XmlEnum(Name = "EonObject")]
        EonObject = 23,
        /// <summary>
        /// this is recognized as virtual studio set
        /// </summary>
        [XmlEnum(Name = "VirtualStudioSet")]
        VirtualStudioSet = 24,
        /// <summary>
        /// this is recognized as portal gate
        /// </summary>
        [XmlEnum(Name = "Gate")]
        Gate = 25,
        /// <summary>
        /// this is recognized as animated collaborator
        /// </summary>
        [XmlEnum(Name = "ANIMATED_COLLABORATOR")]
        ANIMATED_COLLABORATOR = 26,
        /// <summary>
        /// this is recognized as animated model
        /// </summary>
        [XmlEnum(Name = "ANIMATED_MODEL")]
        ANIMATED_MODEL = 27,
        /// <summary>
        /// the default type
        /// </summary>
        [XmlEnum(Name = "Unknown")]
        Unknown = 0
    }

    #endregion
}
