namespace Torritix.AMTPlugin.Execution.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Torritix\\AMTPlugin")]
        public string AppDataSubDir {
            get {
                return ((string)(this["AppDataSubDir"]));
            }
            set {
                this["AppDataSubDir"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("64000000")]
        public ulong MIN_HDD_SIZE {
            get {
                return ((ulong)(this["MIN_HDD_SIZE"]));
            }
            set {
                this["MIN_HDD_SIZE"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int WaitForPowerOnSleepPeriodPerAttempt {
            get {
                return ((int)(this["WaitForPowerOnSleepPeriodPerAttempt"]));
            }
            set {
                this["WaitForPowerOnSleepPeriodPerAttempt"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int WaitForPowerOnTimeoutPeriod {
            get {
                return ((int)(this["WaitForPowerOnTimeoutPeriod"]));
            }
            set {
                this["WaitForPowerOnTimeoutPeriod"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int WaitForResumeSleepPeriod {
            get {
                return ((int)(this["WaitForResumeSleepPeriod"]));
            }
            set {
                this["WaitForResumeSleepPeriod"] = value;
            }
        }
    }
}
