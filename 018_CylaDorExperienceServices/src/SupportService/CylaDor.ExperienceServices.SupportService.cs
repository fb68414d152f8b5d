namespace CylaDor.ExperienceServices.SupportService
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    [DebuggerStepThrough, GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DataContract(Name="Issueinformation", Namespace="http://schemas.datacontract.org/2004/07/CreatorUploadService")]
    [Serializable]
    public class Issueinformation : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private machineinfoobject[] displayconfiginfoField;
        [OptionalField]
        private string issuedescriptionField;
        [OptionalField]
        private machineinfoobject[] memoryinfoField;
        [OptionalField]
        private machineinfoobject[] networkconfiginfoField;
        [OptionalField]
        private machineinfoobject[] operatingsysteminfoField;
        [OptionalField]
        private machineinfoobject[] processorinfoField;
        [OptionalField]
        private string useremailField;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMember]
        public machineinfoobject[] displayconfiginfo
        {
            get
            {
                return this.displayconfiginfoField;
            }
            set
            {
                if (!object.ReferenceEquals(this.displayconfiginfoField, value))
                {
                    this.displayconfiginfoField = value;
                    this.RaisePropertyChanged("displayconfiginfo");
                }
            }
        }

        [DataMember]
        public string issuedescription
        {
            get
            {
                return this.issuedescriptionField;
            }
            set
            {
                if (!object.ReferenceEquals(this.issuedescriptionField, value))
                {
                    this.issuedescriptionField = value;
                    this.RaisePropertyChanged("issuedescription");
                }
            }
        }

        [DataMember]
        public machineinfoobject[] memoryinfo
        {
            get
            {
                return this.memoryinfoField;
            }
            set
            {
                if (!object.ReferenceEquals(this.memoryinfoField, value))
                {
                    this.memoryinfoField = value;
                    this.RaisePropertyChanged("memoryinfo");
                }
            }
        }

        [DataMember]
        public machineinfoobject[] networkconfiginfo
        {
            get
            {
                return this.networkconfiginfoField;
            }
            set
            {
                if (!object.ReferenceEquals(this.networkconfiginfoField, value))
                {
                    this.networkconfiginfoField = value;
                    this.RaisePropertyChanged("networkconfiginfo");
                }
            }
        }

        [DataMember]
        public machineinfoobject[] operatingsysteminfo
        {
            get
            {
                return this.operatingsysteminfoField;
            }
            set
            {
                if (!object.ReferenceEquals(this.operatingsysteminfoField, value))
                {
                    this.operatingsysteminfoField = value;
                    this.RaisePropertyChanged("operatingsysteminfo");
                }
            }
        }

        [DataMember]
        public machineinfoobject[] processorinfo
        {
            get
            {
                return this.processorinfoField;
            }
            set
            {
                if (!object.ReferenceEquals(this.processorinfoField, value))
                {
                    this.processorinfoField = value;
                    this.RaisePropertyChanged("processorinfo");
                }
            }
        }

        [DataMember]
        public string useremail
        {
            get
            {
                return this.useremailField;
            }
            set
            {
                if (!object.ReferenceEquals(this.useremailField, value))
                {
                    this.useremailField = value;
                    this.RaisePropertyChanged("useremail");
                }
            }
        }
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0"), DataContract(Name="machineinfoobject", Namespace="http://schemas.datacontract.org/2004/07/CreatorUploadService"), DebuggerStepThrough, Serializable]
    public class machineinfoobject : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;
        [OptionalField]
        private string NameField;
        [OptionalField]
        private Dictionary<string, string> propertiesField;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                if (!object.ReferenceEquals(this.NameField, value))
                {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMember]
        public Dictionary<string, string> properties
        {
            get
            {
                return this.propertiesField;
            }
            set
            {
                if (!object.ReferenceEquals(this.propertiesField, value))
                {
                    this.propertiesField = value;
                    this.RaisePropertyChanged("properties");
                }
            }
        }
    }

    [DebuggerStepThrough, EditorBrowsable(EditorBrowsableState.Advanced), GeneratedCode("System.ServiceModel", "4.0.0.0"), MessageContract(WrapperName="SupportUploadMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SupportUploadMessage
    {
        [MessageHeader(Namespace="http://tempuri.org/")]
        public Issueinformation issueinformation;
        [MessageBodyMember(Namespace="http://tempuri.org/", Order=0)]
        public Stream bugreportfile;

        public SupportUploadMessage()
        {
        }

        public SupportUploadMessage(Issueinformation issueinformation, Stream bugreportfile)
        {
            this.issueinformation = issueinformation;
            this.bugreportfile = bugreportfile;
        }
    }

    [DebuggerStepThrough, MessageContract(WrapperName="SupportUploadReplyMessage", WrapperNamespace="http://tempuri.org/", IsWrapped=true), GeneratedCode("System.ServiceModel", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Advanced)]
    public class SupportUploadReplyMessage
    {
        [MessageHeader(Namespace="http://tempuri.org/")]
        public bool IsSuccess;

        public SupportUploadReplyMessage()
        {
        }

        public SupportUploadReplyMessage(bool IsSuccess)
        {
            this.IsSuccess = IsSuccess;
        }
    }

    [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class SupportServiceClient : ClientBase<ISupportService>, ISupportService
    {
        public SupportServiceClient() : base(Configurations.ServiceBinding(true), Configurations.ServiceAddress("SupportService.svc"))
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        SupportUploadReplyMessage ISupportService.UploadBugReport(SupportUploadMessage request)
        {
            return base.Channel.UploadBugReport(request);
        }

        public bool UploadBugReport(Issueinformation issueinformation, Stream bugreportfile)
        {
            SupportUploadMessage message = new SupportUploadMessage();
            message.issueinformation = issueinformation;
            message.bugreportfile = bugreportfile;
            return ((ISupportService) this).UploadBugReport(message).IsSuccess;
        }

        public SupportServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }
    }
}
