using System;
using System.Linq;
using Microsoft.Win32;

namespace InstallUtilDLL
{
    public class RegistryHelper
    {
        // Return the string type value of a registry key's value 
        private string ReadReg64(RegistryHive hive, string subKey, string keyName)
        {
            string registryKeyValue = string.Empty;
            RegistryKey baseRegKey64 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64);
            RegistryKey subKeyReg64 = baseRegKey64.OpenSubKey(subKey);
            if (subKeyReg64 != null)
            {
                try
                {
                    registryKeyValue = (string)subKeyReg64.GetValue(keyName.ToUpper());
                }
                catch (Exception)
                {
                }
            }

            return registryKeyValue;
        }

        // Read a string value from the 64 bit view of HKLM
        public string ReadRegistry(string KeyName, string subKey)
        {
            string registryKeyValue = string.Empty;

            if (Environment.Is64BitOperatingSystem)
            {
                if (IntPtr.Size == 8)
                {
                    // 64 bit only processcode
                    registryKeyValue = ReadReg64(RegistryHive.LocalMachine, subKey, KeyName);
                }
                else if (IntPtr.Size == 4)
                {
                    //32 bit active code : should respect wow64.
                    IntPtr oldValue = IntPtr.Zero;
                    bool isDisabled = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                    if (isDisabled)
                    {
                        registryKeyValue = ReadReg64(RegistryHive.LocalMachine, subKey, KeyName);
                        WOW64Helper.Wow64RevertWow64FsRedirection(oldValue);
                    }

                }
            }

            return registryKeyValue;
        }

        private void WriteReg64(RegistryHive hive, string valueName, string subKey, RegistryValueKind keyType, string registryKeyValue)
        {
            RegistryKey baseRegKey64 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64);
            RegistryKey subKeyReg64 = baseRegKey64.OpenSubKey(subKey, true);

            if (subKeyReg64 != null)
            {
                subKeyReg64.SetValue(valueName.Trim(), registryKeyValue, keyType);
            }
            else
            {
                subKeyReg64 = baseRegKey64.CreateSubKey(subKey);
                subKeyReg64.SetValue(valueName.Trim(), registryKeyValue, keyType);
            }
        }

        private void WriteReg32(RegistryHive hive, string valueName, string subKey, RegistryValueKind keyType, string registryKeyValue)
        {
            RegistryKey baseRegKey32 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32);
            RegistryKey subKeyReg32 = baseRegKey32.OpenSubKey(subKey, true);

            if (subKeyReg32 != null)
            {
                subKeyReg32.SetValue(valueName.Trim(), registryKeyValue, keyType);
            }
            else
            {
                subKeyReg32 = baseRegKey32.CreateSubKey(subKey);
                subKeyReg32.SetValue(valueName.Trim(), registryKeyValue, keyType);
            }
        }

        public void WriteRegistry(string KeyName, string subKey, string registryKeyValue, string dataType, bool writeToWOW6432Registry)
        {
            RegistryValueKind keyType = GetKeyType(dataType);

            if (Environment.Is64BitOperatingSystem)
            {
                if (IntPtr.Size == 8)
                {
                    // OS is 64 bit CLR loading lib is 64 bit
                    if (writeToWOW6432Registry)
                    {
                        WriteReg32(RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);
                    }
                    else
                    {
                        WriteReg64(RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);
                    }

                }
                else if (IntPtr.Size == 4)
                {
                    // OS is 64bit CLR loading lib is 32 bit
                    if (writeToWOW6432Registry)
                    {
                        WriteReg32(RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);
                    }
                    else
                    {
                        //32 bit active code : should respect wow64.
                        IntPtr oldValue = IntPtr.Zero;
                        bool isDisabled = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);

                        if (isDisabled)
                        {
                            WriteReg64(RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);

                            WOW64Helper.Wow64RevertWow64FsRedirection(oldValue);
                        }
                    }
                }
            }
            else
            {
                // IntPtr.Size == 4 OS is 32 bit CLR loading lib is 32 bit
                WriteReg32(RegistryHive.LocalMachine, subKey, KeyName, keyType, registryKeyValue);
            }
        }

        private RegistryValueKind GetKeyType(string dataType)
        {
            if (String.Equals(dataType.ToLower(), "int") ||
                String.Equals(dataType.ToLower(), "double") ||
                String.Equals(dataType.ToLower(), "bool"))
            {
                return RegistryValueKind.DWord;
            }
            else
            {
                return RegistryValueKind.String;
            }
        }

        private void DeleteRegistrySubKey32(RegistryHive hive, string subKeyName)
        {
            RegistryKey baseRegKey32 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32);
            baseRegKey32.DeleteSubKeyTree(subKeyName, false);
        }

        private void DeleteRegistrySubKey64(RegistryHive hive, string subKeyName)
        {
            RegistryKey baseRegKey64 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64);
            baseRegKey64.DeleteSubKeyTree(subKeyName, false);
        }

        public void DeleteRegistrySubKey(string subKey, string isKeyInWOW6432Registry)
        {
            bool deleteKeyInWOW6432Registry = (isKeyInWOW6432Registry == "Yes");

            if (Environment.Is64BitOperatingSystem)
            {
                if (IntPtr.Size == 8)
                {
                    if (deleteKeyInWOW6432Registry)
                    {
                        DeleteRegistrySubKey32(RegistryHive.LocalMachine, subKey);
                    }
                    else
                    {
                        DeleteRegistrySubKey64(RegistryHive.LocalMachine, subKey);
                    }
                }
                else if (IntPtr.Size == 4)
                {
                    if(deleteKeyInWOW6432Registry)
                    {
                        DeleteRegistrySubKey32(RegistryHive.LocalMachine, subKey);                        
                    }
                    else
                    {
                        //32 bit active code : should respect wow64.
                        IntPtr oldValue = IntPtr.Zero;
                        bool isDisabled = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                        if (isDisabled)
                        {
                            DeleteRegistrySubKey64(RegistryHive.LocalMachine, subKey);
                            WOW64Helper.Wow64RevertWow64FsRedirection(oldValue);
                        }
                    }
                }
            }
            else
            {
                DeleteRegistrySubKey32(RegistryHive.LocalMachine, subKey);
            }
        }
    }
}
