using Torritix.SccmPlugin.AMTPlugin.Utils.Encryption;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection
{
    /// <summary>
    /// Remote connection POCO 
    /// </summary>
    public class Connection
    {
        // holds the encrypted AMT password string.
        private string _password;

        // Holds the encrypted AMT Windows password string.
        private string _winPassword;

        #region Properties

        /// <summary>
        /// gets or sets AMT username
        /// </summary>
        public string Username { get; set; }


        /// <summary>
        /// gets or sets AMT password
        /// </summary>
        public string Password
        {
            get
            {
                return Cryptor.UnprotectPassword(_password);
            }
            set
            {
               _password = Cryptor.ProtectPassword(value);
            }
        }

        /// <summary>
        /// Gets or sets AMT Encrypted password         
        /// </summary>
        public string PasswordEncrypted
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        /// <summary>
        /// Gets or sets the Kerberos boolean flag
        /// </summary>
        public bool Kerberos { get; set; }

        /// <summary>
        /// Gets or sets the TLS boolean flag
        /// </summary>
        public bool Tls { get; set; }

        /// <summary>
        /// gets or sets AMT windows username
        /// </summary>
        public string WinUsername { get; set; }

        /// <summary>
        /// Gets or sets the AMT Windows password
        /// </summary>
        public string WinPassword
        {
            get
            {
                return Cryptor.UnprotectPassword(_winPassword);
            }
            set
            {
                _winPassword = Cryptor.ProtectPassword(value);
            }
        }

        public string WinPasswordEncrypted
        {
            get
            {
                return _winPassword;
            }
            set
            {
                _winPassword = value;
            }
        }

        /// <summary>
        /// Gets or sets FQDN or IP address of reporting machine
        /// </summary>
        public string NetworkAddress { get; set; }

        #endregion Properties

        /// <summary>
        /// Default Remote Connection Constructor
        /// </summary>
        public Connection()
        {
            //Default to AMT Username/Password authentication
            Username = string.Empty;
            Password = string.Empty;
            Kerberos = false;
            Tls = false;
            WinUsername = string.Empty;
            WinPassword = string.Empty;
            NetworkAddress = string.Empty;
        }

        /// <summary>
        /// Remote connection object constructor
        /// </summary>
        /// <param name="connection"></param>
        public Connection(Connection connection)
        {
            // Default to AMT Username/Password authentication
            Username = connection.Username;
            // reset to raw value
            Password = connection.Password;
            Kerberos = connection.Kerberos;
            Tls = connection.Tls;
            WinUsername = connection.WinUsername;
            // reset to raw value
            WinPassword = connection.WinPassword;
            NetworkAddress = connection.NetworkAddress;
        }

        /// <summary>
        /// To String method override to log the connection informations
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return(Log.CLASS_BEGIN +
                "Username: " + Username + Log.STR_DELIM +
                "Kerberos: " + Kerberos + Log.STR_DELIM +
                "Tls: " + Tls + Log.STR_DELIM +
                "WinUsername: " + WinUsername + Log.STR_DELIM +
                "NetworkAddress: " + NetworkAddress +
                Log.CLASS_END);
        }
    }
}
