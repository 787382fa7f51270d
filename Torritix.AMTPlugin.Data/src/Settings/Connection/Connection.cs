/*
 * Holds one managed computer's sign-in and network settings and builds a management web-service
 * client from values passed in. Both passwords live only in protected form in private fields. The
 * plain properties protect a value on set and unprotect it on every get, while the Encrypted
 * properties read or replace the stored form directly. CreateConnection reads none of the instance
 * state: the caller passes host, credentials and flags and gets back a client with its address,
 * credentials and authentication scheme set.
 */
using System;
using Intel.Management.Wsman;
using Torritix.AMTPlugin.Utils.Encryption;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Settings.Connection
{
    /// <summary>
    /// Bean class represents AMT credentials and network details.
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// Password for AMT.
        /// </summary>
        private string _password;

        /// <summary>
        /// Password for windows authentication.
        /// </summary>
        private string _winPassword;

        /// <summary>
        /// Username for AMT.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Password for AMT.
        /// </summary>
        public string Password
        {
            // Every read unprotects the stored value again, so the plain password is never held in
            // a field of this class.
            get { return Cryptor.UnprotectPassword(_password); }
            set { _password = Cryptor.ProtectPassword(value); }
        }

        /// <summary>
        /// Gets/Sets the password in protected (encrypted) format.
        /// </summary>
        public string PasswordEncrypted
        {
            // No protection step runs here, so a value set through this property must already be
            // in protected form, or later reads of Password will try to unprotect plain text.
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Kerberos credentials.
        /// </summary>
        public bool Kerberos { get; set; }

        /// <summary>
        /// TLS information.
        /// </summary>
        public bool Tls { get; set; }

        /// <summary>
        /// Username for windows authentication (for Kerberos).
        /// </summary>
        public string WinUsername { get; set; }

        /// <summary>
        /// Password for windows authentication (for Kerberos).
        /// </summary>
        public string WinPassword
        {
            get { return Cryptor.UnprotectPassword(_winPassword); }
            set { _winPassword = Cryptor.ProtectPassword(value); }
        }

        /// <summary>
        /// Gets/Sets the windows password in protected (encrypted) format.
        /// </summary>
        public string WinPasswordEncrypted
        {
            get { return _winPassword; }
            set { _winPassword = value; }
        }

        /// <summary>
        /// Network address of the managed system.
        /// </summary>
        public string NetworkAddress { get; set; }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public Connection()
        {
            // Passwords are assigned through the protecting properties, so both password fields
            // hold protected form from construction on.
            Username = String.Empty;
            Password = String.Empty;
            Kerberos = false;
            Tls = false;
            WinUsername = String.Empty;
            WinPassword = String.Empty;
            NetworkAddress = String.Empty;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="connection">Connection object.</param>
        public Connection(Connection connection)
        {
            // The passwords are copied through the plain properties, so each is unprotected from
            // the source and protected again for this object rather than sharing the stored
            // strings.
            Username = connection.Username;
            Password = connection.Password;
            Kerberos = connection.Kerberos;
            Tls = connection.Tls;
            WinUsername = connection.WinUsername;
            WinPassword = connection.WinPassword;
            NetworkAddress = connection.NetworkAddress;
        }

        /// <summary>
        /// Produces a string representation of this configuration.
        /// </summary>
        /// <returns>String representation of this configuration.</returns>
        public override String ToString()
        {
            // Passwords are left out on purpose, so this text can go to the log without exposing
            // them.
            return
                Log.CLASS_BEGIN +
                    "Username: " + Username + Log.STR_DELIM +
                    "Kerberos: " + Kerberos + Log.STR_DELIM +
                    "Tls: " + Tls + Log.STR_DELIM +
                    "WinUsername: " + WinUsername + Log.STR_DELIM +
                    "NetworkAddress: " + NetworkAddress +
                Log.CLASS_END;
        }
        /// <summary>
        /// This method creates WSMan client.
        /// </summary>
        /// <param name="hostName">Host name or IP address of managed system.</param>
        /// <param name="username">Logon user name.</param>
        /// <param name="password">Logon password.</param>
        /// <param name="isTLS">Transport Layer Security information.</param>
        /// <param name="isKerberos">Kerberos credentials.</param>
        /// <returns>Returns the wsmanClient object.</returns>
        public IWsmanConnection CreateConnection(string hostName, string username, string password, bool isTLS, bool isKerberos)
        {
            Log.write(LogLevel.Verbose, "CONNT-CCN1: Entering ");
            IWsmanConnection wsmanClient = null;
            try
            {
                // Declare wsman client...
                wsmanClient = new WsmanConnection();
                Log.write(LogLevel.Verbose, "CONNT-CCN2: Object wsmanClient is created.");

                string address = null;

                if (isTLS)
                    address = "https://" + hostName + ":16993/wsman";
                else
                    address = "http://" + hostName + ":16992/wsman";


                // Only settings are assigned here; nothing is sent to the host.
                wsmanClient.Address = address;
                wsmanClient.Username = username;
                wsmanClient.Password = password;

                // Windows sign-in uses the "Negotiate" scheme and every other case uses "Digest",
                // so the isKerberos flag alone picks between the two.
                if (isKerberos)
                    wsmanClient.AuthenticationScheme = "Negotiate";
                else
                    wsmanClient.AuthenticationScheme = "Digest";
            }
            catch (Exception e)
            {
                // The failure is logged and then thrown again, so a caller never gets back a
                // half-built client.
                Log.write(LogLevel.Verbose, "CONNT-CCN3: Exception occured.{0}" + e.Message);
                throw e;
            }
            return wsmanClient;
        }

    }
}
