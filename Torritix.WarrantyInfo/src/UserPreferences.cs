/*
 * Holds the tool's eight proxy, output and WMI settings in an in-memory string dictionary. The
 * dictionary is filled from a key=value config file when a path was given, and from a registry key
 * under HKLM otherwise. LoadPreferences fills the table. SetPreferences prompts on the console,
 * overwrites only the entries the user types, then calls SavePreferences to write the whole table
 * back to the same store. The proxy password lives in the table only as DPAPI-encrypted Base64
 * text: the private ProxyUserPassword property encrypts on set and decrypts on get.
 * UserCredentials turns the stored user, password and domain into the ICredentials used for the
 * proxy.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.IO;
using System.Net;
using System.Security.Cryptography; 
using System.Security.Principal;

namespace Torritix.WarrantyInfo
{
    public class UserPreferences
    {

        //These are the actual string constants representing the keys for the properties.
        private const string PROP_PROXY_USER_NAME = "ProxyUserName";
        private const string PROP_PROXY_ENCRYPTED_PASSWORD = "ProxyEncryptedPassword";
        private const string  PROP_PROXY_USER_DOMAIN = "ProxyUserDomain";
        private const string PROP_PROXY_SERVER = "ProxyServer";
        private const string PROP_OUTPUT_FORMAT = "OutputFormat";
        private const string PROP_DB_CONN_STR = "DbConnectionString";
        private const string PROP_WMI_NAMESPACE = "WmiNamespaceToConnect";
        private const string PROP_WMI_COMPUTER = "WmiComputer";
        /// <summary>
        /// Opened read-only by LoadPreferences and writable by SavePreferences, and closed when
        /// each is done. It stays null when the registry key is missing, and then registry reads
        /// return "" and registry writes are skipped.
        /// </summary>
        private Microsoft.Win32.RegistryKey _userPrefsRegKey;

        /// <summary>
        /// Check what the operating system architecture is regardless of whether or not the current
        /// process is a 32 or 64-bit process.
        /// </summary>
        /// <returns></returns>
        public static bool is64BitArchitecture()
        {
            // A 32-bit process on 64-bit Windows sees PROCESSOR_ARCHITECTURE as "x86" but also
            // gets PROCESSOR_ARCHITEW6432. So only "x86" with the second variable absent counts as
            // 32-bit. Any other value, including a missing PROCESSOR_ARCHITECTURE, returns true.
            string arch = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            string ret = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");

            if (String.Compare(arch, "x86", StringComparison.OrdinalIgnoreCase) == 0 && 
                string.IsNullOrEmpty(ret))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Set in the constructor to the same path the Logger static constructor picks, so settings
        /// and the DisableLogging flag are read from one key.
        /// </summary>
        string registrypath = "";

        //Property values are read from the config file if one is given, otherwise from the system registry
        Dictionary<string, string> propertiesTable = new Dictionary<string, string>();
        /// <summary>
        /// An empty string selects registry mode. Any other value selects config-file mode even if
        /// the file does not exist yet: LoadPreferences then reads nothing and SavePreferences
        /// creates the file.
        /// </summary>
        private string _config_file = "";//no config file..all properties will be read/written from/to system registry
        
        
        /// <summary>
        /// Constructor
        /// Sets up the properties table and the registry path for the user preferences.
        /// </summary>
        public UserPreferences(string config_file)
        {
            Logger.log("WARRAN-UPS1: Entering");
            // Every known key is seeded with "" below. This lets the getters find each key, and
            // LoadPreferences overwrites only these keys, ignoring config lines or registry values
            // with any other name.
            _config_file = config_file;
            // Set up properties table.
            //This is the only place where the limited preference list that we have is present.
            //this should be kept in sync with the preferences file.
            propertiesTable.Add(PROP_PROXY_USER_NAME, "");
            propertiesTable.Add(PROP_PROXY_ENCRYPTED_PASSWORD, "");
            propertiesTable.Add(PROP_PROXY_USER_DOMAIN, "");
            propertiesTable.Add(PROP_PROXY_SERVER,"");
            propertiesTable.Add(PROP_OUTPUT_FORMAT, "");
            propertiesTable.Add(PROP_DB_CONN_STR, "");
            propertiesTable.Add(PROP_WMI_NAMESPACE, "");
            propertiesTable.Add(PROP_WMI_COMPUTER, "");

            // On 64-bit Windows the Wow6432Node path is named explicitly, so 32-bit and 64-bit
            // processes both open the key in the 32-bit registry view.
            if (is64BitArchitecture())
            {
                registrypath = @"Software\Wow6432Node\Torritix\ClientIntegrationPack\Warranty";
            }
            else
            {
                registrypath = @"Software\Torritix\ClientIntegrationPack\Warranty";
            }
        }

        /// <summary>
        /// Like the other properties, the getter returns "" instead of throwing; the catch is
        /// reached only if the key is absent or its value is null.
        /// </summary>
        private string ProxyUserName
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_PROXY_USER_NAME].ToString();
                }
                catch (Exception ex)
                {
                    Logger.log("WARRAN-PUN1: exception: " + ex.Message);
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_PROXY_USER_NAME] =  value;
            }
        }

        /// <summary>
        /// Decryption happens on every read. Text that is not Base64, or that was encrypted under
        /// another Windows account, makes UnprotectPassword throw. The catch turns that into "", so
        /// such a value quietly yields an empty password.
        /// </summary>
        private string ProxyUserPassword
        {
            get
            {
                try
                {
                    return UnprotectPassword(propertiesTable[PROP_PROXY_ENCRYPTED_PASSWORD].ToString());
                }
                catch (Exception ex)
                {
                    Logger.log("WARRAN-PUP1: exception: " + ex.Message);
                    return "";
                }
            }
            set
            {
                // Encrypting inside the setter means the table, and therefore the saved config
                // file or registry value, never holds the plain password.
                string protectedPassword = value;
                propertiesTable[PROP_PROXY_ENCRYPTED_PASSWORD] = ProtectPassword(protectedPassword);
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
                catch (Exception ex)
                {
                    Logger.log("WARRAN-PUD1: exception: " + ex.Message);
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_PROXY_USER_DOMAIN] = value;
            }
        }

        /// <summary>
        /// Proxy server as URL.  (E.g. "http://proxy.torritix.com")
        /// </summary>
        public string ProxyServer
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_PROXY_SERVER].ToString();
                }
                catch (Exception ex)
                {
                    Logger.log("WARRAN-PYS1: exception " + ex.Message);
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_PROXY_SERVER] = value;
            }
        }

        public string OutputFormat
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_OUTPUT_FORMAT].ToString();
                }
                catch (Exception ex)
                {
                    Logger.log("WARRAN-OPF1: exception " + ex.Message);
                    return "";
                }
            }
            set
            {
                string outputFormatValue = value;
                // Any value other than xml, csv or db, compared case-insensitively, is replaced by
                // csv: "XML" is kept as typed, while "json" becomes "csv". LoadPreferences writes
                // the table directly, so a value read from the store is never passed through this
                // check.
                if (!outputFormatValue.ToLower().Equals("xml", StringComparison.CurrentCultureIgnoreCase) &&
                    !outputFormatValue.ToLower().Equals("csv", StringComparison.CurrentCultureIgnoreCase) &&
                    !outputFormatValue.ToLower().Equals("db", StringComparison.CurrentCultureIgnoreCase))
                {
                    Logger.log("WARRAN-OPF2: The output format will be defaulted to csv since " + outputFormatValue + " is not a recognized option.");
                    outputFormatValue = "csv";
                }

                propertiesTable[PROP_OUTPUT_FORMAT] = outputFormatValue;
            }
        }

        public string DbConnectionString
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_DB_CONN_STR].ToString();
                }
                catch (Exception ex)
                {
                    Logger.log("WARRAN-DCS1: exception " + ex.Message);
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_DB_CONN_STR] = value;
            }
        }

        public string WmiNamespace
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_WMI_NAMESPACE].ToString();
                }
                catch (Exception ex)
                {
                    Logger.log("WARRAN-WNS2:  exception " + ex.Message);
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_WMI_NAMESPACE] = value;
            }
        }

        public string WmiComputer
        {
            get
            {
                try
                {
                    return propertiesTable[PROP_WMI_COMPUTER].ToString();
                }
                catch (Exception ex)
                {
                    Logger.log("WARRAN-WMC1: exception " + ex.Message);
                    return "";
                }
            }
            set
            {
                propertiesTable[PROP_WMI_COMPUTER] = value;
            }
        }

        /// <summary>
        /// Loads the user preferences either the config file or registry (both are equally valid - doesn't matter which one is used) into the properties table.
        /// </summary>
        public void LoadPreferences()
        {
            Logger.log("WARRAN-LPF1: Entering");
            // If a config path was given but the file is absent, neither branch runs and every
            // setting stays "". The registry is not consulted as a fallback.
            try
            {
                // if the config file exists and has one or more rows, then read from there.
                if (_config_file != "" && File.Exists(_config_file))
                {
                    // Each line is split at its first '=', so a value may itself contain '='. For
                    // example, "DbConnectionString=Provider=X;Server=Y" yields the value
                    // "Provider=X;Server=Y". Lines without '=' are skipped. Keys are matched
                    // case-sensitively and untrimmed, and a key that appears twice keeps its last
                    // value.
                    string[] f = System.IO.File.ReadAllLines(_config_file);
                    for (int i = 0; i < f.Length; i++)
                    {
                        int pos = f[i].IndexOf('=');
                        if (pos != -1)
                        {
                            string key = f[i].Substring(0, pos);
                            string value = f[i].Substring(pos + 1);
                            if (propertiesTable.ContainsKey(key))
                            {
                                propertiesTable[key] = value;
                                // Non-empty values are echoed to the console and the log, except
                                // the encrypted password.
                                if (key != PROP_PROXY_ENCRYPTED_PASSWORD && value != "")
                                {//the check for != PROP_PROXY_ENCRYPTED_PASSWORD redacts the proxy password from showing up in the log/console
                                    Logger.log("WARRAN-LPF2: " + key + " : " + value + " USER PREFERENCE read from the config file.", LoggingOption.ShowOnConsole);
                                }
                            }
                        }
                    }
                }
                else if (_config_file == "")//else read from the registry
                {// read all of the user preferences from the system registry
                    // The key is opened read-only, since values are only read here.
                    // OpenSubKey returns null for a missing key, and then every value reads as "".
                    // If read access is refused, the exception goes to the catch below and no
                    // values are read.
                    _userPrefsRegKey = Registry.LocalMachine.OpenSubKey(registrypath, false);
                    // The keys are copied to an array first, because assigning through the indexer
                    // while enumerating the Keys collection directly would invalidate the
                    // enumerator.
                    string[] keys = System.Linq.Enumerable.ToArray(propertiesTable.Keys);
                    foreach (string key in keys)
                    {
                        string value = GetPreferenceValueFromRegistry(key);
                        propertiesTable[key] = value;
                        if (key != PROP_PROXY_ENCRYPTED_PASSWORD && value != "")
                        {//the check for != PROP_PROXY_ENCRYPTED_PASSWORD redacts the proxy password from showing up in the log/console
                            Logger.log("WARRAN-LPF3: " + key + " : " + value + " USER PREFERENCE read from the registry.", LoggingOption.ShowOnConsole);
                        }
                    }
                    if (_userPrefsRegKey != null)
                    {
                        _userPrefsRegKey.Close();
                        _userPrefsRegKey = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.log("WARRAN-LPF4:  Either some or all of the preference values were not read successfully : " + ex.Message, LoggingOption.ShowOnConsole);
            }


        }

        /// <summary>
        /// Saves the user preference thats available in the memory (PropertyTable) to the config file or the registry.
        /// </summary>
        private void SavePreferences()
        {
            Logger.log("WARRAN-SPF1: Entering");

            if (_config_file != "")//this is the new way of saving the user preferences  - to a config file
            {
                StreamWriter F = null;
                bool movedToBackup = false;
                try
                {
                    // The current file is renamed to a .tmp backup and a new file is written. The
                    // backup is deleted only after the write succeeds; on failure the catch moves
                    // it back.
                    if(File.Exists(_config_file))
                    {
                        File.Move(_config_file, _config_file + ".tmp");
                        movedToBackup = true;
                    }
                    // The old file was just moved away, so AppendText creates a new file and the
                    // whole table is rewritten rather than appended.
                    F = File.AppendText(_config_file);
                    string[] keys = System.Linq.Enumerable.ToArray(propertiesTable.Keys);
                    foreach (string key in keys)
                    {
                        string value = propertiesTable[key].ToString();
                        // Writes key=value, the format LoadPreferences parses. The password entry
                        // is the encrypted Base64 text, never the plain password.
                        F.WriteLine(key + "=" + value);
                    }
                    F.Close();
                    movedToBackup = false;
                    if(File.Exists(_config_file + ".tmp"))//delete the original file now, since we now have a nice looking new file
                        File.Delete(_config_file + ".tmp");
                }
                catch (Exception ex)
                {
                    Logger.log("WARRAN-SP2: An error occured while writing the preference values to the config file : " + ex.Message, LoggingOption.ShowOnConsole);
                    if(F != null)
                    {
                        try { F.Close(); } catch (Exception) { }
                    }
                    //replace the original backedup file
                    if(movedToBackup && File.Exists(_config_file + ".tmp"))
                    {
                        if(File.Exists(_config_file))
                            File.Delete(_config_file);
                        File.Move(_config_file + ".tmp", _config_file);
                    }
                    return;
                }
                Logger.log("WARRAN-SPF3: The user preferences were successfully added/updated and saved to " + _config_file, LoggingOption.ShowOnConsole);
            }
            else//no config file - that means we would be reading and writing to the registry.
            {
                try
                {
                    // The key is opened writable here unless a handle is already held. If the key does not
                    // exist, this gives null, nothing is saved, and the key is not created here.
                    if (_userPrefsRegKey == null)
                    {
                        _userPrefsRegKey = Registry.LocalMachine.OpenSubKey(registrypath, true);
                    }
                    if (_userPrefsRegKey == null)
                    {
                        Logger.log("WARRAN-SPF6: The registry key " + registrypath + " was not found, so the user preferences were not saved.", LoggingOption.ShowOnConsole);
                        return;
                    }
                    string[] keys = System.Linq.Enumerable.ToArray(propertiesTable.Keys);
                    foreach (string key in keys )
                    {
                        string value = propertiesTable[key].ToString();
                        SetPreferenceValueToRegistry(key, value);
                    }
                    _userPrefsRegKey.Close();
                    _userPrefsRegKey = null;
                    Logger.log("WARRAN-SPF4: The user preferences were successfully added/updated and saved to the registry.", LoggingOption.ShowOnConsole);
                }
                catch (Exception ex)
                {
                    Logger.log("WARRAN-SPF5: An error occured while writing the preference values to the registry : " + ex.Message, LoggingOption.ShowOnConsole);
                    return;
                }
            }
        }

        /// <summary>
        /// This gets all of the user preferences by prompting the user and then saves them.
        /// </summary>
        public void SetPreferences()
        {
            Logger.log("WARRAN-SPG1: Entering");
            // Pressing Enter keeps the current table value. LoadPreferences should therefore run
            // first, or every skipped option is saved as "".
            string val = "";
            System.Console.WriteLine();
            System.Console.WriteLine("CONFIGURATION OPTIONS");
            System.Console.WriteLine("Note: Simply press enter for an option that needs to be skipped and unchanged.");
            System.Console.WriteLine();

            System.Console.Write("Enter Proxy User Domain :");
            val = Console.ReadLine();
            if (val != null && val != "")
            {
                this.ProxyUserDomain = val;
            }

            System.Console.Write("Enter Proxy User Name :");
            val = Console.ReadLine();
            if (val != null && val != "")
            {   
                this.ProxyUserName = val;
            }

            // The password is asked for only when a user name is known, either typed just now or
            // loaded. Without one, UserCredentials uses the default credentials and never reads
            // the password.
            if (ProxyUserName != "")
            {
                System.Console.Write("Enter User Password :");
                val = ReadPassword();
                if (val != null && val != "")
                {
                    this.ProxyUserPassword = val;
                }
            }

            
            System.Console.Write("Enter Proxy Server (e.g. http://proxy.torritix.com<:port_number> ) :");
            val = Console.ReadLine();
            if (val != null && val != "")
            {
                this.ProxyServer = val;
            }

            System.Console.Write("Enter output format - csv, xml or db(default) :");
            val = Console.ReadLine();
            if (val != null && val != "")
            {
                this.OutputFormat = val;
            }

            // The connection string is requested whenever the format is neither csv nor xml. That
            // covers "db" and also the "" left when no format was loaded or typed.
            if (!this.OutputFormat.Equals("csv", StringComparison.CurrentCultureIgnoreCase) &&
                !this.OutputFormat.Equals("xml", StringComparison.CurrentCultureIgnoreCase))
            {

                System.Console.Write("Enter Connection String for Database to output (e.g. Provider=SQLOLEDB;Server=SERVER;Database=SMS_ATX;Integrated Security=SSPI;) :");
                val = Console.ReadLine();
                if (val != null && val != "")
                {
                    this.DbConnectionString = val;
                }
            }

            System.Console.Write("Enter WMI Namespace for SCCM (e.g. root\\SMS\\site_atx ) :");
            val = Console.ReadLine();
            if (val != null && val != "")
            {
                this.WmiNamespace = val;
            }

            System.Console.Write("Enter Full Computer Name or IP Address for SCCM WMI(e.g. 127.0.0.1) :");
            val = Console.ReadLine();
            if (val != null && val != "")
            {
                this.WmiComputer = val;
            }



            Logger.log("WARRAN-SPG2: finished.");
            // Saves every entry, including those that were not prompted for in this run.
            SavePreferences();
         }

        public ICredentials UserCredentials
        {
            // With no user name the process's default credentials are used. With a user and a
            // domain, a three-part NetworkCredential is built; with a user only, a two-part one.
            // For example, user "jsmith" with domain "CORP" gives NetworkCredential("jsmith",
            // password, "CORP"). The password comes from decrypting the stored value, which may be
            // "".
            get
            {
                //If UserCredentials not being provided
                if (ProxyUserName == "")
                {
                    Logger.log("WARRAN-UCS1:  Using DefaultCredentials");
                    //Use the default credentials
                    return System.Net.CredentialCache.DefaultCredentials;
                }
                else
                {
                    //Otherwise check to see if we want to use domain
                    if (ProxyUserDomain != "")
                    {
                        Logger.log("WARRAN-UCS2: Using NetworkCredential(ProxyUserName, ProxyUserPassword, ProxyUserDomain)");
                        return new System.Net.NetworkCredential(ProxyUserName, ProxyUserPassword, ProxyUserDomain);
                    }
                    else
                    {
                        Logger.log("WARRAN-UCS3: Using NetworkCredential(ProxyUserName, ProxyUserPassword");
                        return new System.Net.NetworkCredential(ProxyUserName, ProxyUserPassword);
                    }
                }
            }
        }

        /// <summary>
        /// This method reads the preferrence value from the registry and returns the value back
        /// </summary>
        /// <param name="regValueToQuery"></param>
        /// <returns></returns>
        private string GetPreferenceValueFromRegistry(string regValueToQuery)
        {
            // Returns "" when the key handle is null or the value does not exist. Any stored type
            // is converted with ToString; for example, a DWORD 5 becomes "5".
            string regValue = "";
            if (_userPrefsRegKey != null  )
            {
                if (_userPrefsRegKey.GetValue(regValueToQuery) != null)
                {
                    regValue = _userPrefsRegKey.GetValue(regValueToQuery).ToString();
                }
            }
            Logger.log("WARRAN-GPV1: returning: " + regValue.ToString());
            return regValue;
        }

        /// <summary>
        /// This method writes the preferrence value to the registry
        /// </summary>
        /// <param name="regValueToSet"></param>
        /// <param name="value"></param>
        private void SetPreferenceValueToRegistry(string regValueToSet, string value)
        {
            // An exception while writing one value is logged and swallowed, so the loop in
            // SavePreferences carries on with the remaining values.
            Logger.log("WARRAN-SPV1: Entering");

            try
            {
                if (_userPrefsRegKey != null)
                {
                    _userPrefsRegKey.SetValue(regValueToSet, value);
                }
            }
            catch (Exception ex)
            {
                Logger.log("WARRAN-SPV2: Failed to set the user preference value " + regValueToSet + " due to an exception : " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Prompt user for password, hiding the input by drawing it in the background color.
        /// </summary>
        /// <returns>Password string provided by user</returns>
        private static String ReadPassword()
        {
            // The typed text is drawn in the background colour so it is invisible, then the
            // previous colour is restored. When standard input has ended, ReadLine gives null, and
            // the caller treats that like an empty entry.
            Logger.log("WARRAN-RPW1: Entering");
            ConsoleColor currentForeground = Console.ForegroundColor;
            Console.ForegroundColor = Console.BackgroundColor;
            string password = Console.ReadLine();
            Console.ForegroundColor = currentForeground;
            return password;
        }

        /// <summary>
        /// Encrypt a passsword for storage.
        /// </summary>
        /// <param name="password">Unecrypted password</param>
        /// <returns>Encrypted password</returns>
        private static string ProtectPassword(string password)
        {
            // "" maps to "" without calling DPAPI, so an empty stored value means no password.
            // Other input is encoded as UTF-16 bytes and encrypted with CurrentUser scope and no
            // extra entropy, so only the same Windows account can decrypt it; the result is stored
            // as Base64.
            Logger.log("WARRAN-PPW1: Entering");
            if (password == "")
            {
                return "";
            }

            byte[] pwdBytes = System.Text.Encoding.Unicode.GetBytes(password);

            byte[] encBytes = ProtectedData.Protect(pwdBytes, null, DataProtectionScope.CurrentUser);

            return Convert.ToBase64String(encBytes);
        }

        /// <summary>
        /// Decrypt a password encrypted with ProtectPassword(...)
        /// </summary>
        /// <param name="protectedPassword">Encrypted password</param>
        /// <returns>Decrypted password</returns>
        private static string UnprotectPassword(string protectedPassword)
        {
            // This is the exact reverse of ProtectPassword. Convert.FromBase64String throws
            // FormatException on malformed text, and ProtectedData.Unprotect throws
            // CryptographicException for data from another account; the ProxyUserPassword getter
            // catches both.
            Logger.log("WARRAN-UPW1: Entering");
            if (protectedPassword == "")
            {
                return "";
            }

            byte[] encBytes = Convert.FromBase64String(protectedPassword);

            byte[] pwdBytes = ProtectedData.Unprotect(encBytes, null, DataProtectionScope.CurrentUser);

            return System.Text.Encoding.Unicode.GetString(pwdBytes);
        }
    }
}
