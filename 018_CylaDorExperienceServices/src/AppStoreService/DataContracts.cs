/*
 * Declares the messages exchanged with the app store service over WCF and a typed client that
 * opens a channel to it. Each class maps to a contract through the Name and Namespace in its
 * attribute, so those strings, not the C# names, must match what the service sends. The collection
 * types wrap List<T> and fix the element name of each item. The client's methods forward one to
 * one to the service channel, sending installed apps up and returning information, license and
 * activation records.
 */
namespace CylaDor.ExperienceServices.AppStoreService
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    // Data contracts and client of the app store service that the service reference leaves out.

    [DataContract(Name="MelroNoInfo", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class MelroNoInfo
    {
        /// <summary>
        /// A DataMember without a Name keeps the property name on the wire, so renaming a property
        /// here stops it matching the service's data.
        /// </summary>
        [DataMember]
        public int ApplicationID { get; set; }
        [DataMember]
        public string ApplicationInfoURL { get; set; }
        [DataMember]
        public DateTime ApplicationTimeStamp { get; set; }
        [DataMember]
        public string ApplicationURL { get; set; }
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string DisplayText { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ThumbnailURL { get; set; }
    }

    [CollectionDataContract(Name="MelroNoInfoCollection", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreService", ItemName="MelroNoInfo"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class MelroNoInfoCollection : List<MelroNoInfo>
    {
    }

    [DataContract(Name="MelroNoActivationInformation", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class MelroNoActivationInformation
    {
        /// <summary>
        /// These lower-case member names are part of the contract and must stay as they are.
        /// </summary>
        [DataMember]
        public DateTime expiredDate { get; set; }
        [DataMember]
        public AppLicenseType licenseType { get; set; }
    }

    [DataContract(Name="MelroNoLicenseInformation", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class MelroNoLicenseInformation
    {
        [DataMember]
        public int applicationID { get; set; }
        [DataMember]
        public DateTime expiredDate { get; set; }
        [DataMember]
        public AppLicenseType licenseType { get; set; }
    }

    [CollectionDataContract(Name="MelroNoLicenseInformationCollection", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreService", ItemName="MelroNoLicenseInformation"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class MelroNoLicenseInformationCollection : List<MelroNoLicenseInformation>
    {
    }

    /// <summary>
    /// The class name differs from the contract name; serialization uses the contract name, so the
    /// class can be renamed but the Name string cannot.
    /// </summary>
    [DataContract(Name="AlvavelInstalledAppsInfo", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class EonInstalledAppsInfo
    {
        [DataMember]
        public int ApplicationID { get; set; }
        [DataMember]
        public AppLicenseType licenseType { get; set; }
        [DataMember]
        public string machineID { get; set; }
    }

    /// <summary>
    /// ItemName equals the item contract's name, so each element in the list is read as one
    /// EonInstalledAppsInfo.
    /// </summary>
    [CollectionDataContract(Name="AlvavelInstalledAppsCollection", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreService", ItemName="AlvavelInstalledAppsInfo"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class EonInstalledAppsCollection : List<EonInstalledAppsInfo>
    {
    }

    /// <summary>
    /// Uses a different contract namespace from the other types here; changing it to match them
    /// would stop this type deserializing.
    /// </summary>
    [DataContract(Name="MelroNoStoreException", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreServiceService.DataContracts.Exceptions"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class MelroNoStoreException
    {
        [DataMember]
        public MelroNoStoreErrorEnum ErrorCode { get; set; }
    }

    /// <summary>
    /// Has no data members, so its contract carries no values; it gives the out parameter of Login
    /// a type.
    /// </summary>
    [DataContract(Name="UserData", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public class UserData
    {
    }

    [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class MelroNoStoreServiceClient : ClientBase<IEONAppStoreService>, IEONAppStoreService
    {
        /// <summary>
        /// Takes its binding from Configurations.ServiceBinding(false) and its address from
        /// Configurations.ServiceAddress for the store's service file, so no endpoint entry in a
        /// configuration file is needed.
        /// </summary>
        public MelroNoStoreServiceClient() : base(Configurations.ServiceBinding(false), Configurations.ServiceAddress("EONAppStoreService.svc"))
        {
        }

        /// <summary>
        /// Lets a caller supply its own binding and endpoint instead of the defaults above.
        /// </summary>
        public MelroNoStoreServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Each call below is a synchronous request over the channel; a service fault or network
        /// error surfaces as an exception thrown by the call.
        /// </summary>
        public bool Login(out UserData userInfoData, string userName, string password)
        {
            return base.Channel.Login(out userInfoData, userName, password);
        }

        public MelroNoInfo GetMelroNoInformation(int ApplicationID)
        {
            return base.Channel.GetMelroNoInformation(ApplicationID);
        }

        /// <summary>
        /// Sends the installed apps with their machine IDs and license types and returns license
        /// records carrying application IDs, license types and expiry dates.
        /// </summary>
        public MelroNoLicenseInformationCollection RetrieveApplicationLicense(EonInstalledAppsCollection installedapplications)
        {
            return base.Channel.RetrieveApplicationLicense(installedapplications);
        }

        public MelroNoInfoCollection GetAlvavelAppsInfo(int[] applicationIDlist)
        {
            return base.Channel.GetAlvavelAppsInfo(applicationIDlist);
        }

        /// <summary>
        /// Differs from AutoActivateApp only by the activation key it sends; both return the
        /// license type and expiry date granted.
        /// </summary>
        public MelroNoActivationInformation ManualActivateApp(string activationKey, int ApplicationID, string machineid, int userID)
        {
            return base.Channel.ManualActivateApp(activationKey, ApplicationID, machineid, userID);
        }

        public MelroNoActivationInformation AutoActivateApp(int ApplicationID, string machineid, int userID)
        {
            return base.Channel.AutoActivateApp(ApplicationID, machineid, userID);
        }
    }
}
