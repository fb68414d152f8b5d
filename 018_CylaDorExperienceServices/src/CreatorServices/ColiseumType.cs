namespace CylaDor.ExperienceServices.CreatorServices
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;

    /// <summary>
    /// This has the same contract name and namespace as AppStoreService.ColiseumType, but adds
    /// Avatar = 3.
    /// </summary>
    [DataContract(Name="ColiseumType", Namespace="http://schemas.datacontract.org/2004/07/CreatorService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public enum ColiseumType
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Space = 1,
        [EnumMember]
        Scene = 2,
        [EnumMember]
        Avatar = 3,
        [EnumMember]
        Object = 4
    }
}
