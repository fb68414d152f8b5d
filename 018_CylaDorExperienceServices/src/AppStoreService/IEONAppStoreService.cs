namespace CylaDor.ExperienceServices.AppStoreService
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [DataContract(Name="AppLicenseType", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreService"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public enum AppLicenseType
    {
        [EnumMember]
        TRIAL = 1,
        [EnumMember]
        STANDARD = 2,
        [EnumMember]
        PROFESSIONAL = 3,
        // Other names callers use for the same licence types.
        Evaluation = TRIAL,
        Standard = STANDARD,
        Professional = PROFESSIONAL
    }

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
        Object = 4
    }

    [DataContract(Name="MelroNoStoreErrorEnum", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreServiceService.DataContracts.Exceptions"), GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public enum MelroNoStoreErrorEnum
    {
        [EnumMember]
        InvalidAlvavelApplicationID = 0,
        [EnumMember]
        InvalidAlvavelActivationKey = 1,
        [EnumMember]
        KeyAlreadyActivated = 2,
        [EnumMember]
        UnknownErrorActivatingKey = 3,
        [EnumMember]
        UnknownServerError = 4,
        [EnumMember]
        AppAlreadyActivated = 5
    }

    [GeneratedCode("System.ServiceModel", "4.0.0.0"), ServiceContract(ConfigurationName="AppStoreService.IEONAppStoreService")]
    public interface IEONAppStoreService
    {
        [OperationContract(Action="http://tempuri.org/IEONAppStoreService/Login", ReplyAction="http://tempuri.org/IEONAppStoreService/LoginResponse")]
        bool Login(out UserData userInfoData, string userName, string password);

        [FaultContract(typeof(MelroNoStoreException), Action="http://tempuri.org/IEONAppStoreService/GetMelroNoInformationMelroNoStoreExceptionFault", Name="MelroNoStoreException", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreServiceService.DataContracts.Exceptions"), OperationContract(Action="http://tempuri.org/IEONAppStoreService/GetMelroNoInformation", ReplyAction="http://tempuri.org/IEONAppStoreService/GetMelroNoInformationResponse")]
        MelroNoInfo GetMelroNoInformation(int ApplicationID);

        [OperationContract(Action="http://tempuri.org/IEONAppStoreService/RetrieveApplicationLicense", ReplyAction="http://tempuri.org/IEONAppStoreService/RetrieveApplicationLicenseResponse")]
        MelroNoLicenseInformationCollection RetrieveApplicationLicense(EonInstalledAppsCollection installedapplications);
        [OperationContract(Action="http://tempuri.org/IEONAppStoreService/GetAlvavelAppsInfo", ReplyAction="http://tempuri.org/IEONAppStoreService/GetAlvavelAppsInfoResponse")]
        MelroNoInfoCollection GetAlvavelAppsInfo(int[] applicationIDlist);
        [OperationContract(Action="http://tempuri.org/IEONAppStoreService/ManualActivateApp", ReplyAction="http://tempuri.org/IEONAppStoreService/ManualActivateAppResponse"), FaultContract(typeof(MelroNoStoreException), Action="http://tempuri.org/IEONAppStoreService/ManualActivateAppMelroNoStoreExceptionFault", Name="MelroNoStoreException", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreServiceService.DataContracts.Exceptions")]
        MelroNoActivationInformation ManualActivateApp(string activationKey, int ApplicationID, string machineid, int userID);

        [OperationContract(Action="http://tempuri.org/IEONAppStoreService/AutoActivateApp", ReplyAction="http://tempuri.org/IEONAppStoreService/AutoActivateAppResponse"), FaultContract(typeof(MelroNoStoreException), Action="http://tempuri.org/IEONAppStoreService/AutoActivateAppMelroNoStoreExceptionFault", Name="MelroNoStoreException", Namespace="http://schemas.datacontract.org/2004/07/MelroNoStoreServiceService.DataContracts.Exceptions")]
        MelroNoActivationInformation AutoActivateApp(int ApplicationID, string machineid, int userID);
    }
}
