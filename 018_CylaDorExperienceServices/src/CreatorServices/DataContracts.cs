/*
 * Declares the data contracts exchanged with the creator service. UserData groups a user's login
 * email, ID, default content and license info, and the content and media records nest category
 * lists. Three of the exception contracts hold only an error code; ContentOwnershipException holds
 * nothing. Every class is plain data for DataContractSerializer, matched to the service by the
 * contract name and namespace in its attribute and by each property's own name, so renaming a
 * property changes the element it maps to. CreatorFeature reads the license's feature bit mask.
 */
namespace CylaDor.ExperienceServices.CreatorServices
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    // Data contracts of the creator service that the service reference leaves out. The wire
    // names stay those of the service (Alvavel...); the C# names are the ones callers use (Eon...).

    [DataContract(Name="UserData", Namespace="http://schemas.datacontract.org/2004/07/CreatorService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class UserData
    {
        /// <summary>
        /// No member sets IsRequired, so an absent element leaves a reference member null and a
        /// value member at its default (UserID reads 0). DefaultCreatorContent and
        /// LicenseInformation therefore need a null check, while an empty collection element yields
        /// an empty list.
        /// </summary>
        [DataMember]
        public EonContentCollection DefaultCreatorContent { get; set; }
        [DataMember]
        public EonUserLicenseInfo LicenseInformation { get; set; }
        [DataMember]
        public string LoginEmail { get; set; }
        [DataMember]
        public int UserID { get; set; }
    }

    [DataContract(Name="AlvavelUserLicenseInfo", Namespace="http://schemas.datacontract.org/2004/07/CreatorService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class EonUserLicenseInfo
    {
        /// <summary>
        /// No member sets Order, so DataContractSerializer writes members in alphabetical order of
        /// their names, whatever their order in the class.
        /// </summary>
        [DataMember]
        public DateTime BribeNorLicenseExpiryDate { get; set; }
        [DataMember]
        public int DaysBeforeWarning { get; set; }
        [DataMember]
        public bool IsLicenseTrialMode { get; set; }
        [DataMember]
        public DateTime LicenseExpiryDate { get; set; }
        /// <summary>
        /// Read it as CreatorFeature: a value of 10 is Save (2) plus PublishScene (8), and
        /// ((CreatorFeature)LicenseFeatureBit &amp; CreatorFeature.Save) != 0 tests one feature.
        /// Both types are 64-bit unsigned, so the cast keeps every bit.
        /// </summary>
        [DataMember]
        public ulong LicenseFeatureBit { get; set; }
        [DataMember]
        public string LicenseName { get; set; }
        [DataMember]
        public int PermittedDaysOfflineMode { get; set; }
    }

    /// <summary>
    /// Bits of EonUserLicenseInfo.LicenseFeatureBit.
    /// </summary>
    [Flags]
    public enum CreatorFeature : ulong
    {
        /// <summary>
        /// Each member is a distinct power of two, so features combine with | without overlap. A
        /// bit above 1024 has no name here.
        /// </summary>
        OfflineMode = 1,
        Save = 2,
        Stereo = 4,
        PublishScene = 8,
        IbenchMobile = 16,
        IDesk = 32,
        ImportEOP = 64,
        ImportMedia = 128,
        OnlineStorage = 256,
        NoWatermark = 512,
        ColiseumStartMeeting = 1024
    }

    /// <summary>
    /// EonContent carries lesson fields, a keyword and the owner's UserName. EonMedia carries a
    /// MediaFormat, a modification date and the numeric UserID instead.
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

    /// <summary>
    /// As a List&lt;EonContent&gt;, this collection serializes as a bare sequence of AlvavelContent
    /// elements with no members of its own. An empty list writes just the outer element.
    /// </summary>
    [CollectionDataContract(Name="AlvavelContentCollection", Namespace="http://schemas.datacontract.org/2004/07/CreatorService", ItemName="AlvavelContent"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class EonContentCollection : List<EonContent>
    {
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

    [DataContract(Name="AlvavelMedia", Namespace="http://schemas.datacontract.org/2004/07/CreatorService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class EonMedia
    {
        [DataMember]
        public EonCategoryCollection Categories { get; set; }
        /// <summary>
        /// DateModified is a non-nullable DateTime, so a missing element reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        [DataMember]
        public DateTime DateModified { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public long FileSize { get; set; }
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public EonMediaFormat MediaFormat { get; set; }
        [DataMember]
        public string MediaName { get; set; }
        [DataMember]
        public string MediaURL { get; set; }
        [DataMember]
        public string ThumbnailURL { get; set; }
        [DataMember]
        public int UserID { get; set; }
    }

    [CollectionDataContract(Name="AlvavelMediaCollection", Namespace="http://schemas.datacontract.org/2004/07/CreatorService", ItemName="AlvavelMedia"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class EonMediaCollection : List<EonMedia>
    {
    }

    /// <summary>
    /// The exception contracts are plain data classes that do not derive from System.Exception, so
    /// they cannot be thrown themselves. Their contract namespace differs from the other types',
    /// and it must match the service's for them to be recognized.
    /// </summary>
    [DataContract(Name="UserValidationException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class UserValidationException
    {
        [DataMember]
        public UserValidationExceptionEnum ErrorCode { get; set; }
    }

    [DataContract(Name="LicenseActivationException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class LicenseActivationException
    {
        [DataMember]
        public LicenseActivationErrorEnum ErrorCode { get; set; }
    }

    /// <summary>
    /// ContentOwnershipException has no members; only its contract name and namespace tell it apart
    /// from the other exception contracts.
    /// </summary>
    [DataContract(Name="ContentOwnershipException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class ContentOwnershipException
    {
    }

    [DataContract(Name="ContentValidationException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class ContentValidationException
    {
        [DataMember]
        public ContentValidationExceptionEnum ErrorCode { get; set; }
    }
}
