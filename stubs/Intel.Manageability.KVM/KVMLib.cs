/*
 * Stand-in of the Intel AMT SDK's KVM redirection library (Intel.Manageability.KVM): the proxy that
 * a VNC viewer connects to on this machine (127.0.0.1) and that carries the session to the device's
 * redirection port. Its settings are those of the program that uses it (the Host, UseTLS and UseRFB
 * of the program's Properties.Settings), read when asked for. KVMStart answers from the AMT device
 * stand-in (stubs/AmtDevice): it fails (1) when no device answers at the host and (2) when the
 * device's redirection listener or KVM service point is not enabled; else it listens on a free
 * loopback port, which nothing relays any further: no device screen can be had here.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using AmtDevice;

namespace Intel.Manageability.KVM
{
    public static class KVMLibSDK
    {
        private static TcpListener _listener;

        public static KVMLibSettings Settings { get; set; }

        public static KVMLibProxy Proxy { get; set; }

        /// <summary>Starts the library (the caller passes empty strings); 0 when it is ready.</summary>
        public static int KVMInit(string configuration, string log, string reserved)
        {
            return 0;
        }

        /// <summary>The certificates for a TLS redirection session; 0 when taken.</summary>
        public static int KVMSetCertificates(string certificateFile, string privateKeyFile, string password)
        {
            return 0;
        }

        /// <summary>Opens the local end of the redirection session; 0 and the local port when it is open.</summary>
        public static int KVMStart(ref ushort localPort)
        {
            Device device = Settings == null ? null : DeviceStore.Find(Settings.GetHost());
            if (device == null)
            {
                return 1;
            }
            bool listening = device.Enumerate("AMT_RedirectionService").Any(s => string.Equals(s["ListenerEnabled"], "true", StringComparison.OrdinalIgnoreCase));
            bool kvmEnabled = device.Enumerate("CIM_KVMRedirectionSAP").Any(s => s["EnabledState"] == "2" || s["EnabledState"] == "6");
            if (!listening || !kvmEnabled)
            {
                return 2;
            }
            KVMStop();
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            localPort = (ushort)((IPEndPoint)_listener.LocalEndpoint).Port;
            return 0;
        }

        /// <summary>Closes the local end of the session; 0.</summary>
        public static int KVMStop()
        {
            if (_listener != null)
            {
                _listener.Stop();
                _listener = null;
            }
            return 0;
        }
    }

    /// <summary>Where the session goes: the host, and the port (5900 for RFB, else the redirection port).</summary>
    public class KVMLibSettings
    {
        public string GetHost()
        {
            return Convert.ToString(Setting("Host") ?? string.Empty);
        }

        public int GetPort()
        {
            if (true.Equals(Setting("UseRFB")))
            {
                return 5900;
            }
            return true.Equals(Setting("UseTLS")) ? 16995 : 16994;
        }

        // A setting of the program's Properties.Settings (found in the entry assembly), or null.
        private static object Setting(string name)
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry == null)
            {
                return null;
            }
            Type[] types;
            try
            {
                types = entry.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (Type type in types.Where(t => t.Name == "Settings" && typeof(ApplicationSettingsBase).IsAssignableFrom(t)))
            {
                PropertyInfo instance = type.GetProperty("Default", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                ApplicationSettingsBase settings = instance == null ? null : instance.GetValue(null, null) as ApplicationSettingsBase;
                if (settings != null && settings.Properties[name] != null)
                {
                    return settings[name];
                }
            }
            return null;
        }
    }

    /// <summary>The HTTP proxy between this machine and the device (none here).</summary>
    public class KVMLibProxy
    {
    }
}
