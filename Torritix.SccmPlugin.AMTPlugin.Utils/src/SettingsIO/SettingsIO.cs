using Torritix.SccmPlugin.AMTPlugin.Utils.Encryption;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Xml.Linq;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO
{
    /// <summary>
    /// Static container for program settings.
    /// </summary>
    public static class SettingsIO
    {
        #region Program Setting Keys
        // setting keys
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

        // file name of program settings file
        private const string XML_FILE_NAME = "ProgramSettings.xml";
        private const string XML_FILE_VERSION = "1.0";

        // xml element & attribute names
        private const string ATTR_FILE_VERSION = "version";
        private const string ELEM_CONTAINER = "ProgramSettings";
        private const string ELEM_SETTING = "Setting";
        private const string ELEM_NAME = "Name";
        private const string ELEM_VALUE = "Value";
        private const string ELEM_TYPE = "Type";
        private const string TYPE_STRING = "string";
        private const string TYPE_BOOL = "bool";
        private const string TYPE_INT = "int";
        private const string TYPE_DOUBLE = "double";

        private const string ConStrPassword = "Password=";

        #endregion

        private static bool initialized = false;
        private static IDictionary<string, object> programSettings = null;

        /// <summary>
        /// Load program settings from <see cref="XML_FILE_NAME"/>.
        /// </summary>
        /// <returns><code>true</code> if program settings were loaded; otherwise, <code>false</code>.</returns>
        public static bool loadProgramSettings()
        {
            IDictionary<string, object> loadedSettings = new Dictionary<string, object>();

            try
            {
                // load xml file
                XDocument xmlDocument = XDocument.Load(XML_FILE_NAME);

                // iterate each setting
                foreach (XElement setting in xmlDocument.Element(ELEM_CONTAINER).Elements(ELEM_SETTING))
                {
                    // retrieve XML element contents
                    string name = (string)setting.Element(ELEM_NAME);
                    string type = (string)setting.Element(ELEM_TYPE);
                    XElement valueElement = setting.Element(ELEM_VALUE);

                    // parse data types
                    object value = null;

                    switch (type.ToLower())
                    {
                        case TYPE_STRING:
                            value = (string)valueElement;
                            break;

                        case TYPE_BOOL:
                            value = (bool)valueElement;
                            break;

                        case TYPE_INT:
                            value = (int)valueElement;
                            break;

                        case TYPE_DOUBLE:
                            value = (double)valueElement;
                            break;

                        default:
                            value = (string)valueElement;
                            break;
                    }

                    if (name.Equals(KEY_DATABASE_CONNECTION))
                    {
                        DecryptDatabasePassword(ref value);
                    }

                    // add to program settings dictionary
                    loadedSettings.Add(name, value);
                }
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.NORMAL, ex);

                return false;
            }

            programSettings = loadedSettings;
            initialized = true;

            return true;
        }

        /// <summary>
        /// Read a setting.
        /// </summary>
        /// <param name="key">name of the setting key</param>
        /// <returns>value of the setting</returns>
        public static object readProgramSetting(string key)
        {
            object value = null;

            if (initialized)
            {
                if (programSettings.ContainsKey(key))
                {
                    value = programSettings[key];
                }
                else
                {
                    switch (key)
                    {
                        case KEY_EXECUTION_PATH:
                        case KEY_DEFAULT_SCHEDULE_TIME:
                            // do nothing -- these settings are not defined in the config file
                            break;
                        default:
                            Log.write(LogLevel.NORMAL, "Unable to read program setting for key: " + key);
                            break;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Read the database connection string.
        /// </summary>
        /// <returns>database connection string</returns>
        public static object readDatabaseConnectionString()
        {
            return readProgramSetting(KEY_DATABASE_CONNECTION);
        }

        /// <summary>
        /// Write a setting.
        /// </summary>
        /// <param name="key">name of the setting key</param>
        /// <param name="value">new value of the setting</param>
        /// <returns><code>true</code> if successfully saved; otherwise, <code>false</code></returns>
        public static bool writeProgramSetting(string key, object value)
        {
            bool saved = false;

            if (initialized)
            {
                // update the dictionary
                if (programSettings.ContainsKey(key))
                {
                    // update
                    programSettings[key] = value;
                }
                else
                {
                    // add
                    programSettings.Add(key, value);
                }

                // save to disk
                saved = saveProgramSettings();
            }

            return saved;
        }

        /// <summary>
        /// Write the database connection string.
        /// </summary>
        /// <param name="value">new database connection string</param>
        /// <returns><code>true</code> if successfully saved; otherwise, <code>false</code></returns>
        public static bool writeDatabaseConectionString(object value)
        {
            return writeProgramSetting(KEY_DATABASE_CONNECTION, value);
        }
        
        /// <summary>
        /// Map a value to XML data type.
        /// </summary>
        /// <param name="value">value to map</param>
        /// <returns>XML data type</returns>
        private static string getDataType(object value)
        {
            string xmlDataType = TYPE_STRING;
            Type valueType = value.GetType();

            if (valueType == typeof(string))
            {
                xmlDataType = TYPE_STRING;
            }
            else if (valueType == typeof(bool))
            {
                xmlDataType = TYPE_BOOL;
            }
            else if (valueType == typeof(int))
            {
                xmlDataType = TYPE_INT;
            }
            else if (valueType == typeof(double))
            {
                xmlDataType = TYPE_DOUBLE;
            }

            return xmlDataType;
        }

        /// <summary>
        /// Save program settings to <see cref="XML_FILE_NAME"/>.
        /// </summary>
        /// <returns><code>true</code> if program settings were saved; otherwise, <code>false</code>.</returns>
        private static bool saveProgramSettings()
        {
            bool saved = false;

            if (initialized)
            {
                // create container element
                XElement containerElement = new XElement(ELEM_CONTAINER, new XAttribute(ATTR_FILE_VERSION, XML_FILE_VERSION));

                // iterate program settings dictionary
                foreach (KeyValuePair<string, object> setting in programSettings)
                {
                    // retrieve dictionary pair
                    string name = setting.Key;
                    string type = getDataType(setting.Value);
                    string value = Convert.ToString(setting.Value, CultureInfo.InvariantCulture);

                    if (name.Equals(KEY_DATABASE_CONNECTION))
                    {
                        EncryptDatabasePassword(ref value);
                    }

                    // build xml setting element
                    XElement settingElement = new XElement(ELEM_SETTING,
                        new XElement(ELEM_NAME, name),
                        new XElement(ELEM_TYPE, type),
                        new XElement(ELEM_VALUE, value)
                    );

                    // add setting to xml container element
                    containerElement.Add(settingElement);
                }

                // save xml file
                try
                {
                    containerElement.Save(XML_FILE_NAME);
                    saved = true;
                }
                catch (Exception ex)
                {
                    Log.write(LogLevel.NORMAL, ex);
                }
            }

            return saved;
        }

        /// <summary>
        /// Encrypt the password portion of the database connection string.
        /// </summary>
        /// <param name="connectionString">connection string to encrypt</param>
        private static void EncryptDatabasePassword(ref string connectionString)
        {
            // encrypt password only if it is included in connection string;
            //  it is possible to have a trusted connection with no password
            if (connectionString.IndexOf("Password", StringComparison.OrdinalIgnoreCase) == -1 &&
                connectionString.IndexOf("Pwd", StringComparison.OrdinalIgnoreCase) == -1)
            {
                return;
            }

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);

            if (builder.Password.Length > 0)
            {
                builder.Password = Cryptor.ProtectPassword(builder.Password);
            }

            connectionString = builder.ConnectionString;
        }

        /// <summary>
        /// Decrypt the password portion of the database connectin string.
        /// </summary>
        /// <param name="connectionString">connection string to decrypt</param>
        private static void DecryptDatabasePassword(ref object connectionString)
        {
            // decrypt password only if it is included in connection string;
            //  it is possible to have a trusted connection with no password
            if (((string)connectionString).IndexOf(ConStrPassword) == -1)
            {
                return;
            }

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString.ToString());
            builder.Password = Cryptor.UnprotectPassword(builder.Password);
            connectionString = builder.ConnectionString;
        }

        /// <summary>
        /// Remove the password from the database connection string.
        /// </summary>
        /// <param name="connectionString">database connection string to mask</param>
        /// <returns>masked connectin string</returns>
        public static string MaskDatabaseConnectionString(string connectionString)
        {
            if (connectionString.IndexOf("Password", StringComparison.OrdinalIgnoreCase) == -1 &&
                connectionString.IndexOf("Pwd", StringComparison.OrdinalIgnoreCase) == -1)
            {
                return connectionString;
            }

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            builder.Password = "xxxxxx";

            connectionString = builder.ConnectionString;

            return connectionString;
        }
    }
}
