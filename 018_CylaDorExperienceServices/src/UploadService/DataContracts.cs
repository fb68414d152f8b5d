/*
 * Declares the contracts of the file transfer service. AlnoRaContent describes a content record by
 * file and thumbnail names, EonContent and the category types repeat the creator service's, and
 * three message contracts shape the replies to upload and overwrite calls. The Eon types here are
 * separate CLR types from the same-named ones in CreatorServices, even though their contract names
 * and namespaces match. An instance from one namespace therefore can't be assigned to the other's
 * and has to be copied member by member. The reply messages put IsSuccess in a SOAP header and the
 * rest in a wrapped body.
 */
namespace CylaDor.ExperienceServices.UploadService
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // Data and reply message contracts of the file transfer service that the service reference
    // leaves out. Same wire names as the creator service's copies.

    [DataContract(Name="AlnoRaContent", Namespace="http://schemas.datacontract.org/2004/07/CreatorService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class AlnoRaContent
    {
        /// <summary>
        /// Inside this namespace, EonCategoryCollection resolves to the copy declared below, not to
        /// the creator service's.
        /// </summary>
        [DataMember]
        public EonCategoryCollection Categories { get; set; }
        /// <summary>
        /// Holds the same ColiseumType that EonContent calls ColiseumType, but the element is named
        /// ContentType, since the C# name is also the wire name.
        /// </summary>
        [DataMember]
        public ColiseumType ContentType { get; set; }
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// FileName and ThumbnailName stand where EonContent has ContentURL and ThumbnailURL, and
        /// UserID where it has UserName. PrivacySetting has no counterpart there.
        /// </summary>
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public long FileSize { get; set; }
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string Keyword { get; set; }
        [DataMember]
        public string LessonObjective { get; set; }
        [DataMember]
        public string LessonTarget { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public PrivacySettingType PrivacySetting { get; set; }
        [DataMember]
        public string ThumbnailName { get; set; }
        [DataMember]
        public int UserID { get; set; }
    }

    /// <summary>
    /// Wire-identical to CreatorServices.EonContent, with the same contract name, namespace and
    /// member names, so the same XML deserializes into either. The class does not implement
    /// IExtensibleDataObject, so an element added to only one copy is ignored when the other reads
    /// it.
    /// </summary>
    [DataContract(Name="AlvavelContent", Namespace="http://schemas.datacontract.org/2004/07/CreatorService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class EonContent
    {
        [DataMember]
        public EonCategoryCollection Categories { get; set; }
        [DataMember]
        public ColiseumType ColiseumType { get; set; }
        [DataMember]
        public string ContentURL { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public long FileSize { get; set; }
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string Keyword { get; set; }
        [DataMember]
        public string LessonObjective { get; set; }
        [DataMember]
        public string LessonTarget { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ThumbnailURL { get; set; }
        [DataMember]
        public string UserName { get; set; }
    }

    [DataContract(Name="AlvavelCategory", Namespace="http://schemas.datacontract.org/2004/07/CreatorService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class EonCategory
    {
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int ParentID { get; set; }
    }

    [CollectionDataContract(Name="AlvavelCategoryCollection", Namespace="http://schemas.datacontract.org/2004/07/CreatorService", ItemName="AlvavelCategory"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class EonCategoryCollection : List<EonCategory>
    {
    }

    [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="CreatorContentUploadReplyMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CreatorContentUploadReplyMessage
    {
        /// <summary>
        /// IsSuccess is a MessageHeader, so it travels in the SOAP header, outside the wrapper
        /// element that holds the body members. Like the other message members, it is a public
        /// field rather than a property.
        /// </summary>
        [MessageHeader(Namespace="http://tempuri.org/")]
        public bool IsSuccess;

        /// <summary>
        /// Order fixes the body element sequence: CreatorContentID comes before PortalShareURL, and
        /// the reading side must expect that order.
        /// </summary>
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public int CreatorContentID;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string PortalShareURL;
    }

    [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="CreatorContentOverwriteReplyMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CreatorContentOverwriteReplyMessage
    {
        [MessageHeader(Namespace="http://tempuri.org/")]
        public bool IsSuccess;

        /// <summary>
        /// Unlike the two upload replies, this body carries no ID, only the share URL.
        /// </summary>
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public string PortalShareURL;
    }

    [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="AlvavelContentUploadReplyMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AlvavelContentUploadReplyMessage
    {
        [MessageHeader(Namespace="http://tempuri.org/")]
        public bool IsSuccess;

        /// <summary>
        /// Laid out like CreatorContentUploadReplyMessage, except that the ID element is named
        /// ContentID and the wrapper is AlvavelContentUploadReplyMessage.
        /// </summary>
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public int ContentID;

        [MessageBodyMember(Namespace="http://tempuri.org/", Order=1)]
        public string PortalShareURL;
    }
}
