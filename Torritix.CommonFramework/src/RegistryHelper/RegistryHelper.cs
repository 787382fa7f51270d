using System;
using Microsoft.Win32;

namespace Torritix.CommonFramework.RegistryHelper
{
    public class RegistryHelper
    {
        //The root key of the registry our app will use to read/write values
        private Microsoft.Win32.RegistryHive hKey = Microsoft.Win32.RegistryHive.LocalMachine;
        //The default subkey which is used if an explicit registry path is not set
        private string subKey = string.Empty;
        //This is used for the company name
        private string company = string.Empty;
        //This is used for the product (app) name
        private string product = string.Empty;

        public enum HiveKey
        {
            None,
            ClassesRoot,
            CurrentConfig,
            CurrentUser,
            LocalMachine,
            Users
        }

        public Microsoft.Win32.RegistryHive GetRegistryHive(HiveKey hive)
        {
            switch (hive)
            {
                case HiveKey.ClassesRoot:
                    return Microsoft.Win32.RegistryHive.ClassesRoot;

                case HiveKey.CurrentConfig:
                    return Microsoft.Win32.RegistryHive.CurrentConfig;

                case HiveKey.CurrentUser:
                    return Microsoft.Win32.RegistryHive.CurrentUser;

                case HiveKey.LocalMachine:
                    return Microsoft.Win32.RegistryHive.LocalMachine;

                case HiveKey.Users:
                    return Microsoft.Win32.RegistryHive.Users;
            }

            return Microsoft.Win32.RegistryHive.LocalMachine;

        }

        public RegistryHelper(HiveKey hKeyValue, string companyName, string productName)
        {
            //See if we need to set the root key, or if the default is fine
            if (hKeyValue != HiveKey.None)
            {
                hKey = GetRegistryHive(hKeyValue);
            }

            //Set the company name to be used in the subkey
            company = companyName;

            //Set the product (app) name to be used in the subkey
            product = productName;

            //Set the default subkey
            subKey = this.DefaultSubKey;

            //Software\CompanyName\ProductName
        }

        public string DefaultSubKey
        {
            get { return @"Software\" + company + "\\" + product; }
        }

        public bool ReadStringFrom64BitRegistryView(string keyName, ref string keyValue)
        {
            bool retVal = false;
            RegistryKey keyBase64 = null;
            RegistryKey keyRead = null;

            keyValue = null;

            try
            {
                keyBase64 = RegistryKey.OpenBaseKey(hKey, RegistryView.Registry64);
                if (keyBase64 != null)
                {
                    keyRead = keyBase64.OpenSubKey(subKey);
                    if (keyRead != null)
                    {
                        keyValue = (string)keyRead.GetValue(keyName.ToUpper());
                        if (keyValue != null)
                        {
                            retVal = true;
                        }
                    }
                }
            }
            catch
            {

            }
            if (keyRead != null)
            {
                keyRead.Close();
            }

            if (keyBase64 != null)
            {
                keyBase64.Close();
            }

            return retVal;
        }
    }
}
