namespace Torritix.AMTPlugin.Utils.Properties {
    
    
    /// <summary>
    /// Messages that Settings/ProgramConfigData.cs shows when a setting is missing from the
    /// registry, and the execution interval in minutes.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The database connection string (DBConnString) is not set in the registry. The plug-in cannot start.")]
        public string Err_DBConnString {
            get {
                return ((string)(this["Err_DBConnString"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error")]
        public string Err_Error {
            get {
                return ((string)(this["Err_Error"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Warning")]
        public string Err_Warning {
            get {
                return ((string)(this["Err_Warning"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The log level (LogLevel) is not set in the registry. The default, Normal, is used.")]
        public string Err_LogLevel {
            get {
                return ((string)(this["Err_LogLevel"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The log location (LogLocation) is not set in the registry. The default location is used.")]
        public string Err_LogLocation {
            get {
                return ((string)(this["Err_LogLocation"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The product version (ProductVersion) is not set in the registry.")]
        public string Err_ProductVersion {
            get {
                return ((string)(this["Err_ProductVersion"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task history limit (TaskHistoryLimit) is not set in the registry. The default, 100, is used.")]
        public string Err_TaskHistoryLimit {
            get {
                return ((string)(this["Err_TaskHistoryLimit"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task queue refresh setting (TaskQueueRefresh) is not set in the registry. The default is used.")]
        public string Err_TaskQueueRefresh {
            get {
                return ((string)(this["Err_TaskQueueRefresh"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task scheduling setting (TaskSchedulingEnabled) is not set in the registry. Scheduling stays enabled.")]
        public string Err_TaskSchedulingEnabled {
            get {
                return ((string)(this["Err_TaskSchedulingEnabled"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The window height (WindowHeight) is not set in the registry. The default, 768, is used.")]
        public string Err_WindowHeight {
            get {
                return ((string)(this["Err_WindowHeight"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The window width (WindowWidth) is not set in the registry. The default, 1024, is used.")]
        public string Err_WindowWidth {
            get {
                return ((string)(this["Err_WindowWidth"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The window state (WindowState) is not set in the registry. The default, Normal, is used.")]
        public string Err_WindowState {
            get {
                return ((string)(this["Err_WindowState"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The data source setting (isSBS) is not set in the registry. The plug-in cannot start.")]
        public string Err_isSBS {
            get {
                return ((string)(this["Err_isSBS"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The plug-in selection mode (PluginSelectionMode) is not set in the registry. The default, Basic, is used.")]
        public string Err_PluginSelectionMode {
            get {
                return ((string)(this["Err_PluginSelectionMode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The data source type (DataSourceType) is not set in the registry. The plug-in cannot start.")]
        public string Err_DataSourceType {
            get {
                return ((string)(this["Err_DataSourceType"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The Kerberos setting (Kerberos) is not set in the registry. The plug-in cannot start.")]
        public string Err_Kerberos {
            get {
                return ((string)(this["Err_Kerberos"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The TLS setting (TLS) is not set in the registry. The plug-in cannot start.")]
        public string Err_TLS {
            get {
                return ((string)(this["Err_TLS"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int ExecutionInterval {
            get {
                return ((int)(this["ExecutionInterval"]));
            }
        }
    }
}
