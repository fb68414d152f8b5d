/*
 * Defines the content kinds in the creator service contract, serialized under the contract name
 * and namespace on the enum. Values 3 and 5 to 11 exist only here, not in the AppStoreService enum
 * of the same contract name.
 */
namespace CylaDor.ExperienceServices.CreatorServices
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;

    [DataContract(Name="ColiseumType", Namespace="http://schemas.datacontract.org/2004/07/CreatorService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public enum ColiseumType
    {
        /// <summary>
        /// Unknown is 0, the value of an unset field, and the None alias shares it.
        /// </summary>
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Space = 1,
        [EnumMember]
        Scene = 2,
        [EnumMember]
        Avatar = 3,
        [EnumMember]
        Object = 4,
        [EnumMember]
        Coliseum = 5,
        [EnumMember]
        Room = 6,
        [EnumMember]
        SpecialSourceData = 7,
        [EnumMember]
        SceneFile = 8,
        [EnumMember]
        Boutique = 9,
        [EnumMember]
        AnimatedCollaborator = 10,
        [EnumMember]
        ModelOnly = 11,
        // Other name callers use for Unknown.
        None = Unknown
    }
}
