namespace CylaDor.ExperienceServices.UploadService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlvavelMedia", Namespace="http://schemas.datacontract.org/2004/07/CreatorService")]
    [System.SerializableAttribute()]
    public partial class EonMedia : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CylaDor.ExperienceServices.UploadService.EonCategoryCollection CategoriesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateModifiedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long FileSizeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CylaDor.ExperienceServices.UploadService.EonMediaFormat MediaFormatField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MediaNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MediaURLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ThumbnailURLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UserIDField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CylaDor.ExperienceServices.UploadService.EonCategoryCollection Categories {
            get {
                return this.CategoriesField;
            }
            set {
                if ((object.ReferenceEquals(this.CategoriesField, value) != true)) {
                    this.CategoriesField = value;
                    this.RaisePropertyChanged("Categories");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DateModified {
            get {
                return this.DateModifiedField;
            }
            set {
                if ((this.DateModifiedField.Equals(value) != true)) {
                    this.DateModifiedField = value;
                    this.RaisePropertyChanged("DateModified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long FileSize {
            get {
                return this.FileSizeField;
            }
            set {
                if ((this.FileSizeField.Equals(value) != true)) {
                    this.FileSizeField = value;
                    this.RaisePropertyChanged("FileSize");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ID {
            get {
                return this.IDField;
            }
            set {
                if ((this.IDField.Equals(value) != true)) {
                    this.IDField = value;
                    this.RaisePropertyChanged("ID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CylaDor.ExperienceServices.UploadService.EonMediaFormat MediaFormat {
            get {
                return this.MediaFormatField;
            }
            set {
                if ((this.MediaFormatField.Equals(value) != true)) {
                    this.MediaFormatField = value;
                    this.RaisePropertyChanged("MediaFormat");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MediaName {
            get {
                return this.MediaNameField;
            }
            set {
                if ((object.ReferenceEquals(this.MediaNameField, value) != true)) {
                    this.MediaNameField = value;
                    this.RaisePropertyChanged("MediaName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MediaURL {
            get {
                return this.MediaURLField;
            }
            set {
                if ((object.ReferenceEquals(this.MediaURLField, value) != true)) {
                    this.MediaURLField = value;
                    this.RaisePropertyChanged("MediaURL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ThumbnailURL {
            get {
                return this.ThumbnailURLField;
            }
            set {
                if ((object.ReferenceEquals(this.ThumbnailURLField, value) != true)) {
                    this.ThumbnailURLField = value;
                    this.RaisePropertyChanged("ThumbnailURL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UserID {
            get {
                return this.UserIDField;
            }
            set {
                if ((this.UserIDField.Equals(value) != true)) {
                    this.UserIDField = value;
                    this.RaisePropertyChanged("UserID");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                do {
                    propertyChanged2 = propertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler propertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Combine(propertyChanged2, value)));
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, propertyChanged3, propertyChanged2);
                }
                    while ((object)propertyChanged != (object)propertyChanged2);
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                do {
                    propertyChanged2 = propertyChanged;
                    System.ComponentModel.PropertyChangedEventHandler propertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(global::System.Delegate.Remove(propertyChanged2, value)));
                    propertyChanged = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, propertyChanged3, propertyChanged2);
                }
                    while ((object)propertyChanged != (object)propertyChanged2);
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}


namespace CylaDor.ExperienceServices.UploadService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreatorContentUploadMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CreatorContentUploadMessage {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public CylaDor.ExperienceServices.UploadService.AlnoRaContent ContentMetadata;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream ContentFileStream;
        
        public CreatorContentUploadMessage() {
        }
        
        public CreatorContentUploadMessage(CylaDor.ExperienceServices.UploadService.AlnoRaContent ContentMetadata, System.IO.Stream ContentFileStream) {
            this.ContentMetadata = ContentMetadata;
            this.ContentFileStream = ContentFileStream;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MediaUploadMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class MediaUploadMessage {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public CylaDor.ExperienceServices.UploadService.EonMedia MediaMetadata;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream MediaFileByteStream;
        
        public MediaUploadMessage() {
        }
        
        public MediaUploadMessage(CylaDor.ExperienceServices.UploadService.EonMedia MediaMetadata, System.IO.Stream MediaFileByteStream) {
            this.MediaMetadata = MediaMetadata;
            this.MediaFileByteStream = MediaFileByteStream;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MediaUploadReplyMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class MediaUploadReplyMessage {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public bool IsSuccess;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int MediaID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string MediaURL;
        
        public MediaUploadReplyMessage() {
        }
        
        public MediaUploadReplyMessage(bool IsSuccess, int MediaID, string MediaURL) {
            this.IsSuccess = IsSuccess;
            this.MediaID = MediaID;
            this.MediaURL = MediaURL;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AlvavelContentUploadMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class AlvavelContentUploadMessage {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public CylaDor.ExperienceServices.UploadService.EonContent AlvavelContentMetadata;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream ContentFileStream;
        
        public AlvavelContentUploadMessage() {
        }
        
        public AlvavelContentUploadMessage(CylaDor.ExperienceServices.UploadService.EonContent AlvavelContentMetadata, System.IO.Stream ContentFileStream) {
            this.AlvavelContentMetadata = AlvavelContentMetadata;
            this.ContentFileStream = ContentFileStream;
        }
    }



    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FileTransferServiceClient : System.ServiceModel.ClientBase<CylaDor.ExperienceServices.UploadService.IFileTransferService>, CylaDor.ExperienceServices.UploadService.IFileTransferService {
        
        public FileTransferServiceClient() : 
                base(CylaDor.ExperienceServices.Configurations.ServiceBinding(true), CylaDor.ExperienceServices.Configurations.ServiceAddress("FileTransferService.svc")) {
        }
        
        public FileTransferServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CylaDor.ExperienceServices.UploadService.CreatorContentUploadReplyMessage CylaDor.ExperienceServices.UploadService.IFileTransferService.UploadCreatorContent(CylaDor.ExperienceServices.UploadService.CreatorContentUploadMessage request) {
            return base.Channel.UploadCreatorContent(request);
        }
        
        public bool UploadCreatorContent(CylaDor.ExperienceServices.UploadService.AlnoRaContent ContentMetadata, System.IO.Stream ContentFileStream, out int CreatorContentID, out string PortalShareURL) {
            CylaDor.ExperienceServices.UploadService.CreatorContentUploadMessage inValue = new CylaDor.ExperienceServices.UploadService.CreatorContentUploadMessage();
            inValue.ContentMetadata = ContentMetadata;
            inValue.ContentFileStream = ContentFileStream;
            CylaDor.ExperienceServices.UploadService.CreatorContentUploadReplyMessage retVal = ((CylaDor.ExperienceServices.UploadService.IFileTransferService)(this)).UploadCreatorContent(inValue);
            CreatorContentID = retVal.CreatorContentID;
            PortalShareURL = retVal.PortalShareURL;
            return retVal.IsSuccess;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CylaDor.ExperienceServices.UploadService.CreatorContentOverwriteReplyMessage CylaDor.ExperienceServices.UploadService.IFileTransferService.OverwriteCreatorContent(CylaDor.ExperienceServices.UploadService.CreatorContentUploadMessage request) {
            return base.Channel.OverwriteCreatorContent(request);
        }

        public bool OverwriteCreatorContent(CylaDor.ExperienceServices.UploadService.AlnoRaContent ContentMetadata, System.IO.Stream ContentFileStream, out string PortalShareURL) {
            CylaDor.ExperienceServices.UploadService.CreatorContentUploadMessage inValue = new CylaDor.ExperienceServices.UploadService.CreatorContentUploadMessage();
            inValue.ContentMetadata = ContentMetadata;
            inValue.ContentFileStream = ContentFileStream;
            CylaDor.ExperienceServices.UploadService.CreatorContentOverwriteReplyMessage retVal = ((CylaDor.ExperienceServices.UploadService.IFileTransferService)(this)).OverwriteCreatorContent(inValue);
            PortalShareURL = retVal.PortalShareURL;
            return retVal.IsSuccess;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CylaDor.ExperienceServices.UploadService.MediaUploadReplyMessage CylaDor.ExperienceServices.UploadService.IFileTransferService.UploadMedia(CylaDor.ExperienceServices.UploadService.MediaUploadMessage request) {
            return base.Channel.UploadMedia(request);
        }
        
        public bool UploadMedia(CylaDor.ExperienceServices.UploadService.EonMedia MediaMetadata, System.IO.Stream MediaFileByteStream, out int MediaID, out string MediaURL) {
            CylaDor.ExperienceServices.UploadService.MediaUploadMessage inValue = new CylaDor.ExperienceServices.UploadService.MediaUploadMessage();
            inValue.MediaMetadata = MediaMetadata;
            inValue.MediaFileByteStream = MediaFileByteStream;
            CylaDor.ExperienceServices.UploadService.MediaUploadReplyMessage retVal = ((CylaDor.ExperienceServices.UploadService.IFileTransferService)(this)).UploadMedia(inValue);
            MediaID = retVal.MediaID;
            MediaURL = retVal.MediaURL;
            return retVal.IsSuccess;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CylaDor.ExperienceServices.UploadService.AlvavelContentUploadReplyMessage CylaDor.ExperienceServices.UploadService.IFileTransferService.UploadAlvavelContent(CylaDor.ExperienceServices.UploadService.AlvavelContentUploadMessage request) {
            return base.Channel.UploadAlvavelContent(request);
        }

        public bool UploadAlvavelContent(CylaDor.ExperienceServices.UploadService.EonContent AlvavelContentMetadata, System.IO.Stream ContentFileStream, out int ContentID, out string PortalShareURL) {
            CylaDor.ExperienceServices.UploadService.AlvavelContentUploadMessage inValue = new CylaDor.ExperienceServices.UploadService.AlvavelContentUploadMessage();
            inValue.AlvavelContentMetadata = AlvavelContentMetadata;
            inValue.ContentFileStream = ContentFileStream;
            CylaDor.ExperienceServices.UploadService.AlvavelContentUploadReplyMessage retVal = ((CylaDor.ExperienceServices.UploadService.IFileTransferService)(this)).UploadAlvavelContent(inValue);
            ContentID = retVal.ContentID;
            PortalShareURL = retVal.PortalShareURL;
            return retVal.IsSuccess;
        }
    }
}
