namespace KVMView
{
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
	internal sealed partial class ViewerSettings : global::System.Configuration.ApplicationSettingsBase
	{
		
		private static ViewerSettings defaultInstance = ((ViewerSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ViewerSettings())));
		
		public static ViewerSettings Default {
			get {
				return defaultInstance;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public int XLocation {
			get {
				return ((int)(this["XLocation"]));
			}
			set {
				this["XLocation"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public int YLocation {
			get {
				return ((int)(this["YLocation"]));
			}
			set {
				this["YLocation"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public int WindowHeight {
			get {
				return ((int)(this["WindowHeight"]));
			}
			set {
				this["WindowHeight"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public int WindowWidth {
			get {
				return ((int)(this["WindowWidth"]));
			}
			set {
				this["WindowWidth"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public int WindowState {
			get {
				return ((int)(this["WindowState"]));
			}
			set {
				this["WindowState"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("0")]
		public int ColorQuality {
			get {
				return ((int)(this["ColorQuality"]));
			}
			set {
				this["ColorQuality"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("False")]
		public bool FullScreen {
			get {
				return ((bool)(this["FullScreen"]));
			}
			set {
				this["FullScreen"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("True")]
		public bool Scale {
			get {
				return ((bool)(this["Scale"]));
			}
			set {
				this["Scale"] = value;
			}
		}
		
		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public global::System.Collections.Specialized.StringCollection Hosts {
			get {
				return ((global::System.Collections.Specialized.StringCollection)(this["Hosts"]));
			}
			set {
				this["Hosts"] = value;
			}
		}
	}
}
