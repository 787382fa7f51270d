using Microsoft.Win32;

namespace Torritix.AMTPlugin.Utils.XML
{
    /// <summary>
    /// A registry path split by SystemRegistry.ParseRegPath: the root's full name (for example
    /// HKEY_LOCAL_MACHINE), its hive, the key below the root (null when the path names the root
    /// only) and the value name.
    /// </summary>
    public struct RegistryLocation
    {
        public string Root;
        public RegistryHive Hive;
        public string Key;
        public string Value;
    }
}
