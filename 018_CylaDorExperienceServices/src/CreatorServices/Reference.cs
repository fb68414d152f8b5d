namespace CylaDor.ExperienceServices.CreatorServices {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContentValidationExceptionEnum", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
    public enum ContentValidationExceptionEnum : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidContentID = 0,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlvavelMediaFormat", Namespace="http://schemas.datacontract.org/2004/07/CreatorService")]
    public enum EonMediaFormat : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Song = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Video = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Powerpoint = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Image = 4,
        
        // Other names callers use for the same formats.
        Audio = Song,
        
        PPTX = Powerpoint,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FileFormat", Namespace="http://schemas.datacontract.org/2004/07/CreatorService")]
    public enum FileFormat : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EOP = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EOZ = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EDZ = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EDP = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        _3DS = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MAX = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ENV = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EMZ = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Scene = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Prototype = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Eon = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Thumbnail = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Native = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnityAssetBundle = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EOS = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EonScene = 17,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PST = 18,
        
        // Other spellings callers use for the same formats.
        eop = EOP,
        
        Eoz = EOZ,
        
        Edz = EDZ,
        
        EON = Eon,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CreatorServices.ICreatorService")]
    public interface ICreatorService {

        [System.ServiceModel.FaultContractAttribute(typeof(CylaDor.ExperienceServices.CreatorServices.UserValidationException), Action="http://tempuri.org/ICreatorService/ValidateUserUserValidationExceptionFault", Name="UserValidationException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/ValidateUser", ReplyAction="http://tempuri.org/ICreatorService/ValidateUserResponse")]
        CylaDor.ExperienceServices.CreatorServices.UserData ValidateUser(string userEmail, string password, CylaDor.ExperienceServices.CreatorServices.DravaLio userloginInfo);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/ValidateUser", ReplyAction="http://tempuri.org/ICreatorService/ValidateUserResponse")]
        System.IAsyncResult BeginValidateUser(string userEmail, string password, CylaDor.ExperienceServices.CreatorServices.DravaLio userloginInfo, System.AsyncCallback callback, object asyncState);
        
        CylaDor.ExperienceServices.CreatorServices.UserData EndValidateUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/ValidateCreatorUser", ReplyAction="http://tempuri.org/ICreatorService/ValidateCreatorUserResponse")]
        bool ValidateCreatorUser(out bool isCreatorMemberExpired, out CylaDor.ExperienceServices.CreatorServices.UserData userInfoData, string userEmail, string password);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/ValidateCreatorUser", ReplyAction="http://tempuri.org/ICreatorService/ValidateCreatorUserResponse")]
        System.IAsyncResult BeginValidateCreatorUser(string userEmail, string password, System.AsyncCallback callback, object asyncState);
        
        bool EndValidateCreatorUser(out bool isCreatorMemberExpired, out CylaDor.ExperienceServices.CreatorServices.UserData userInfoData, System.IAsyncResult result);
        
        [System.ServiceModel.FaultContractAttribute(typeof(CylaDor.ExperienceServices.CreatorServices.UserValidationException), Action="http://tempuri.org/ICreatorService/ValidateUserSocialNetworkUserValidationExceptionFault", Name="UserValidationException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/ValidateUserSocialNetwork", ReplyAction="http://tempuri.org/ICreatorService/ValidateUserSocialNetworkResponse")]
        CylaDor.ExperienceServices.CreatorServices.UserData ValidateUserSocialNetwork(string userID, CylaDor.ExperienceServices.CreatorServices.DravaLio userloginInfo);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/ValidateUserSocialNetwork", ReplyAction="http://tempuri.org/ICreatorService/ValidateUserSocialNetworkResponse")]
        System.IAsyncResult BeginValidateUserSocialNetwork(string userID, CylaDor.ExperienceServices.CreatorServices.DravaLio userloginInfo, System.AsyncCallback callback, object asyncState);
        
        CylaDor.ExperienceServices.CreatorServices.UserData EndValidateUserSocialNetwork(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/RetrieveUserProfile", ReplyAction="http://tempuri.org/ICreatorService/RetrieveUserProfileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(CylaDor.ExperienceServices.CreatorServices.UserValidationException), Action="http://tempuri.org/ICreatorService/RetrieveUserProfileUserValidationExceptionFault" +
            "", Name="UserValidationException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
        bool RetrieveUserProfile(out CylaDor.ExperienceServices.CreatorServices.UserData userInfoData, string userEmail, string password);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/RetrieveUserProfile", ReplyAction="http://tempuri.org/ICreatorService/RetrieveUserProfileResponse")]
        System.IAsyncResult BeginRetrieveUserProfile(string userEmail, string password, System.AsyncCallback callback, object asyncState);
        
        bool EndRetrieveUserProfile(out CylaDor.ExperienceServices.CreatorServices.UserData userInfoData, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/HasColiseumStartMeetingLicense", ReplyAction="http://tempuri.org/ICreatorService/HasColiseumStartMeetingLicenseResponse")]
        bool HasColiseumStartMeetingLicense(int userID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/HasColiseumStartMeetingLicense", ReplyAction="http://tempuri.org/ICreatorService/HasColiseumStartMeetingLicenseResponse")]
        System.IAsyncResult BeginHasColiseumStartMeetingLicense(int userID, System.AsyncCallback callback, object asyncState);
        
        bool EndHasColiseumStartMeetingLicense(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/ActivateProductKey", ReplyAction="http://tempuri.org/ICreatorService/ActivateProductKeyResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(CylaDor.ExperienceServices.CreatorServices.LicenseActivationException), Action="http://tempuri.org/ICreatorService/ActivateProductKeyLicenseActivationExceptionFaul" +
            "t", Name="LicenseActivationException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
        void ActivateProductKey(string productKey, int userID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/ActivateProductKey", ReplyAction="http://tempuri.org/ICreatorService/ActivateProductKeyResponse")]
        System.IAsyncResult BeginActivateProductKey(string productKey, int userID, System.AsyncCallback callback, object asyncState);
        
        void EndActivateProductKey(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/CanLoadContent", ReplyAction="http://tempuri.org/ICreatorService/CanLoadContentResponse")]
        bool CanLoadContent(int userID, string machineid, int contentID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/CanLoadContent", ReplyAction="http://tempuri.org/ICreatorService/CanLoadContentResponse")]
        System.IAsyncResult BeginCanLoadContent(int userID, string machineid, int contentID, System.AsyncCallback callback, object asyncState);
        
        bool EndCanLoadContent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/IsContentOwner", ReplyAction="http://tempuri.org/ICreatorService/IsContentOwnerResponse")]
        bool IsContentOwner(int userID, int contentID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/IsContentOwner", ReplyAction="http://tempuri.org/ICreatorService/IsContentOwnerResponse")]
        System.IAsyncResult BeginIsContentOwner(int userID, int contentID, System.AsyncCallback callback, object asyncState);
        
        bool EndIsContentOwner(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/GetMyEopContent", ReplyAction="http://tempuri.org/ICreatorService/GetMyEopContentResponse")]
        CylaDor.ExperienceServices.CreatorServices.EonContentCollection GetMyEopContent(int userID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/GetMyEopContent", ReplyAction="http://tempuri.org/ICreatorService/GetMyEopContentResponse")]
        System.IAsyncResult BeginGetMyEopContent(int userID, System.AsyncCallback callback, object asyncState);
        
        CylaDor.ExperienceServices.CreatorServices.EonContentCollection EndGetMyEopContent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/GetContent", ReplyAction="http://tempuri.org/ICreatorService/GetContentResponse")]
        CylaDor.ExperienceServices.CreatorServices.EonContent GetContent(int contentID, CylaDor.ExperienceServices.CreatorServices.FileFormat fileType);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/GetContent", ReplyAction="http://tempuri.org/ICreatorService/GetContentResponse")]
        System.IAsyncResult BeginGetContent(int contentID, CylaDor.ExperienceServices.CreatorServices.FileFormat fileType, System.AsyncCallback callback, object asyncState);
        
        CylaDor.ExperienceServices.CreatorServices.EonContent EndGetContent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/GetCategoryList", ReplyAction="http://tempuri.org/ICreatorService/GetCategoryListResponse")]
        CylaDor.ExperienceServices.CreatorServices.EonCategoryCollection GetCategoryList();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/GetCategoryList", ReplyAction="http://tempuri.org/ICreatorService/GetCategoryListResponse")]
        System.IAsyncResult BeginGetCategoryList(System.AsyncCallback callback, object asyncState);
        
        CylaDor.ExperienceServices.CreatorServices.EonCategoryCollection EndGetCategoryList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Name="GetMusicListByALVAVEL", Action="http://tempuri.org/ICreatorService/GetMusicListByALVAVEL", ReplyAction="http://tempuri.org/ICreatorService/GetMusicListByALVAVELResponse")]
        CylaDor.ExperienceServices.CreatorServices.EonMediaCollection GetMusicListByEON(int categoryID);
        
        [System.ServiceModel.OperationContractAttribute(Name="GetMusicListByALVAVEL", AsyncPattern=true, Action="http://tempuri.org/ICreatorService/GetMusicListByALVAVEL", ReplyAction="http://tempuri.org/ICreatorService/GetMusicListByALVAVELResponse")]
        System.IAsyncResult BeginGetMusicListByEON(int categoryID, System.AsyncCallback callback, object asyncState);
        
        CylaDor.ExperienceServices.CreatorServices.EonMediaCollection EndGetMusicListByEON(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/GetVideoListByUser", ReplyAction="http://tempuri.org/ICreatorService/GetVideoListByUserResponse")]
        CylaDor.ExperienceServices.CreatorServices.EonMediaCollection GetVideoListByUser(int userID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/GetVideoListByUser", ReplyAction="http://tempuri.org/ICreatorService/GetVideoListByUserResponse")]
        System.IAsyncResult BeginGetVideoListByUser(int userID, System.AsyncCallback callback, object asyncState);
        
        CylaDor.ExperienceServices.CreatorServices.EonMediaCollection EndGetVideoListByUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/GetPowerpointListByUser", ReplyAction="http://tempuri.org/ICreatorService/GetPowerpointListByUserResponse")]
        CylaDor.ExperienceServices.CreatorServices.EonMediaCollection GetPowerpointListByUser(int userID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/GetPowerpointListByUser", ReplyAction="http://tempuri.org/ICreatorService/GetPowerpointListByUserResponse")]
        System.IAsyncResult BeginGetPowerpointListByUser(int userID, System.AsyncCallback callback, object asyncState);
        
        CylaDor.ExperienceServices.CreatorServices.EonMediaCollection EndGetPowerpointListByUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ICreatorService/IncreaseDownloadCount")]
        void IncreaseDownloadCount(int userID, int contentID);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/ICreatorService/IncreaseDownloadCount")]
        System.IAsyncResult BeginIncreaseDownloadCount(int userID, int contentID, System.AsyncCallback callback, object asyncState);
        
        void EndIncreaseDownloadCount(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/GetUserContent", ReplyAction="http://tempuri.org/ICreatorService/GetUserContentResponse")]
        CylaDor.ExperienceServices.CreatorServices.EonContentCollection GetUserContent(int userID, CylaDor.ExperienceServices.CreatorServices.FileFormat fileType);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/GetUserContent", ReplyAction="http://tempuri.org/ICreatorService/GetUserContentResponse")]
        System.IAsyncResult BeginGetUserContent(int userID, CylaDor.ExperienceServices.CreatorServices.FileFormat fileType, System.AsyncCallback callback, object asyncState);
        
        CylaDor.ExperienceServices.CreatorServices.EonContentCollection EndGetUserContent(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/UpdateContentVideoURL", ReplyAction="http://tempuri.org/ICreatorService/UpdateContentVideoURLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(CylaDor.ExperienceServices.CreatorServices.ContentOwnershipException), Action="http://tempuri.org/ICreatorService/UpdateContentVideoURLContentOwnershipExceptionFault" +
            "", Name="ContentOwnershipException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
        void UpdateContentVideoURL(int userID, int contentID, string VideoURL);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/UpdateContentVideoURL", ReplyAction="http://tempuri.org/ICreatorService/UpdateContentVideoURLResponse")]
        System.IAsyncResult BeginUpdateContentVideoURL(int userID, int contentID, string VideoURL, System.AsyncCallback callback, object asyncState);
        
        void EndUpdateContentVideoURL(System.IAsyncResult result);
        
        [System.ServiceModel.FaultContractAttribute(typeof(CylaDor.ExperienceServices.CreatorServices.ContentValidationException), Action="http://tempuri.org/ICreatorService/RetrieveSceneShareURLContentValidationExcept" +
            "ionFault", Name="ContentValidationException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
        [System.ServiceModel.FaultContractAttribute(typeof(CylaDor.ExperienceServices.CreatorServices.UserValidationException), Action="http://tempuri.org/ICreatorService/RetrieveSceneShareURLUserValidationExceptionFault" +
            "", Name="UserValidationException", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/RetrieveSceneShareURL", ReplyAction="http://tempuri.org/ICreatorService/RetrieveSceneShareURLResponse")]
        string RetrieveSceneShareURL(int userID, int contentID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/RetrieveSceneShareURL", ReplyAction="http://tempuri.org/ICreatorService/RetrieveSceneShareURLResponse")]
        System.IAsyncResult BeginRetrieveSceneShareURL(int userID, int contentID, System.AsyncCallback callback, object asyncState);
        
        string EndRetrieveSceneShareURL(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/SendUserActivationEmail", ReplyAction="http://tempuri.org/ICreatorService/SendUserActivationEmailResponse")]
        bool SendUserActivationEmail(string userEmail);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/SendUserActivationEmail", ReplyAction="http://tempuri.org/ICreatorService/SendUserActivationEmailResponse")]
        System.IAsyncResult BeginSendUserActivationEmail(string userEmail, System.AsyncCallback callback, object asyncState);
        
        bool EndSendUserActivationEmail(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICreatorService/SignLicenseMessage", ReplyAction="http://tempuri.org/ICreatorService/SignLicenseMessageResponse")]
        string SignLicenseMessage(string licensemessage);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ICreatorService/SignLicenseMessage", ReplyAction="http://tempuri.org/ICreatorService/SignLicenseMessageResponse")]
        System.IAsyncResult BeginSignLicenseMessage(string licensemessage, System.AsyncCallback callback, object asyncState);
        
        string EndSignLicenseMessage(System.IAsyncResult result);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseActivationErrorEnum", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
    public enum LicenseActivationErrorEnum : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidProductKey = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProductKeyActivated = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InternalError = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UserValidationExceptionEnum", Namespace="http://schemas.datacontract.org/2004/07/CreatorService.DataContracts.Exceptions")]
    public enum UserValidationExceptionEnum : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidUserNamePassword = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidSoftwareVersion = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidUserID = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserNotActivated = 3,
        
        // Other names callers use for the same codes.
        InvalidUserFault = InvalidUserNamePassword,
        
        WRONG_CONFIRMATION_PASSWORD = InvalidUserNamePassword,
        
        CreatorVersionObsoleteFault = InvalidSoftwareVersion,
        
        VERSION_CONTROL = InvalidSoftwareVersion,
        
        NeedActivationFault = UserNotActivated,
        
        ACTIVATION_ERROR = UserNotActivated,
    }
}

namespace CylaDor.ExperienceServices.SupportService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SupportService.ISupportService")]
    public interface ISupportService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISupportService/UploadBugReport", ReplyAction="http://tempuri.org/ISupportService/UploadBugReportResponse")]
        CylaDor.ExperienceServices.SupportService.SupportUploadReplyMessage UploadBugReport(CylaDor.ExperienceServices.SupportService.SupportUploadMessage request);
    }
}

namespace CylaDor.ExperienceServices.UploadService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ColiseumType", Namespace="http://schemas.datacontract.org/2004/07/CreatorService")]
    public enum ColiseumType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Space = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Scene = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Object = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Prototype_Component = 5,
        
        // Other name callers use for Scene.
        EON_SCENE = Scene,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlvavelMediaFormat", Namespace="http://schemas.datacontract.org/2004/07/CreatorService")]
    public enum EonMediaFormat : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Song = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Video = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Powerpoint = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Image = 4,
        
        // Other names callers use for the same formats.
        Audio = Song,
        
        PPTX = Powerpoint,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FileFormat", Namespace="http://schemas.datacontract.org/2004/07/CreatorService")]
    public enum FileFormat : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EOP = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EOZ = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EDZ = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EDP = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        _3DS = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MAX = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ENV = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EMZ = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EMP = 9,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UploadService.IFileTransferService")]
    public interface IFileTransferService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/UploadCreatorContent", ReplyAction="http://tempuri.org/IFileTransferService/UploadCreatorContentResponse")]
        CylaDor.ExperienceServices.UploadService.CreatorContentUploadReplyMessage UploadCreatorContent(CylaDor.ExperienceServices.UploadService.CreatorContentUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/OverwriteCreatorContent", ReplyAction="http://tempuri.org/IFileTransferService/OverwriteCreatorContentResponse")]
        CylaDor.ExperienceServices.UploadService.CreatorContentOverwriteReplyMessage OverwriteCreatorContent(CylaDor.ExperienceServices.UploadService.CreatorContentUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/UploadMedia", ReplyAction="http://tempuri.org/IFileTransferService/UploadMediaResponse")]
        CylaDor.ExperienceServices.UploadService.MediaUploadReplyMessage UploadMedia(CylaDor.ExperienceServices.UploadService.MediaUploadMessage request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransferService/UploadAlvavelContent", ReplyAction="http://tempuri.org/IFileTransferService/UploadAlvavelContentResponse")]
        CylaDor.ExperienceServices.UploadService.AlvavelContentUploadReplyMessage UploadAlvavelContent(CylaDor.ExperienceServices.UploadService.AlvavelContentUploadMessage request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrivacySettingType", Namespace="http://schemas.datacontract.org/2004/07/CreatorService")]
    public enum PrivacySettingType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Public = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Private = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ShareLink = 3,
        
        // Other names callers use for the same settings.
        MEMBER = Public,
        
        PRIVATE = Private,
        
        SHARED = ShareLink,
        
        Shared = ShareLink,
    }
}
