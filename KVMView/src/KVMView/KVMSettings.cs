/*
 * The settings of one KVMView run: the command line the AMT plug-in starts the viewer with
 * (-host -user -pass -winusername -winpassword -sessiontimeout -defaultscreen [-tls] [-kerberos]
 * [-noptn | -optintimeout N]) or that ConnectForm restarts it with (-winrm), the credentials it
 * names, the files kept beside the program (TLS certificates, IDE-R library settings, log, help),
 * the local WinRM client configuration that WS-Man sessions need, random RFB passwords and the
 * link preference values.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.Matching;
using Torritix.AMTPlugin.Utils.PowerShell;
using KVMView.Properties;

namespace KVMView
{
    /// <summary>
    /// Session settings of the viewer; the persistent ones live in Properties.Settings.
    /// </summary>
    internal static class KVMSettings
    {
        /// <summary>Log level names, as LogComboBox lists them and Settings.LogLevel stores them.</summary>
        public const string NormalLogging = "Normal";
        public const string VerboseLogging = "Verbose";

        // AMT takes an RFB password of exactly eight characters
        private const int RFB_PASSWORD_LENGTH = 8;
        private const string RFB_LETTERS = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz";
        private const string RFB_DIGITS = "23456789";
        private const string RFB_SYMBOLS = "!#$%&*+-=?@";

        // Credentials named on the command line; null when not given there.
        private static string _userName;
        private static string _password;
        private static string _winUsername;
        private static string _winPassword;

        /// <summary>Trusted certificates (PEM) for TLS sessions, beside the program.</summary>
        public static string CertificateFile
        {
            get { return ProgramFile("KVMView.pem"); }
        }

        /// <summary>Settings of the IDE-R library (ConnectForm writes Resources.mc_ini_1 or mc_ini_2 to it).</summary>
        public static string IniFile
        {
            get { return ProgramFile("mc.ini"); }
        }

        /// <summary>Log of the session libraries, named by the IniFile; emptied at every start.</summary>
        public static string LogFile
        {
            get { return ProgramFile("KVMView.log"); }
        }

        /// <summary>Help of the viewer.</summary>
        public static string HelpFile
        {
            get { return ProgramFile("KVMView.chm"); }
        }

        private static string ProgramFile(string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(KVMSettings).Assembly.Location), name);
        }

        /// <summary>
        /// Reads the command line of this process into the session settings.
        /// </summary>
        /// <returns>true when the viewer window runs; false for -winrm, a run without a window</returns>
        public static bool ParseCommandLine()
        {
            return ParseCommandLine(Environment.GetCommandLineArgs().Skip(1).ToArray());
        }

        internal static bool ParseCommandLine(string[] args)
        {
            Log.write(LogLevel.DETAILS, "KVMVUE-PCL1: Entering with {0} arguments", args.Length);
            Settings settings = Settings.Default;
            bool window = true;

            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i].ToLowerInvariant())
                {
                    case "-host":
                        settings.Host = NextValue(args, ref i);
                        break;
                    case "-user":
                        _userName = NextValue(args, ref i);
                        break;
                    case "-pass":
                        _password = NextValue(args, ref i);
                        break;
                    case "-winusername":
                        _winUsername = NextValue(args, ref i);
                        break;
                    case "-winpassword":
                        _winPassword = NextValue(args, ref i);
                        break;
                    case "-sessiontimeout":
                        settings.SessionTimeout = uint.Parse(NextValue(args, ref i));
                        break;
                    case "-defaultscreen":
                        settings.DefaultScreen = int.Parse(NextValue(args, ref i));
                        break;
                    case "-tls":
                        settings.UseTLS = true;
                        break;
                    case "-kerberos":
                        settings.UseKerberos = true;
                        break;
                    case "-noptn":
                        settings.OptInPolicy = false;
                        break;
                    case "-optintimeout":
                        settings.OptInPolicy = true;
                        settings.OptInPolicyTimeout = uint.Parse(NextValue(args, ref i));
                        break;
                    case "-winrm":
                        window = false;
                        break;
                    default:
                        throw new ArgumentException("Unknown command line argument: " + args[i]);
                }
            }

            Log.write(LogLevel.DETAILS, "KVMVUE-PCL2: Exiting with host [{0}], window: {1}", settings.Host, window);
            return window;
        }

        private static string NextValue(string[] args, ref int i)
        {
            if (i + 1 >= args.Length)
            {
                throw new ArgumentException("A value is missing after " + args[i]);
            }
            return args[++i];
        }

        /// <summary>
        /// Puts the credentials named on the command line into the settings that the WS-Man
        /// session (UserName, Password) and the graceful power actions (WinUsername, WinPassword)
        /// read; credentials not named there keep their saved values.
        /// </summary>
        public static void LoadCredentials()
        {
            Log.write(LogLevel.DETAILS, "KVMVUE-LCR1: Entering ");
            Settings settings = Settings.Default;
            if (_userName != null)
            {
                settings.UserName = _userName;
            }
            if (_password != null)
            {
                settings.Password = _password;
            }
            if (_winUsername != null)
            {
                settings.WinUsername = _winUsername;
            }
            if (_winPassword != null)
            {
                settings.WinPassword = _winPassword;
            }
        }

        /// <summary>
        /// Lets the local WinRM client reach AMT devices: the TrustedHosts and AllowUnencrypted
        /// settings go into the client configuration through PowerShell. A failure (it needs an
        /// administrator) is logged; sessions to trusted hosts still work.
        /// </summary>
        public static void ConfigWinRm()
        {
            Log.write(LogLevel.DETAILS, "KVMVUE-CWR1: Entering ");
            Collection<object> parameters = new Collection<object>
            {
                Settings.Default.TrustedHosts,
                Settings.Default.AllowUnencrypted
            };

            var result = PSScriptManager.runScript(
    @"
    Set-Item WSMan:\localhost\Client\TrustedHosts -Value $args[0] -Force
    Set-Item WSMan:\localhost\Client\AllowUnencrypted -Value $args[1] -Force
    ",
                parameters);

            if (result == null)
            {
                Log.write(LogLevel.ERROR, "KVMVUE-CWR2: " + Resources.WINRM_CONFIG_FAILED);
            }
            else
            {
                Log.write(LogLevel.DETAILS, "KVMVUE-CWR3: " + Resources.WINRM_CONFIG_OK);
            }
        }

        /// <summary>
        /// A random RFB password that AMT takes: eight characters with an upper and a lower case
        /// letter, a digit and a symbol.
        /// </summary>
        public static string GenerateRFB()
        {
            string password;
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                do
                {
                    char[] chars = new char[RFB_PASSWORD_LENGTH];
                    chars[0] = Pick(random, RFB_LETTERS.Substring(0, 24));
                    chars[1] = Pick(random, RFB_LETTERS.Substring(24));
                    chars[2] = Pick(random, RFB_DIGITS);
                    chars[3] = Pick(random, RFB_SYMBOLS);
                    for (int i = 4; i < chars.Length; i++)
                    {
                        chars[i] = Pick(random, RFB_LETTERS + RFB_DIGITS);
                    }
                    // shuffle, so the kinds of character are not always in the same places
                    for (int i = chars.Length - 1; i > 0; i--)
                    {
                        int j = Next(random, i + 1);
                        char c = chars[i];
                        chars[i] = chars[j];
                        chars[j] = c;
                    }
                    password = new string(chars);
                }
                while (!AMTStrongPassword.IsAMTStrongPassword(password));
            }
            return password;
        }

        private static char Pick(RandomNumberGenerator random, string chars)
        {
            return chars[Next(random, chars.Length)];
        }

        private static int Next(RandomNumberGenerator random, int count)
        {
            byte[] bytes = new byte[4];
            random.GetBytes(bytes);
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)count);
        }

        /// <summary>
        /// The link preference of a setting or of AMT_EthernetPortSettings: 1 the ME owns the
        /// wireless link, 2 the host (OS) owns it, anything else means no wireless link.
        /// </summary>
        public static LinkPreference GetLinkPreference(uint value)
        {
            switch (value)
            {
                case 1:
                    return LinkPreference.ME;
                case 2:
                    return LinkPreference.Host;
                default:
                    return LinkPreference.None;
            }
        }

        public static LinkPreference GetLinkPreference(string value)
        {
            uint number;
            return uint.TryParse(value, out number) ? GetLinkPreference(number) : LinkPreference.None;
        }
    }
}
