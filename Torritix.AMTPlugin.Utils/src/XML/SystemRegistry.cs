using System;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Torritix.AMTPlugin.Utils.XML
{
    /// <summary>
    /// Provides functionality for managing the system registry.
    /// </summary>
    public class SystemRegistry
    {
        /// <summary>
        /// Provides a place to store which registry view is currently being used when accessing the system registry.
        /// When the object is instantiated with the default constructor, the view defaults to RegistryView.Default.
        /// </summary>
        private RegistryView _view;
        
        /// <summary>
        /// Initializes an instance of the SystemRegistry class and sets the view to RegistryView.Default.
        /// </summary>
        public SystemRegistry()
        {

        }
        
        /// <summary>
        /// Initializes an instance of the SystemRegistry class and sets the view to the value specified in the 
        /// RegistryView argument passed into the constructor.
        /// </summary>
        public SystemRegistry(RegistryView view)
        {
            _view = view;
        }
        
        /// <summary>
        /// Returns the data associated with the value given in the path argument. The retIfNotFound
        /// argument is returned if the value does not exist.
        /// </summary>
        public object GetRegValue(string pathWithVal, object retIfNotFound)
        {
            //Will throw an exception if path is invalid
            RegistryLocation rl = ParseRegPath(pathWithVal);
            object data = null;
            using (RegistryKey root = GetRootKey(rl.Hive))
            {
                //If the key in the RegistryLocation is null then we need to get the value directly off of
                //the root key specified in the RegistryLocation. Otherwise, we can attempt to get the key
                //and if it exists, we can get the value off of the key specified in the RegistryLocation.
                if (rl.Key == null)
                {
                    data = root.GetValue(rl.Value, null);                    
                }
                else
                {
                    using (RegistryKey valkey = root.OpenSubKey(rl.Key, false))
                    {
                        if (valkey != null)
                        {
                            data = valkey.GetValue(rl.Value, null);
                        }
                    }
                }
            }

            if (data == null)
            {
                return retIfNotFound;
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// Returns the data associated with the value given in the path argument. A default value of 
        /// String.Empty is returned if the value does not exist.
        /// </summary>
        public object GetRegValue(string pathWithVal)
        {
            return GetRegValue(pathWithVal, string.Empty);
        }

        /// <summary>
        /// Returns the data associated with the value given within the key path. The retIfNotFound
        /// argument is returned if the value does not exist.
        /// </summary>
        public object GetRegValue(string keyPath, string value, object retIfNotFound)
        {
            //Will throw an exception if path is invalid
            RegistryLocation rl = ParseRegPath(keyPath, false);
            object data = null;
            using (RegistryKey root = GetRootKey(rl.Hive))
            {
                //If the key in the RegistryLocation is null then we need to get the value directly off of
                //the root key specified in the RegistryLocation. Otherwise, we can attempt to get the key
                //and if it exists, we can get the value off of the key specified in the RegistryLocation.
                if (rl.Key == null)
                {
                    data = root.GetValue(value, null);                    
                }
                else
                {
                    using (RegistryKey valkey = root.OpenSubKey(rl.Key, false))
                    {
                        if (valkey != null)
                        {
                            data = valkey.GetValue(value, null);
                        }
                    }
                }
            }

            if (data == null)
            {
                return retIfNotFound;
            }
            else
            {
                return data;
            }
        }
        
        /// <summary>
        /// Sets the value at the given path to the data passed in. The key is created if it
        /// does not exist.
        /// </summary>
        public void SetRegValue(string pathWithVal, object data, RegistryValueKind dataType)
        {
            //Will throw an exception if path is invalid
            RegistryLocation rl = ParseRegPath(pathWithVal);
            using (RegistryKey root = GetRootKey(rl.Hive))       
            {
                //If the key in our location is null then
                //we need to set the value directly off the
                //root key. Otherwise, we need to open the 
                //key if it exists. If not, we need to create
                //the key.
                if (rl.Key == null)
                {
                    root.SetValue(rl.Value, data, dataType);
                }
                else
                {
                    if(RegKeyExists(rl))
                    {
                        using (RegistryKey keyToWrite = root.OpenSubKey(rl.Key, true))
                        {
                            keyToWrite.SetValue(rl.Value, data, dataType);
                        }
                    }
                    else
                    {
                        using (RegistryKey keyToWrite = CreateRegKey(rl))
                        {
                            keyToWrite.SetValue(rl.Value, data, dataType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the value at the given path to the data passed in as a string value. The key is
        /// created if it does not exist.
        /// </summary>
        public void SetRegValue(string pathWithVal, object data)
        {
            SetRegValue(pathWithVal, data, RegistryValueKind.String);
        }

        /// <summary>
        /// Sets the data of the value name passed in on the key given in the keyPath argument. The key
        /// is created if it does not exist.
        /// </summary>
        public void SetRegValue(string keyPath, string value, object data, RegistryValueKind dataType)
        {
            //Will throw an exception if path is invalid.
            RegistryLocation rl = ParseRegPath(keyPath, false);            

            using (RegistryKey root = GetRootKey(rl.Hive))
            {
                //If the key in our location is null then
                //we need to set the value directly off the
                //root key. Otherwise, we need to open the 
                //key if it exists. If not, we need to create
                //the key.
                if (rl.Key == null)
                {
                    root.SetValue(value, data, dataType);
                }
                else
                {
                    if (RegKeyExists(rl))
                    {
                        using (RegistryKey keyToWrite = root.OpenSubKey(rl.Key, true))
                        {
                            keyToWrite.SetValue(value, data, dataType);
                        }
                    }
                    else
                    {
                        using (RegistryKey keyToWrite = CreateRegKey(rl))
                        {
                            keyToWrite.SetValue(value, data, dataType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a Registry key at the given key path location. This might create one or more
        /// keys if the key path contains multiple levels.
        /// </summary>
        public void CreateRegKey(string keyPath)
        {
            //Will throw an exception if path is invalid.
            RegistryLocation rl = ParseRegPath(keyPath, false);
            
            //No need for this key to hang around!
            RegistryKey createdKey = CreateRegKey(rl);
            
            //if the key was created, clean it up.
            if (createdKey != null)
            {
                createdKey.Dispose();
            }
        }

        /// <summary>
        /// Private method to create a registry key off of root based on the subpath that is
        /// passed into the function. This is used when we need to create a key that doesn't exist.
        /// </summary>
        private RegistryKey CreateRegKey(RegistryLocation regLoc)
        {
            using (RegistryKey root = GetRootKey(regLoc.Hive))
            {                
                return root.CreateSubKey(regLoc.Key);
            }
        }

        /// <summary>
        /// Deletes the registry key at the location specified in the keyPath string.
        /// This function is recursive and will delete any subkeys and values pertaining 
        /// to the key that is being deleted.
        /// </summary>
        public void DeleteRegKey(string keyPath)
        {
            //Will throw an exception if path is invalid.
            RegistryLocation rl = ParseRegPath(keyPath, false);            

            //If the key doesn't even exist, then we don't need to attempt to delete it.
            if (!RegKeyExists(keyPath)) return;

            using (RegistryKey root = GetRootKey(rl.Hive))
            {
                root.DeleteSubKeyTree(rl.Key);
            }
        }

        /// <summary>
        /// Deletes the value at the location specified in the path argument.
        /// </summary>
        public void DeleteRegValue(string pathWithVal)
        {
            RegistryLocation rl = ParseRegPath(pathWithVal);

            using (RegistryKey root = GetRootKey(rl.Hive))
            {
                if (rl.Key == null)
                {
                    root.DeleteValue(rl.Value);
                }
               else
                {
                    using (RegistryKey sk = root.OpenSubKey(rl.Key, true))
                    {
                        if(sk != null)
                        {
                            if(sk.GetValue(rl.Value, null) != null)
                            {
                                sk.DeleteValue(rl.Value);
                            }                          
                        }
                    }
                }                 
            }
        }

        /// <summary>
        /// Returns a List of the subkey names of a given registry key.
        /// </summary>
        public List<string> GetRegSubKeys(string keyPath)
        {            
            RegistryLocation rl = ParseRegPath(keyPath, false);

            using (RegistryKey root = GetRootKey(rl.Hive))
            {
                if (rl.Key == null)
                {
                    return new List<string>(root.GetSubKeyNames());                   
                }
                else
                {
                    using (RegistryKey valKey = root.OpenSubKey(rl.Key, false))
                    {
                        if (valKey == null)
                        {
                            throw new SystemException("Registry Key Path Invalid");
                        }
                        else
                        {
                            return new List<string>(valKey.GetSubKeyNames());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a List of the value names of a given registry key.
        /// </summary>
        public List<string> GetRegKeyValues(string keyPath)
        {
            RegistryLocation rl = ParseRegPath(keyPath, false);

            using (RegistryKey root = GetRootKey(rl.Hive))
            {
                if (rl.Key == null)
                {
                    return new List<string>(root.GetValueNames());
                }
                else
                {
                    using (RegistryKey valKey = root.OpenSubKey(rl.Key, false))
                    {
                        if (valKey == null)
                        {
                            throw new SystemException("Registry Key Path Invalid");
                        }
                        else
                        {
                            return new List<string>(valKey.GetValueNames());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the datatype as a RegistryValueKind enumeration value.
        /// </summary>
        public RegistryValueKind GetRegValueType(string pathWithVal)
        {
            RegistryLocation rl = ParseRegPath(pathWithVal);

            using (RegistryKey root = GetRootKey(rl.Hive))
            {
                if (rl.Key == null)
                {
                    return root.GetValueKind(rl.Value);
                }
                else
                {
                    using (RegistryKey valKey = root.OpenSubKey(rl.Key, false))
                    {
                        if (valKey == null)
                        {
                            throw new SystemException("Registry Key Path Invalid");
                        }
                        return valKey.GetValueKind(rl.Value);
                    }
                }                
            }            
        }

        /// <summary>
        /// Returns true if the provided key on the system registry exists or false if it doesn't.
        /// </summary>
        public bool RegKeyExists(string keyPath)
        {
            RegistryLocation rl = ParseRegPath(keyPath, false);
            
            return RegKeyExists(rl);
        }

        /// <summary>
        /// Private overload method of RegKeyExists that takes a RegistryLocation argument instead
        /// of just the keyPath argument.
        /// </summary>
        private bool RegKeyExists(RegistryLocation regLoc)
        {
            using (RegistryKey root = GetRootKey(regLoc.Hive))
            {
                if (regLoc.Key == null)
                {
                    return (root == null) ? false : true;
                }

                using (RegistryKey keyToTest = root.OpenSubKey(regLoc.Key, false))
                {
                    return (keyToTest == null) ? false : true;
                }
            }            
        }

        /// <summary>
        /// Returns the RegistryKey root from the RegistryHive enumeration value passed in,
        /// opened with the current registry view.
        /// </summary>
        private RegistryKey GetRootKey(RegistryHive hive)
        {
            return RegistryKey.OpenBaseKey(hive, _view);
        }

        /// <summary>
        /// Overload method for parsing a registry path. This method assumes that the path
        /// passed in will contain a value.
        /// </summary>
        private RegistryLocation ParseRegPath(string path)
        {
            return ParseRegPath(path, true);
        }

        /// <summary>
        /// Parses a registry path into a registry location. Forward slashes are treated as backslashes
        /// and any leading or trailing slashes are removed.
        /// </summary>
        private RegistryLocation ParseRegPath(string path, bool pathIncludesValue)
        {
            path = path.Trim();

            //Detect if the path is empty, a single backslash, or
            //a single forward slash.
            if (string.IsNullOrEmpty(path) 
                || path == @"/" 
                || path == @"\")
            {
                throw new ArgumentException("Undefined Registry Path.", "path");
            }

            //Split the path around any backslashes provided in the
            //registry path.
            char[] splitChars = new char[] { '\\' };

            //Normalize the forward slashes into backslashes.
            path = path.Replace('/', '\\');

            //Get rid of any leading/trailing slashes.
            path = path.TrimStart(splitChars);
            path = path.TrimEnd(splitChars);

            string[] parse = path.Split(splitChars);
            int upper = parse.GetUpperBound(0);

            //Create an instance of a RegistryLocation to parse the
            //path into and return as our result.
            RegistryLocation regpath = new RegistryLocation();

            //Translate the root hive value to a RegistryHive enum 
            //value as well as update the path to the root if the 
            //user provided an abbreviated form.
            TranslateHive(parse[0], ref regpath);

            int rootLen = parse[0].Length;

            //If only two values were passed in and the value is 
            //provided then we can assume that the second value
            //is actually the value value, otherwise if we are
            //not supposed to contain a value then we must set
            //the value to be string.Empty
            if (pathIncludesValue)
            {
                if (upper > 1)
                {
                    //At Least 3 Values, Root, Key, and Value
                    regpath.Value = parse[upper];
                    regpath.Key = path.Substring(rootLen + 1,
                        path.Length - rootLen - regpath.Value.Length - 2);
                }
                else if (upper > 0)
                {
                    //Only Two Values, Root and Value
                    regpath.Value = parse[upper];
                }
            }
            else
            {
                if (upper > 0)
                {
                    //Only root and key
                    regpath.Value = string.Empty;
                    regpath.Key = path.Substring(rootLen + 1,
                        path.Length - rootLen - 1);
                }
            }

            return regpath;
        }

        /// <summary>
        /// Translates the hive name to a value in the RegistryHive enum.
        /// </summary>
        private void TranslateHive(string name, ref RegistryLocation loc)
        {
            switch (name.ToUpper())
            {
                case "HKEY_LOCAL_MACHINE":
                case "HKLM":
                    loc.Root = "HKEY_LOCAL_MACHINE";
                    loc.Hive = RegistryHive.LocalMachine;
                    break;
                case "HKEY_CLASSES_ROOT":
                case "HKCR":
                    loc.Root = "HKEY_CLASSES_ROOT";
                    loc.Hive = RegistryHive.ClassesRoot;
                    break;
                case "HKEY_CURRENT_USER":
                case "HKCU":
                    loc.Root = "HKEY_CURRENT_USER";
                    loc.Hive = RegistryHive.CurrentUser;
                    break;
                case "HKEY_CURRENT_CONFIG":
                case "HKCC":
                    loc.Root = "HKEY_CURRENT_CONFIG";
                    loc.Hive = RegistryHive.CurrentConfig;
                    break;
                case "HKEY_USERS":
                case "HKU":
                    loc.Root = "HKEY_USERS";
                    loc.Hive = RegistryHive.Users;
                    break;
                case "HKEY_PERFORMANCE_DATA":
                case "HKPD":
                    loc.Root = "HKEY_PERFORMANCE_DATA";
                    loc.Hive = RegistryHive.PerformanceData;
                    break;
                default:
                    throw new ArgumentException("Unrecognized Registry Hive Identifier");
            }
        }
    }
}
