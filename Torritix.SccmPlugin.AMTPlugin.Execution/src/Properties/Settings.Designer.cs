namespace Torritix.SccmPlugin.AMTPlugin.Execution.Properties
{
    using System.Runtime.CompilerServices;
    using System.Diagnostics;
    using System.Configuration;
    using System.CodeDom.Compiler;

    [CompilerGenerated, GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0"), DebuggerNonUserCode]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings) Synchronized(new Settings());

        public static Settings Default
        {
            [DebuggerNonUserCode]
            get
            {
                return defaultInstance;
            }
        }

        [DebuggerNonUserCode, DefaultSettingValue("64000000"), UserScopedSetting]
        public ulong MIN_HDD_SIZE
        {
            [DebuggerNonUserCode]
            get
            {
                return (ulong) this["MIN_HDD_SIZE"];
            }
            [DebuggerNonUserCode]
            set
            {
                this["MIN_HDD_SIZE"] = value;
            }
        }

        [DefaultSettingValue("3000"), DebuggerNonUserCode, UserScopedSetting]
        public int POWER_CYCLE_DELAY
        {
            [DebuggerNonUserCode]
            get
            {
                return (int) this["POWER_CYCLE_DELAY"];
            }
            [DebuggerNonUserCode]
            set
            {
                this["POWER_CYCLE_DELAY"] = value;
            }
        }
    }
}
