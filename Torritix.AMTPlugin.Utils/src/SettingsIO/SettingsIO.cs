/*
 * Holds program settings in a static dictionary that loadProgramSettings fills from
 * ProgramSettings.xml, converting each Value according to the text of its Type element. Reads and
 * writes work only after a successful load; until then readProgramSetting returns null and
 * writeProgramSetting returns false. Each write rewrites the whole file from the dictionary and
 * derives each Type from the value's runtime type. The database connection string's password is
 * decrypted through Cryptor on load and protected again on save, so it is plain in memory.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.Encryption;
using System.Data.SqlClient;

namespace Torritix.AMTPlugin.Utils.SettingsIO
{
    /// <summary>
    /// ProgramSettings.xml file format
    /// <ProgramSettings>
    ///     <Setting>
    ///         <Name>ExecutionPath</Name>
    ///         <Type>string</Type>
    ///         <Value>.</Value>
    ///     </Setting>
    ///     <Setting>
    ///         <Name>TaskHistoryLimit</Name>
    ///         <Type>int</Type>
    ///         <Value>100</Value>
    ///     </Setting>
    /// </ProgramSettings>
    /// </summary>
    public static class SettingsIO
    {
        /// <summary>
        /// Load and save compare each setting name with this exactly and case-sensitively to decide
        /// whether to decrypt or encrypt the password.
        /// </summary>
        private const string KEY_DATABASE_CONNECTION = "DBConnString";
        public const string KEY_EXECUTION_PATH = "ExecutionPath";
        public const string KEY_DATA_STORAGE_TYPE = "DataStorageType";
        public const string KEY_DATA_STORAGE_FILE_LOCATION = "DataStorageFileLocation";
        public const string KEY_LOG_LEVEL = "LogLevel";
        public const string KEY_LOG_LOCATION = "LogLocation";
        public const string KEY_TASK_HISTORY_LIMIT = "TaskHistoryLimit";
        public const string KEY_DEFAULT_SCHEDULE_TIME = "DefaultScheduleTime";
        public const string KEY_TASK_SCHEDULING_ENABLED = "TaskSchedulingEnabled";
        public const string KEY_MEBX_USERNAME = "MEBxUsername";
        public const string KEY_MEBX_PASSWORD = "MEBxPassword";
        public const string KEY_KERBEROS = "Kerberos";
        public const string KEY_TLS = "TLS";
        public const string KEY_WINUSERNAME = "WinUsername";
        public const string KEY_WINPASSWORD = "WinPassword";
        public const string KEY_WIPEHDDMENU = "MenuWipeHdd";
        public const string KEY_WINDOWHEIGHT = "WindowHeight";
        public const string KEY_WINDOWWIDTH = "WindowWidth";
        public const string KEY_WINDOWSTATE = "WindowState";
        public const string KEY_TASKQUEUEAUTOREFRESH = "TaskQueueRefresh";
        public const string KEY_EXECUTION_INTERVAL = "ExecutionInterval";
        public const string KEY_DATASOURCE_TYPE = "DataSourceType";
        public const string KEY_WAITFORPOWERON_SLEEP_PERIOD_PER_ATTEMPT = "WaitForPowerOnSleepPeriodPerAttempt";
        public const string KEY_WAITFORPOWERON_TIMEOUT_PERIOD = "WaitForPowerOnTimeoutPeriod";
        public const string KEY_WAITFORRESUME_SLEEP_PERIOD = "WaitForResumeSleepPeriod";

        #region Data elements for parsing XML
        /// <summary>
        /// The name is relative, so load and save resolve it against the process's current working
        /// directory.
        /// </summary>
        private const string XML_FILE_NAME  = "ProgramSettings.xml";
        /// <summary>
        /// Written as the root's version attribute on save; loading does not check it.
        /// </summary>
        private const string XML_FILE_VERSION = "1.0";
        private const string ATTR_FILE_VERSION = "version";
        private const string ELEM_CONTAINER = "ProgramSettings";
        private const string ELEM_SETTING   = "Setting";
        private const string ELEM_NAME      = "Name";
        private const string ELEM_VALUE     = "Value";
        private const string ELEM_TYPE      = "Type";
        private const string TYPE_STRING    = "string";
        private const string TYPE_BOOL      = "bool";
        private const string TYPE_INT       = "int";
        private const string TYPE_DOUBLE    = "double";
        #endregion
        /// <summary>
        /// Matched case-sensitively on load, so only this exact spelling triggers decryption.
        /// </summary>
        private const string ConStrPassword = "Password=";

        /// <summary>
        /// Both fields are set only after a complete, successful load; a failed load leaves them as
        /// they were.
        /// </summary>
        private static bool initialized;
        private static IDictionary<string, object> programSettings;

        /// <summary>
        /// Parses every Setting into a new dictionary and swaps it in only if all of them succeed.
        /// Any exception abandons the whole load, logs at NORMAL and returns false. Causes include
        /// a missing file or root element, a value that cannot be read as its type, or a repeated
        /// Name, which makes Add throw.
        /// </summary>
        public static bool loadProgramSettings()
        {
            IDictionary<string, object> loadedSettings = new Dictionary<string, object>();
            XDocument programSettingsXML;
            try
            {
                programSettingsXML = XDocument.Load(XML_FILE_NAME);
                foreach (XElement el in programSettingsXML.Element(ELEM_CONTAINER).Elements(ELEM_SETTING))
                {
                    string name = (string)el.Element(ELEM_NAME);
                    string type = (string)el.Element(ELEM_TYPE);
                    XElement valueElement = el.Element(ELEM_VALUE);
                    object value = null;

                    // Type text is matched ignoring case, and unknown types are kept as strings.
                    // For example, Type "Int" with Value "100" stores a boxed int 100, and a bool
                    // Value may be "true" or "1".
                    switch(type.ToLower())
                    {
                        case TYPE_STRING:
                            value = (string) valueElement;
                            break;
                        case TYPE_BOOL:
                            value = (bool) valueElement;
                            break;
                        case TYPE_INT:
                            value = (int) valueElement;
                            break;
                        case TYPE_DOUBLE:
                            value = (double) valueElement;
                            break;
                        default:
                            value = (string) valueElement;
                            break;
                    }
                    // The password is decrypted before storing, so the dictionary holds the plain
                    // password.
                    if (name.Equals(KEY_DATABASE_CONNECTION))
                    {
                        DecryptDatabasePassword(ref value);
                    }
                    loadedSettings.Add(name, value);
                }
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.NORMAL, ex, "SETING-LPS1: ");
                return false;
            }

            programSettings = loadedSettings;
            initialized = true;
            return true;
        }
        /// <summary>
        /// Returns null both before a successful load and for a missing key, and key lookup is
        /// case-sensitive. Missing keys are logged at NORMAL, except the four keys named in the
        /// switch.
        /// </summary>
        public static object readProgramSetting(string key)
        {
            object result = null;
            if (initialized)
            {
                if (programSettings.ContainsKey(key))
                {
                    result = programSettings[key];
                }
                else
                {
                    switch (key)
                    {
                        case KEY_EXECUTION_PATH:
                        // We dont need reading execution path from programsettings.xml file to be logged to the log file
                        case KEY_DEFAULT_SCHEDULE_TIME:
                        // Not logging Default Schedule time because it is not available normally.
                        case KEY_LOG_LEVEL:
                        case KEY_LOG_LOCATION:
                        // The logger itself reads these settings, logging them would never end
                            break;
                        default:
                            Log.write(LogLevel.NORMAL, "SETING-RPS1: Unable to read program setting for key: " + key);
                            break;
                    }
                }
            }
            return result;
        }

        public static object readDatabaseConnectionString()
        {
            return readProgramSetting(KEY_DATABASE_CONNECTION);
        }

        /// <summary>
        /// Adds or replaces the value, then rewrites the whole file. Before a load it changes
        /// nothing and returns false. If the save fails it also returns false, but the new value
        /// stays in memory.
        /// </summary>
        public static bool writeProgramSetting(string key, object value)
        {
            bool result =  false;
            if (initialized)
            {
                if (programSettings.ContainsKey(key))
                {
                    programSettings[key] = value;
                }
                else
                {
                    programSettings.Add(key, value);
                }
                result = saveProgramSettings();
            }
            return result;
        }

        public static bool writeDatabaseConectionString(object value)
        {
            return writeProgramSetting(KEY_DATABASE_CONNECTION, value);
        }

        /// <summary>
        /// The runtime type picks the Type text. Anything other than string, bool, int or double is
        /// written as "string" and loads back as a string. A null value throws here.
        /// </summary>
        private static string getDataType(object value)
        {
            string result = TYPE_STRING;
            Type objectType = value.GetType();
            if (objectType == typeof(string))
            {
                result = TYPE_STRING;
            }
            else if (objectType == typeof(bool))
            {
                result = TYPE_BOOL;
            }
            else if (objectType == typeof(int))
            {
                result = TYPE_INT;
            }
            else if (objectType == typeof(double))
            {
                result = TYPE_DOUBLE;
            }
            return result; 
        }

        private static bool saveProgramSettings()
        {
            bool result = false;
            if (initialized)
            {
                XElement programSettingsXML = new XElement(ELEM_CONTAINER,
                    new XAttribute(ATTR_FILE_VERSION, XML_FILE_VERSION));

                string name;
                string type;
                string value;

                foreach (KeyValuePair<string, object> keyValue in programSettings)
                {
                    name = keyValue.Key;
                    type = getDataType(keyValue.Value);
                    // Doubles go through XmlConvert so the text is culture-invariant and the
                    // double cast on load parses it. A bool becomes "True", which the bool cast on
                    // load accepts.
                    value = keyValue.Value is double ? XmlConvert.ToString((double)keyValue.Value) : keyValue.Value.ToString();

                    // Only the text being written is encrypted; the dictionary keeps the plain
                    // password.
                    if (name.Equals(KEY_DATABASE_CONNECTION))
                    {
                        EncryptDatabasePassword(ref value);
                    }

                    programSettingsXML.Add(new XElement(ELEM_SETTING,
                            new XElement(ELEM_NAME, name),
                            new XElement(ELEM_TYPE, type),
                            new XElement(ELEM_VALUE, value)
                        )
                    );
                }
                try
                {
                    // A failure to write the file is logged at NORMAL and returned as false.
                    // Exceptions raised while building the elements above are not caught here.
                    programSettingsXML.Save(XML_FILE_NAME);
                    result = true;
                }
                catch(Exception ex)
                {
                    Log.write(LogLevel.NORMAL, ex, "SETING-SPS1");
                }
            }
            return result;
        }

        private static void EncryptDatabasePassword(ref string connectionString)
        {
            // Strings without a password key, in any case or as "Pwd", are left as they are, and
            // an empty password is not encrypted.
            if (connectionString.IndexOf("Password", StringComparison.OrdinalIgnoreCase) == -1 &&
                connectionString.IndexOf("Pwd", StringComparison.OrdinalIgnoreCase) == -1)
            {
                return;
            }
            // The builder throws ArgumentException on a malformed string, and because this runs
            // outside the save's try block, that exception reaches the writeProgramSetting caller.
            // The output uses canonical key names, so "Server=s;Pwd=abc" is saved as "Data
            // Source=s;Password=" followed by the protected text. That exact "Password=" is what
            // loading looks for.
            SqlConnectionStringBuilder strBuilder = new SqlConnectionStringBuilder(connectionString);
            if (strBuilder.Password.Length > 0)
            {
                strBuilder.Password = Cryptor.ProtectPassword(strBuilder.Password);
            }
            connectionString = strBuilder.ConnectionString;
        }

        private static void DecryptDatabasePassword(ref object connectionString)
        {
            // Text without the exact "Password=" is loaded as it stands. Otherwise the stored
            // password goes through Cryptor.UnprotectPassword and the builder rebuilds the string.
            if (((string)connectionString).IndexOf(ConStrPassword) == -1)
            {
                return;
            }
            SqlConnectionStringBuilder strBuilder = new SqlConnectionStringBuilder(connectionString.ToString());
            strBuilder.Password = Cryptor.UnprotectPassword(strBuilder.Password);
            connectionString = strBuilder.ConnectionString;
        }

        /// <summary>
        /// Replaces any password with "xxxxxx" for display and leaves strings with no Password or
        /// Pwd key unchanged. As in EncryptDatabasePassword, the result is rebuilt with canonical
        /// key names, and a malformed string throws ArgumentException.
        /// </summary>
        public static string MaskDatabaseConnectionString(string connectionString)
        {
            if (connectionString.IndexOf("Password", StringComparison.OrdinalIgnoreCase) == -1 &&
                connectionString.IndexOf("Pwd", StringComparison.OrdinalIgnoreCase) == -1)
            {
                return connectionString;
            }
            SqlConnectionStringBuilder strBuilder = new SqlConnectionStringBuilder(connectionString);
            strBuilder.Password = "xxxxxx";
            return strBuilder.ConnectionString;
        }
     }
}
