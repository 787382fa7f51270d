/*
 * Reads and writes values under one registry subkey, Software\company\product, beneath a chosen
 * root hive, which stays LocalMachine when RootKey.None is passed. The constructor fixes the root
 * key and subkey, and every later default-subkey operation targets that pair. The typed read
 * methods fetch a value by its full hive-qualified path. When the value is missing, they create
 * the subkey and write the supplied default, so the first read seeds the registry. Most methods
 * turn exceptions into a false result, but RegistryValueExists and ReadAllRegistryValues have no
 * catch and can throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace Torritix.CommonFramework.Registry
{
    public class Registry
    {
        //Enum for topmost key in the registry. 
        public enum RootKey
        {
            /// <summary>
            /// None is never mapped to a hive; the constructor skips it and keeps the LocalMachine
            /// default.
            /// </summary>
            None,
            ClassesRoot,
            CurrentUser,
            LocalMachine,
            Users,
            CurrentConfig
        }

        //The root key of the registry our app will use to read/write values
        private Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.LocalMachine;
        //The default subkey which is used if an explicit registry path is not set
        private string subKey = string.Empty;
        //This is used for the company name
        private string company = string.Empty;
        //This is used for the product (app) name
        private string product = string.Empty;

        /// <summary>
        /// Constructor for Registry class. You can specify the root kety, company name and product
        /// name - which will be used to read/write registry key values
        /// </summary>
        /// <param name="rootKeyValue">Enum of type RootKey (ClassesRoot, CurrentUser, LocalMachine, Users, CurrentConfig)</param>
        /// <param name="companyName">Registry company name</param>
        /// <param name="productName">Registry product name</param>
        public Registry(RootKey rootKeyValue, string companyName, string productName)
        {
            //See if we need to set the root key, or if the default is fine
            if (rootKeyValue != RootKey.None)
            {
                // Any of the five named members yields a hive here, because None was filtered out
                // just above.
                rootKey = GetRegistryLocation(rootKeyValue);
            }

            //Set the company name to be used in the subkey
            company = companyName;

            //Set the product (app) name to be used in the subkey
            product = productName;

            //Set the default subkey
            subKey = this.DefaultSubKey;
        }

        /// <summary>
        /// Function to get the registry location based on Enum RootKey.
        /// Return null if the value is not supported.
        /// </summary>
        /// <param name="location">CLASSES_ROOT, CURRENT_USER, LOCAL_MACHINE, USERS, CURRENT_CONFIG</param>
        /// <returns>Actual corresponding Registry key value</returns>
        public RegistryKey GetRegistryLocation(RootKey location)
        {
            // None, and any integer cast to RootKey outside the named members, falls through to
            // null.
            switch (location)
            {
                case RootKey.ClassesRoot:
                    return Microsoft.Win32.Registry.ClassesRoot;

                case RootKey.CurrentUser:
                    return Microsoft.Win32.Registry.CurrentUser;

                case RootKey.LocalMachine:
                    return Microsoft.Win32.Registry.LocalMachine;

                case RootKey.Users:
                    return Microsoft.Win32.Registry.Users;

                case RootKey.CurrentConfig:
                    return Microsoft.Win32.Registry.CurrentConfig;
            }

            return null;

        }

        /// <summary>
        /// Return the name of the default subkey. The default subkey will be the following:
        /// Software\(CompanyName)\(ProductName)
        /// </summary>
        public string DefaultSubKey
        {
            // With company "Co" and product "App", this yields Software\Co\App. The constructor
            // copies this once into subKey, and the private fields are not changed afterwards.
            get { return @"Software\" + company + "\\" + product; }
        }

        #region CreateSubKey
        public bool CreateSubKey()
        {
            try
            {
                // The key is opened writable first, so an existing subkey is reused and not
                // recreated.
                RegistryKey key = rootKey.OpenSubKey(subKey, true);
                if (key == null)
                {
                    key = rootKey.CreateSubKey(subKey);
                }
                if (key != null)
                {
                    // The handle is closed at once; callers such as WriteToRegistry reopen the
                    // subkey themselves.
                    key.Close();
                }
                // True means the subkey already existed or was just created; any exception, such
                // as denied access, yields false.
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region DeleteSubKey
        public bool DeleteSubKey()
        {
            try
            {
                // This removes the subkey and all its descendants. If the subkey does not exist,
                // the call throws, so a second delete returns false.
                rootKey.DeleteSubKeyTree(subKey);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region CheckIfKeyExists
        public bool CheckIfKeyExists(string keyPath)
        {
            try
            {
                // keyPath is taken relative to the root key, not to the default subkey. Security
                // or argument exceptions become false.
                RegistryKey key = rootKey.OpenSubKey(keyPath, false);
                if (key == null)
                {
                    return false;
                }
                key.Close();
                
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region RegistryValueExists
        public bool RegistryValueExists(string keyPath, string key)
        {
            // keyPath is relative to the root key and key is a value name. A missing key or a
            // missing value both give false, but other exceptions are not caught here.
            using (RegistryKey rk = rootKey.OpenSubKey(keyPath, false))
            {
                if (rk == null || rk.GetValue(key) == null)
                {
                    return false;
                }
                return true;
            }
        }

        #endregion

        #region GetRegistrySettings
        public bool GetStringSettingsFromRegistry(string keypath, string defaultValue, ref string result)
        {
            try
            {

                // Registry.GetValue needs a full path starting with the hive name, which
                // rootKey.Name supplies. It returns null when the key or value is missing. A
                // non-string value makes the cast throw, which is caught and reported as false.
                result = (string)Microsoft.Win32.Registry.GetValue(Path.Combine(rootKey.Name, subKey), keypath, null);
                // An empty stored string counts as missing, so it is overwritten with
                // defaultValue.
                if (result == null || string.IsNullOrEmpty(result))
                {
                    // CreateSubKey runs before the write, and WriteToRegistry also calls it, so
                    // the subkey exists before SetValue.
                    if (this.CreateSubKey() && this.WriteToRegistry(keypath, defaultValue, RegistryValueKind.String))
                    {
                        result = defaultValue;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public bool GetBoolSettingsFromRegistry(string keypath, bool defaultValue, ref bool result)
        {
            try
            {
                // Booleans are written as DWord. On reading, Convert.ToBoolean maps 0 to false and
                // any other number to true. A string such as "True" also parses, while an
                // unparsable string throws and yields false.
                object resultObj = Microsoft.Win32.Registry.GetValue(Path.Combine(rootKey.Name, subKey), keypath, null);
                if (resultObj != null)
                {
                    result = (bool)Convert.ToBoolean(resultObj);
                    return true;
                }
                else if (this.CreateSubKey() && this.WriteToRegistry(keypath, defaultValue, RegistryValueKind.DWord))
                {
                    // The default is returned only after it has been stored successfully.
                    result = defaultValue;
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }
        }


        public bool GetIntSettingsFromRegistry(string keypath, int defaultValue, ref int result)
        {
            try
            {
                object resultObj = Microsoft.Win32.Registry.GetValue(Path.Combine(rootKey.Name, subKey), keypath, null);
                if (resultObj != null)
                {
                    // A DWord arrives as an int. A stored string such as "42" is parsed, while a
                    // QWord beyond int range throws OverflowException, which becomes false.
                    result = (int)Convert.ToInt32(resultObj);
                    return true;
                }
                else if (this.CreateSubKey() && this.WriteToRegistry(keypath, defaultValue, RegistryValueKind.DWord))
                {
                    result = defaultValue;
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region ReadFromRegistry
        /// <summary>
        /// Only string, bool and int get a conversion. For any other T, the raw registry object
        /// must already be of type T, for example long for a QWord value.
        /// </summary>
        public bool ReadFromRegistry<T>(string keypath, T defaultValue, ref T result, RegistryValueKind registryType)
        {

            // The default is boxed so that each conversion branch can store into one object before
            // the final cast.
            object finalValue = defaultValue;

            try
            {
                object resultObj = Microsoft.Win32.Registry.GetValue(Path.Combine(rootKey.Name, subKey), keypath, null);
                if (resultObj != null)
                {
                    if (typeof(T) == typeof(string))
                    {
                        finalValue = resultObj.ToString();
                    }
                    else if (typeof(T) == typeof(bool))
                    {
                        try
                        {
                            finalValue = Convert.ToBoolean(resultObj);
                        }
                        catch
                        {
                            // Unlike GetBoolSettingsFromRegistry, a failed conversion returns the
                            // default and reports true, without writing the default back.
                            result = defaultValue;
                            return true;
                        }
                    }
                    else if (typeof(T) == typeof(int))
                    {
                        try
                        {
                            finalValue = Convert.ToInt32(resultObj);
                        }
                        catch
                        {
                            result = defaultValue;
                            return true;
                        }
                    }
                    // For an unconverted T whose stored type differs, this cast throws
                    // InvalidCastException, and the outer catch returns false.
                    result = (T)finalValue;
                    return true;
                }
                else if (this.CreateSubKey() && this.WriteToRegistry(keypath, defaultValue, registryType))
                {
                    // registryType is used only for this seeding write, not for interpreting an
                    // existing value.
                    result = defaultValue;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public Dictionary<string, object> ReadAllRegistryValues()
        {
            // A missing subkey leaves this empty, and exceptions from opening or reading are not
            // caught.
            Dictionary<string, object> resultValues = new Dictionary<string, object>();
            RegistryKey key = rootKey.OpenSubKey(this.subKey, false);
            if (key != null)
            {
                string[] valueNames = key.GetValueNames();

                for (int i = 0; i < valueNames.Length; i++)
                {
                    // This skips the unnamed default value, whose name is the empty string.
                    if (!string.IsNullOrEmpty(valueNames[i]))
                    {
                        resultValues.Add(valueNames[i], key.GetValue(valueNames[i]));
                    }
                }
                key.Close();
            }

            return resultValues;
        }
        #endregion

        #region WriteToRegistry
        /// <summary>
        /// keypath is the value name inside the default subkey. SetValue throws ArgumentException
        /// when the object cannot be stored as resultKind, and that exception is caught as false.
        /// </summary>
        public bool WriteToRegistry(string keypath, object result, RegistryValueKind resultKind)
        {
            try
            {
                if (this.CreateSubKey())
                {
                    // CreateSubKey has just ensured the subkey exists, so this writable open is
                    // expected to return a key.
                    using (RegistryKey key = rootKey.OpenSubKey(this.subKey, true))
                    {
                        key.SetValue(keypath, result, resultKind);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

        }
        #endregion
    }
}
