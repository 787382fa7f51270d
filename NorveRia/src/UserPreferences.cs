/*
 * Holds the tool's eight text settings in one dictionary and moves them between that dictionary
 * and either a name=value config file or a registry key under HKLM. The config file is used
 * whenever a non-empty path was passed to the constructor. LoadPreferences fills the dictionary,
 * and SetPreferences prompts on the console for each setting and then saves the whole dictionary
 * back. The properties read or write single entries in between. The proxy password is kept in the
 * dictionary only as DPAPI-encrypted base64, encrypted on set and decrypted on get, and
 * UserCredentials turns the proxy name, password and domain into credentials for web requests.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Security;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace NorveRia
{
    /// <summary>
    /// Provides easy access to and manages the user preferences from the registry or the config file
    /// </summary>
    public class UserPreferences
    {
        #region hard-coded registry value and config file property names
        //These const string values should be identical to the ones set when initializing the registry
        private const string PROP_PROXY_USER_NAME = "ProxyUserName";
        /// <summary>
        /// The stored value is DPAPI output in base64, never the clear password, and it is the one
        /// setting that loading never echoes to the console.
        /// </summary>
        private const string PROP_PROXY_ENCRYPTED_PASSWORD = "ProxyEncryptedPassword";
        private const string PROP_PROXY_USER_DOMAIN = "ProxyUserDomain";
        private const string PROP_PROXY_SERVER = "ProxyServer";
        private const string PROP_OUTPUT_FORMAT = "OutputFormat";
        private const string PROP_DB_CONN_STR = "DbConnectionString";
        private const string PROP_WMI_NAMESPACE = "WmiNamespaceToConnect";
        private const string PROP_WMI_COMPUTER = "WmiComputer";
        #endregion

        /// <summary>
        /// Opened read-only by LoadPreferences in registry mode and writable by SavePreferences, and
        /// closed when each is done. It stays null when the registry key does not exist, which makes
        /// every registry read return an empty string and every registry write a no-op.
        /// </summary>
        Microsoft.Win32.RegistryKey _userPrefsRegKey;


        /// <summary>
        /// Checks whether the OS is a 64 bit architecture.
        /// </summary>
        /// <returns></returns>
        public static bool is64BitArchitecture()
        {
            // PROCESSOR_ARCHITECTURE reflects the running process, while PROCESSOR_ARCHITEW6432 is
            // set only for a 32-bit process on 64-bit Windows, so both are needed to judge the OS.
            string OSArch = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            string WoW = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");

            // False only for a 32-bit process on 32-bit Windows, which reports "x86" with no WOW
            // variable. A 32-bit process on 64-bit Windows sees "x86" plus the 64-bit name in the
            // second variable and gets true. Any other architecture name gets true, and so does a
            // missing first variable, since Compare with null is non-zero.
            if (string.Compare(OSArch, "x86", StringComparison.OrdinalIgnoreCase) == 0
                && (string.IsNullOrEmpty(WoW)))
            {
                return false;
            }

            return true;
        }

        private string registrypath = "";

        /// <summary>
        /// A fixed set of eight settings, all seeded with empty strings in the constructor. Load
        /// only overwrites keys already present and save writes every key, so this table defines
        /// which names the file and registry hold.
        /// </summary>
        Dictionary<string,string> propertiesTable = new Dictionary<string,string>();

        /// <summary>
        /// An empty string selects registry mode in both load and save, and any other value selects
        /// config-file mode.
        /// </summary>
        string _config_file = "";
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="config_file">Optional file name of a config-setting file to read preferences from.
        /// This would be only useful from developer experience point of view</param>
        public UserPreferences(string config_file)
        {
            _config_file = config_file;

            // Seeding every key up front lets the getters return "" for unset options and lets the
            // config reader reject unknown names through ContainsKey.
            propertiesTable.Add(PROP_PROXY_USER_NAME, "");
            propertiesTable.Add(PROP_PROXY_ENCRYPTED_PASSWORD, "");
            propertiesTable.Add(PROP_PROXY_USER_DOMAIN, "");
            propertiesTable.Add(PROP_PROXY_SERVER, "");
            propertiesTable.Add(PROP_OUTPUT_FORMAT, "");
            propertiesTable.Add(PROP_DB_CONN_STR, "");
            propertiesTable.Add(PROP_WMI_NAMESPACE, "");
            propertiesTable.Add(PROP_WMI_COMPUTER, "");
            
            // On 64-bit Windows the settings are read from the Wow6432Node branch of HKLM,
            // otherwise from the plain Software path.
            if (is64BitArchitecture())
            {
                registrypath = @"Software\Wow6432Node\Torritix\ClientIntegrationPack\Warranty";
            }
            else
            {
                registrypath = @"Software\Torritix\ClientIntegrationPack\Warranty";
            }

        }

        private string ProxyUserName
        {
            get
            {
                // The catch turns a missing key or a null entry into an empty string, so callers
                // can compare against "" without null checks; the other getters follow the same
                // pattern.
                try
                {
                    return propertiesTable[PROP_PROXY_USER_NAME].ToString();
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_PROXY_USER_NAME] = value;
            }
        }

        private string ProxyUserPassword
        {
            get
            {
                try
                {
                    // Decryption runs on every read. A value that is not valid base64, or was
                    // encrypted under another Windows account, throws and is reported as an empty
                    // password.
                    return UnprotectPassword(propertiesTable[PROP_PROXY_ENCRYPTED_PASSWORD].ToString());
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                // The password is encrypted at once, so the dictionary, the config file and the
                // registry only ever see the protected form.
                propertiesTable[PROP_PROXY_ENCRYPTED_PASSWORD] = ProtectPassword(value);
            }
        }

        private string ProxyUserDomain
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_PROXY_USER_DOMAIN].ToString();
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_PROXY_USER_DOMAIN] = value;
            }
        }

        /// <summary>
        /// Get/Set the proxy server property of user preferences
        /// </summary>
        public string ProxyServer
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_PROXY_SERVER].ToString();
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_PROXY_SERVER] = value;
            }
        }

        /// <summary>
        /// Get/Set output format property of user preferences
        /// </summary>
        public string OutputFormat
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_OUTPUT_FORMAT].ToString();
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                string outputFormatValue = value;
                // Any value other than xml, csv or db, compared without regard to case, is logged
                // and replaced by "csv". For example, "json" is stored as "csv", while "XML" is
                // stored unchanged as "XML". Values read by LoadPreferences bypass this check
                // because they go straight into the table.
                if (!outputFormatValue.ToLower().Equals("xml", StringComparison.CurrentCultureIgnoreCase)
                    && !outputFormatValue.ToLower().Equals("csv", StringComparison.CurrentCultureIgnoreCase)
                    && !outputFormatValue.ToLower().Equals("db", StringComparison.CurrentCultureIgnoreCase))
                {
                    Logger.log("The output format will be defaulted to csv since " + outputFormatValue + " is not a recognized option.");
                    outputFormatValue = "csv";
                }
                propertiesTable[PROP_OUTPUT_FORMAT] = outputFormatValue;
            }
        }

        /// <summary>
        /// Get/Set database connection string in user preferences
        /// </summary>
        public string DbConnectionString
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_DB_CONN_STR].ToString();
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_DB_CONN_STR] = value;
            }
        }

        /// <summary>
        /// Get/Set WMI namespace property in user preferences
        /// </summary>
        public string WmiNamespace
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_WMI_NAMESPACE].ToString();
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_WMI_NAMESPACE] = value;
            }
        }

        /// <summary>
        /// Get/Set WMI computer in user preferences
        /// </summary>
        public string WmiComputer
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_WMI_COMPUTER].ToString();
                }
                catch (Exception)
                {
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_WMI_COMPUTER] = value;
            }
        }

        /// <summary>
        /// Loads all the user preferences from a config file, if provided, 
        /// or from the registry where the installer had stored them.
        /// </summary>
        public void LoadPreferences()
        {
            try
            {
                //Options stored in a configuration file (useful only for developer testing)
                if ((_config_file != string.Empty) && File.Exists(_config_file))
                {
                    string[] all_lines = File.ReadAllLines(_config_file);
                    for (int ctr = 0; ctr < all_lines.Length; ctr++)
                    {
                        // Splitting at the first '=' keeps later '=' signs in the value. For
                        // example, "DbConnectionString=Provider=SQLOLEDB;Server=X" gives the key
                        // "DbConnectionString" and the value "Provider=SQLOLEDB;Server=X", and
                        // base64 padding as in "ProxyEncryptedPassword=AQAA==" also survives. Keys
                        // are compared exactly, with no trimming or case folding.
                        int pos = all_lines[ctr].IndexOf('=');
                        if (pos != -1)
                        {
                            string keyvalue = all_lines[ctr].Substring(0, pos);
                            string keydata = all_lines[ctr].Substring(pos+1);
                            if (propertiesTable.ContainsKey(keyvalue))
                            {
                                // The value is stored raw, without passing through the property
                                // setters, and a name repeated later in the file overwrites the
                                // earlier value.
                                propertiesTable[keyvalue] = keydata;
                                if ((keyvalue != PROP_PROXY_ENCRYPTED_PASSWORD) && (keydata != ""))
                                {
                                    Logger.log(keyvalue + " : " + keydata + " USER PREFERENCE read from the config file.", LoggingOption.ShowOnConsole);
                                }
                            }
                        }
                    }
                }
                else if (_config_file == string.Empty)//No config file, so read user preferences from the registry
                {
                    //Open our registry key to read the stored values from
                    _userPrefsRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registrypath, false);

                    // ToArray copies the keys because the loop assigns into the dictionary, and
                    // that would otherwise invalidate a live key enumeration.
                    foreach (string keyvalue in propertiesTable.Keys.ToArray())
                    {
                        // A value missing from the registry yields "", which overwrites whatever
                        // the table held.
                        string keydata = GetPreferenceValueFromRegistry(keyvalue);
                        propertiesTable[keyvalue] = keydata;
                        if ((keyvalue != PROP_PROXY_ENCRYPTED_PASSWORD) && (keydata != ""))
                        {
                            Logger.log(keyvalue + " : " + keydata + " USER PREFERENCE read from the registry.", LoggingOption.ShowOnConsole);
                        }
                    }
                    if (_userPrefsRegKey != null)
                    {
                        _userPrefsRegKey.Close();
                        _userPrefsRegKey = null;
                    }
                }
            }
            catch (Exception exc)
            {
                // A failure part-way through leaves earlier settings loaded and later ones at
                // their previous values.
                Logger.log("Either some or all of the preference values were not read successfully : " + exc.Message, LoggingOption.ShowOnConsole);
            }
        }

        /// <summary>
        /// Saves all the user preferences to a config file, if provided, 
        /// or to the registry.
        /// </summary>
        private void SavePreferences()
        {
            //if a config file is specified
            if (_config_file != string.Empty)
            {
                StreamWriter sw = null;
                try
                {
                    //Back up the existing config file with the same name and a .tmp extension
                    //This will be deleted once everything has been committed to disk and nothing fails
                    if (File.Exists(_config_file))
                    {
                        // Moving rather than copying leaves the backup as the only copy of the old
                        // settings, so AppendText below starts a fresh file instead of appending
                        // to the old content.
                        if (File.Exists(_config_file + ".tmp"))
                        {
                            File.Delete(_config_file + ".tmp");
                        }
                        File.Move(_config_file, _config_file + ".tmp");
                    }

                    // Each setting goes out as one name=value line, the same shape LoadPreferences
                    // parses, so a saved file reloads unchanged; the password line carries the
                    // encrypted base64 text.
                    sw = File.AppendText(_config_file);

                    foreach (string propname in propertiesTable.Keys.ToArray())
                    {
                        string propvalue  = propertiesTable[propname].ToString();
                        //Write user preferences into the specified config file
                        sw.WriteLine(propname + "=" + propvalue);
                    }

                    // Closing flushes the writer before the backup is removed, so the .tmp file
                    // only disappears after the new content is on disk.
                    sw.Close();
                    //The preferences have been written to the config file, so delete the .tmp back up
                    if (File.Exists(_config_file + ".tmp"))
                    {
                        File.Delete(_config_file + ".tmp");
                    }
                }
                catch (Exception exc)
                {
                    Logger.log("An error occured while writing the preference values to the config file : " + exc.Message, LoggingOption.ShowOnConsole);

                    //in case of an error, restore the back up and close the file being written to
                    if (sw != null)
                    {
                        try { sw.Close(); } catch (Exception) { }
                    }

                    // Moving the backup back restores the previous settings file after a failed
                    // write.
                    if (File.Exists(_config_file + ".tmp"))
                    {
                        if (File.Exists(_config_file))
                        {
                            File.Delete(_config_file);
                        }
                        File.Move(_config_file + ".tmp", _config_file);
                    }

                    return;
                }
                Logger.log("The user preferences were successfully added/updated and saved to " + _config_file, LoggingOption.ShowOnConsole);
                return;
            }
            //no config file specified, so write to the registry
            else
            {
                try
                {
                    //Open our registry key to write the values to
                    if (_userPrefsRegKey == null)
                    {
                        // LoadPreferences holds no handle once done. If the key does not exist,
                        // this stays null and nothing is written.
                        _userPrefsRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registrypath, true);
                    }
                    if (_userPrefsRegKey == null)
                    {
                        Logger.log("The registry key " + registrypath + " was not found, so the user preferences were not saved.", LoggingOption.ShowOnConsole);
                        return;
                    }

                    foreach (string propname in propertiesTable.Keys.ToArray())
                    {
                        string propvalue = propertiesTable[propname].ToString();
                        // Every key is written, including ones still empty, so unset options
                        // become empty string values in the registry.
                        SetPreferenceValueToRegistry(propname, propvalue);
                    }
                    _userPrefsRegKey.Close();
                    _userPrefsRegKey = null;
                    Logger.log("The user preferences were successfully added/updated and saved to the registry.", LoggingOption.ShowOnConsole);
                }
                catch (Exception exc)
                {
                    Logger.log("An error occured while writing the preference values to the registry : " + exc.Message, LoggingOption.ShowOnConsole);
                }
            }
        }

        /// <summary>
        /// Write the user preferences interactively to:
        /// 1. The registry if no config file is specified. 
        /// 2. Or a config file, if specified.
        /// </summary>
        public void SetPreferences()
        {
            // Each prompt keeps the current table value when the answer is empty or input has
            // ended (ReadLine returns null). LoadPreferences should therefore run first, or
            // skipped options are saved as empty strings.
            string propInput = "";

            Console.WriteLine();
            Console.WriteLine("CONFIGURATION OPTIONS");
            Console.WriteLine("Note: Simply press enter for an option that needs to be skipped and unchanged.");
            Console.WriteLine();

            Console.Write("Enter Proxy User Domain :");
            propInput = Console.ReadLine();
            if ((propInput != null) && (propInput != string.Empty))
                ProxyUserDomain = propInput;
	        
            Console.Write("Enter Proxy User Name :");
            propInput = Console.ReadLine();
            if ((propInput != null) && (propInput != string.Empty))
                ProxyUserName = propInput;
            // A password is asked for only when a user name is set, whether just entered or
            // already loaded.
            if (ProxyUserName != "")
            {
                Console.Write("Enter User Password :");
                propInput = ReadPassword() ;
                if ((propInput != null) && (propInput != string.Empty))
                    ProxyUserPassword = propInput;
            }
	        
            Console.Write("Enter Proxy Server (e.g. http://proxy.torritix.com<:port_number> ) :");
            propInput = Console.ReadLine();
            if ((propInput != null) && (propInput != string.Empty))
                ProxyServer = propInput;

            Console.Write("Enter output format - csv, xml or db(default) :");
            propInput = Console.ReadLine();
            if ((propInput != null) && (propInput != string.Empty))
                OutputFormat = propInput;
            // The connection string prompt appears for "db" and also when the format is still
            // empty.
            if (!OutputFormat.Equals("csv", StringComparison.CurrentCultureIgnoreCase)
                && !OutputFormat.Equals("xml", StringComparison.CurrentCultureIgnoreCase))
            {
                Console.Write("Enter Connection String for Database to output (e.g. Provider=SQLOLEDB;Server=SERVER;Database=SMS_ATX;Integrated Security=SSPI;) :");
                propInput = Console.ReadLine();
                if ((propInput != null) && (propInput != string.Empty))
                    DbConnectionString = propInput;
            }

           
            Console.Write(@"Enter WMI Namespace for SCCM (e.g. root\SMS\site_atx ) :");
            propInput = Console.ReadLine();
            if ((propInput != null) && (propInput != string.Empty))
                WmiNamespace = propInput;
            
            Console.Write(@"Enter Full Computer Name or IP Address for SCCM WMI(e.g. 127.0.0.1) :");
            propInput = Console.ReadLine();
            if ((propInput != null) && (propInput != string.Empty))
                WmiComputer = propInput;

            // Saves the whole table, not only the answered options, to the same target that
            // LoadPreferences reads from.
            SavePreferences();
        }

        /// <summary>
        /// Builds a valid credentials object from the given network credentials saved in the registry, 
        /// or from the specified config file. If user credentials were not specified, uses default network credentials.
        /// </summary>
        public ICredentials UserCredentials
        {
            get
            {
                // With no user name, the process's own Windows credentials are used and the stored
                // password and domain are ignored.
                if (ProxyUserName == "")
                    return CredentialCache.DefaultCredentials;
                else
                {
                    if (ProxyUserDomain != "")
                        return new NetworkCredential(ProxyUserName, ProxyUserPassword, ProxyUserDomain);
                    else
                        return new NetworkCredential(ProxyUserName, ProxyUserPassword);
                }
            }
        }
        #region utility functions

        /// <summary>
        /// Gets the value of the specified registry preference value
        /// </summary>
        /// <param name="regValueToQuery"></param>
        /// <returns></returns>
        string GetPreferenceValueFromRegistry(string regValueToQuery)
        {
            String value = "";
            // GetValue returns null for an absent value, which is mapped to "", so the registry
            // never puts null into the table.
            if ((_userPrefsRegKey != null) && (_userPrefsRegKey.GetValue(regValueToQuery) != null))
            {
                value = _userPrefsRegKey.GetValue(regValueToQuery).ToString();
            }
            return value;
        }
        /// <summary>
        /// Sets the specified registry preference value
        /// </summary>
        /// <param name="regValueToSet"></param>
        /// <param name="value"></param>
        void SetPreferenceValueToRegistry(string regValueToSet, string value)
        {
            try
            {
                if (_userPrefsRegKey != null)
                {
                    // Passing a string writes a string value, created if absent. Failures are
                    // logged per value, so the other settings are still attempted.
                    _userPrefsRegKey.SetValue(regValueToSet, value);
                }
            }
            catch (Exception exc)
            {
                Logger.log("Failed to set the user preference value " + regValueToSet + " due to an exception : " + exc.Message);
            }
        }
        private static string ReadPassword()
        {
            //hide the text while the user types in the password
            ConsoleColor currentForeground = Console.ForegroundColor;
            // Setting the text colour to the background colour hides the typed characters on
            // screen, though they are still echoed; the original colour is restored afterwards.
            Console.ForegroundColor = Console.BackgroundColor;
            string pass_read = Console.ReadLine();
            Console.ForegroundColor = currentForeground;

            return pass_read;
        }
        private static string ProtectPassword(string password)
        {
            //manage empty passwords and save processing
            if (password == "")
            {
                // Empty stays empty, so an unset password round-trips as "" through save and load
                // without calling DPAPI.
                return "";
            }

            //protect password using DPAPI
            byte[] plainTextBytes = System.Text.Encoding.Unicode.GetBytes(password);
            // CurrentUser scope ties the ciphertext to the Windows account that ran this, so only
            // that account can decrypt it later. The text is encoded as UTF-16 before encryption,
            // and the unprotect step decodes with the same encoding.
            byte[] encryptedBytes = ProtectedData.Protect(plainTextBytes, null, DataProtectionScope.CurrentUser);
            //return a base64 string so it can be stored as text
            return System.Convert.ToBase64String(encryptedBytes);
        }
        private static string UnprotectPassword(string protectedPassword)
        {
            //manage empty passwords and save processing
            if (protectedPassword == "")
            {
                return "";
            }

            //unprotect password using DPAPI
            byte[] encryptedBytes = System.Convert.FromBase64String(protectedPassword);
            // Throws on data that another account protected or that is corrupted, and the
            // ProxyUserPassword getter turns that into an empty password.
            byte[] clearBytes = ProtectedData.Unprotect(encryptedBytes, null, DataProtectionScope.CurrentUser);
            //return the string using only Unicode characters
            return System.Text.Encoding.Unicode.GetString(clearBytes);
        }
        #endregion
    }
}
