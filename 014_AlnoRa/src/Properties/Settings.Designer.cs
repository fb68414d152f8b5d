namespace AlnoRa.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://portal.example")]
        public string EonExpWebUrl {
            get {
                return ((string)(this["EonExpWebUrl"]));
            }
            set {
                this["EonExpWebUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://portal.example/store")]
        public string EONStoreURL {
            get {
                return ((string)(this["EONStoreURL"]));
            }
            set {
                this["EONStoreURL"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.example")]
        public string ObdaTecWebUrl {
            get {
                return ((string)(this["ObdaTecWebUrl"]));
            }
            set {
                this["ObdaTecWebUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://portal.example/signup")]
        public string SignUpLink {
            get {
                return ((string)(this["SignUpLink"]));
            }
            set {
                this["SignUpLink"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://portal.example/forgotpassword")]
        public string ForgotPasswordLink {
            get {
                return ((string)(this["ForgotPasswordLink"]));
            }
            set {
                this["ForgotPasswordLink"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CacheUserName {
            get {
                return ((string)(this["CacheUserName"]));
            }
            set {
                this["CacheUserName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CacheProtectedPassword {
            get {
                return ((string)(this["CacheProtectedPassword"]));
            }
            set {
                this["CacheProtectedPassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowStartupDialog {
            get {
                return ((bool)(this["ShowStartupDialog"]));
            }
            set {
                this["ShowStartupDialog"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowScalingDialog {
            get {
                return ((bool)(this["ShowScalingDialog"]));
            }
            set {
                this["ShowScalingDialog"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SwapEyeState {
            get {
                return ((bool)(this["SwapEyeState"]));
            }
            set {
                this["SwapEyeState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckForUpdateStartUp {
            get {
                return ((bool)(this["CheckForUpdateStartUp"]));
            }
            set {
                this["CheckForUpdateStartUp"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://downloads.example/alnora/creatorupdate.xml")]
        public string ProductUpdateLink {
            get {
                return ((string)(this["ProductUpdateLink"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://downloads.example/alnora/creatorchecksum.txt")]
        public string UpdateChecksumURL {
            get {
                return ((string)(this["UpdateChecksumURL"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowMessage {
            get {
                return ((bool)(this["ShowMessage"]));
            }
            set {
                this["ShowMessage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFullScreenConfirmationDialog {
            get {
                return ((bool)(this["ShowFullScreenConfirmationDialog"]));
            }
            set {
                this["ShowFullScreenConfirmationDialog"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GoFullScreenWhenInRunMode {
            get {
                return ((bool)(this["GoFullScreenWhenInRunMode"]));
            }
            set {
                this["GoFullScreenWhenInRunMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveLicenseToCache {
            get {
                return ((bool)(this["SaveLicenseToCache"]));
            }
            set {
                this["SaveLicenseToCache"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowSetDefaulLocationNotification {
            get {
                return ((bool)(this["ShowSetDefaulLocationNotification"]));
            }
            set {
                this["ShowSetDefaulLocationNotification"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MessageAddedContentToDownloadQueue {
            get {
                return ((bool)(this["MessageAddedContentToDownloadQueue"]));
            }
            set {
                this["MessageAddedContentToDownloadQueue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MessageContentStillDownloading {
            get {
                return ((bool)(this["MessageContentStillDownloading"]));
            }
            set {
                this["MessageContentStillDownloading"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool MessageContentAlreadyinMyLibrary {
            get {
                return ((bool)(this["MessageContentAlreadyinMyLibrary"]));
            }
            set {
                this["MessageContentAlreadyinMyLibrary"] = value;
            }
        }
    }
}
