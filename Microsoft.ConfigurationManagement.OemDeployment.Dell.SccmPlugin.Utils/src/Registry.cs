/*
 * Reads and writes string and DWORD registry values, either at a given root and key or at the
 * application or user location chosen by RegSettingType. Those hive and key names come from
 * Resources strings. Reads go through IntegrationKitUtilities' safe getters and fall back to the
 * caller's default. Writes go through Microsoft.Win32.Registry.SetValue on the joined key path.
 */
using System;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.Win32;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils.Properties;
namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public static class Registry
    {
        /// <summary>
        /// Any RegSettingType other than AppSetting or UserSetting throws NotImplementedException.
        /// </summary>
        public static T GetValue<T>(RegSettingType type, string valName, T valueNotFound)
        {
            switch (type)
            {
                case RegSettingType.AppSetting:
                    return Registry.GetValue<T>(Resources.Registry_BaseVendorHive, Resources.Registry_BaseVendorKey, valName, valueNotFound);
                case RegSettingType.UserSetting:
                    return Registry.GetValue<T>(Resources.Registry_UserDataHive, Resources.Registry_UserDataKey, valName, valueNotFound);
                default:
                    throw new NotImplementedException(type.ToString() + " has not been implemented yet.");
            }
        }

        public static T GetValue<T>(string root, string keyName, string valName, T valueNotFound)
        {
            // Only string and int are supported. The default is kept when the string getter
            // returns null or the DWORD getter returns -1, so a value read back as -1 is also
            // treated as missing.
            object obj = valueNotFound;
            if (typeof(T) == typeof(string))
            {
                string registryStringValue = IntegrationKitUtilities.GetSafeRegistryStringValue(root, keyName, valName);
                if (registryStringValue != null)
                    obj = registryStringValue;
            }
            else if (typeof(T) == typeof(int))
            {
                int registryDwordValue = IntegrationKitUtilities.GetSafeRegistryDwordValue(root, keyName, valName);
                if (registryDwordValue != -1)
                    obj = registryDwordValue;
            }
            else
                throw new NotImplementedException(string.Format("Data type {0} currently not supported", typeof(T)));
            // Holding the result as object lets one cast back to T serve both branches; for int it
            // unboxes the stored value.
            return (T)obj;
        }

        public static void SetValue<T>(RegSettingType type, string valName, T value)
        {
            switch (type)
            {
                case RegSettingType.AppSetting:
                    Registry.SetValue<T>(Resources.Registry_BaseVendorHive, Resources.Registry_BaseVendorKey, valName, value);
                    break;
                case RegSettingType.UserSetting:
                    Registry.SetValue<T>(Resources.Registry_UserDataHive, Resources.Registry_UserDataKey, valName, value);
                    break;
                default:
                    throw new NotImplementedException(type.ToString() + " has not been implemented yet.");
            }
        }

        /// <summary>
        /// Example: root 'HKEY_CURRENT_USER' and key 'Software\X' give
        /// 'HKEY_CURRENT_USER\Software\X'. The framework call creates a missing key and throws if
        /// the root is not a valid hive name. Types other than string and int use
        /// RegistryValueKind.Unknown, which lets the registry choose a kind from the value's
        /// runtime type.
        /// </summary>
        public static void SetValue<T>(string root, string keyName, string valName, T value)
        {
            string fullKeyName = string.Format("{0}\\{1}", root, keyName);
            // The full name is needed because this class, also named Registry, hides
            // Microsoft.Win32.Registry inside this namespace.
            if (typeof(T) == typeof(string))
                Microsoft.Win32.Registry.SetValue(fullKeyName, valName, value, RegistryValueKind.String);
            else if (typeof(T) == typeof(int))
                Microsoft.Win32.Registry.SetValue(fullKeyName, valName, value, RegistryValueKind.DWord);
            else
                Microsoft.Win32.Registry.SetValue(fullKeyName, valName, value, RegistryValueKind.Unknown);
        }
    }
}
