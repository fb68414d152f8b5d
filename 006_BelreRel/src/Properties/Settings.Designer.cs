namespace BelreRel.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://downloads.example/belrerel/eepupdate.xml")]
        public string ProductUpdateLink {
            get {
                return ((string)(this["ProductUpdateLink"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckForUpdateStartUp {
            get {
                return ((bool)(this["CheckForUpdateStartUp"]));
            }
            set {
                this["CheckForUpdateStartUp"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://downloads.example/belrerel/eepchecksum.txt")]
        public string UpdateChecksumURL {
            get {
                return ((string)(this["UpdateChecksumURL"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CacheUserName {
            get {
                return ((string)(this["CacheUserName"]));
            }
            set {
                this["CacheUserName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CacheProtectedPassword {
            get {
                return ((string)(this["CacheProtectedPassword"]));
            }
            set {
                this["CacheProtectedPassword"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://portal.example")]
        public string AlvavelExpWebUrl {
            get {
                return ((string)(this["AlvavelExpWebUrl"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://downloads.example/ibenchmobile/AlvavelIbenchPrototypeViewer.edz")]
        public string AlvavelIbenchMobileViewerURL {
            get {
                return ((string)(this["AlvavelIbenchMobileViewerURL"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://downloads.example/ibenchmobile/IbenchMobileEosViewer.edz")]
        public string IbenchMobileEosViewerUrl {
            get {
                return ((string)(this["IbenchMobileEosViewerUrl"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://downloads.example/ibenchmobile/IdeskPrototypeViewer.edz")]
        public string IdeskViewerURL {
            get {
                return ((string)(this["IdeskViewerURL"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://downloads.example/ibenchmobile/IdeskEosViewer.edz")]
        public string IdeskEosViewerUrl {
            get {
                return ((string)(this["IdeskEosViewerUrl"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SwapEyeState {
            get {
                return ((bool)(this["SwapEyeState"]));
            }
            set {
                this["SwapEyeState"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowIcubeWarning {
            get {
                return ((bool)(this["ShowIcubeWarning"]));
            }
            set {
                this["ShowIcubeWarning"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsIcubeModeActivated {
            get {
                return ((bool)(this["IsIcubeModeActivated"]));
            }
            set {
                this["IsIcubeModeActivated"] = value;
            }
        }
    }
}
