/*
 * Stand-in of Intel AMT devices (none can be had here): the loader. Every SDK stand-in of stubs/
 * (Intel.Manageability, Intel.Management.Wsman, WSManAutomation, Intel.Manageability.KVM,
 * AmtDiscovery) and the PowerShell stand-in answer from the devices this file loads.
 *
 * Where: the folder named by the environment variable AMT_DEVICE_PATH (tests and runs point it at a
 * folder of tests/ data, or at a temporary copy of one); without it, the folder AmtDevices beside
 * the program. The device of a host is the file <host>.xml there (the host as the caller names it,
 * an address or a name, compared without case). A host with no file does not answer: see
 * DeviceStore.Connect.
 *
 * The data file (the plainest form: one element per instance, one child element per property):
 *
 *   <Device>
 *     <Account User="admin" Password="P@ssw0rd" />      optional, repeatable: the accounts the device
 *                                                         takes; without any, it takes every login
 *     <Instance Class="CIM_ComputerSystem" Id="host" Keys="CreationClassName,Name">
 *       <CreationClassName>CIM_ComputerSystem</CreationClassName>
 *       <Name>ManagedSystem</Name>
 *       <Dedicated>33</Dedicated>                         an array property repeats its element
 *     </Instance>
 *     <Instance Class="CIM_SystemDevice">                 an association: its properties point at
 *       <GroupComponent Ref="host" />                     other instances by their Id
 *       <PartComponent Ref="cpu0" />
 *     </Instance>
 *   </Device>
 *
 * Keys lists the key properties (the selectors of the instance's reference). Without it they are
 * the reference properties, else InstanceID, else those of CreationClassName, Name,
 * SystemCreationClassName, SystemName, DeviceID and Tag that the instance has. The resource URI of
 * a class follows its prefix (CIM_, AMT_, IPS_), as the WS-Man schemas do.
 *
 * State: each process keeps the devices it loaded in memory. A change (Put, or a method such as
 * RequestPowerStateChange) is also written to <host>.state.xml beside the data file, in the same
 * format, so that another process (a test checking what a program it started did) sees it; the
 * state file is read instead of the data file while it exists, and again whenever it changes.
 * Deleting it resets the device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace AmtDevice
{
    /// <summary>Finds, loads and saves the devices of the data folder.</summary>
    public static class DeviceStore
    {
        public const string PathVariable = "AMT_DEVICE_PATH";
        private const string StateSuffix = ".state.xml";

        private static readonly object _lock = new object();
        private static readonly Dictionary<string, Device> _devices = new Dictionary<string, Device>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The folder of the device data files.</summary>
        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(PathVariable);
                return string.IsNullOrEmpty(folder) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AmtDevices") : folder;
            }
        }

        /// <summary>The host part of what a caller names a device with: a host, host:port or a URL.</summary>
        public static string HostOf(string address)
        {
            string host = (address ?? string.Empty).Trim();
            int scheme = host.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                host = host.Substring(scheme + 3);
            }
            int slash = host.IndexOf('/');
            if (slash >= 0)
            {
                host = host.Substring(0, slash);
            }
            if (host.StartsWith("["))
            {
                return host.Substring(1, Math.Max(0, host.IndexOf(']') - 1));
            }
            if (host.Count(c => c == ':') == 1)
            {
                host = host.Substring(0, host.IndexOf(':'));
            }
            return host;
        }

        /// <summary>The device that answers at this host, or null when no data file names it.</summary>
        public static Device Find(string address)
        {
            string host = HostOf(address);
            if (host.Length == 0 || host.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !Directory.Exists(Folder))
            {
                return null;
            }
            string file = Directory.GetFiles(Folder, "*.xml").FirstOrDefault(f =>
                !f.EndsWith(StateSuffix, StringComparison.OrdinalIgnoreCase)
                && string.Equals(Path.GetFileNameWithoutExtension(f), host, StringComparison.OrdinalIgnoreCase));
            return file == null ? null : Load(file);
        }

        /// <summary>
        /// The device at this host, for a client logging in with these credentials. A host with no
        /// data file throws a DeviceException with StatusCode 0 ("Unable to connect to the remote
        /// server"); credentials that match none of the device's accounts throw one with StatusCode
        /// 401 ("(401) Unauthorized"), the way an HTTP client of the device reports them.
        /// </summary>
        public static Device Connect(string address, string user, string password)
        {
            Device device = Find(address);
            if (device == null)
            {
                throw new DeviceException(0, "Unable to connect to the remote server: no Intel(r) AMT device answers at " + HostOf(address));
            }
            if (!device.Accepts(user, password))
            {
                throw new DeviceException(401, "The remote server returned an error: (401) Unauthorized.");
            }
            return device;
        }

        /// <summary>Every device of the data folder (for a sweep of addresses).</summary>
        public static IList<Device> All()
        {
            if (!Directory.Exists(Folder))
            {
                return new List<Device>();
            }
            return Directory.GetFiles(Folder, "*.xml")
                .Where(f => !f.EndsWith(StateSuffix, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(f))
                .ToList();
        }

        private static Device Load(string dataFile)
        {
            lock (_lock)
            {
                string stateFile = StateFileOf(dataFile);
                string source = File.Exists(stateFile) ? stateFile : dataFile;
                DateTime stamp = File.GetLastWriteTimeUtc(source);
                Device device;
                if (_devices.TryGetValue(dataFile, out device) && device.Source == source && device.Stamp == stamp)
                {
                    return device;
                }
                device = Read(dataFile, source);
                device.Stamp = stamp;
                _devices[dataFile] = device;
                return device;
            }
        }

        private static string StateFileOf(string dataFile)
        {
            return Path.Combine(Path.GetDirectoryName(dataFile), Path.GetFileNameWithoutExtension(dataFile) + StateSuffix);
        }

        private static Device Read(string dataFile, string source)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(source);
            Device device = new Device(Path.GetFileNameWithoutExtension(dataFile), dataFile, source);

            foreach (XmlElement account in doc.DocumentElement.GetElementsByTagName("Account").OfType<XmlElement>())
            {
                device.Accounts.Add(new KeyValuePair<string, string>(account.GetAttribute("User"), account.GetAttribute("Password")));
            }

            List<XmlElement> elements = doc.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Instance").ToList();
            Dictionary<string, CimInstance> byId = new Dictionary<string, CimInstance>();
            List<CimInstance> instances = new List<CimInstance>();
            foreach (XmlElement element in elements)
            {
                string id = element.HasAttribute("Id") ? element.GetAttribute("Id") : "#" + (instances.Count + 1);
                string[] keys = element.GetAttribute("Keys").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                CimInstance instance = new CimInstance(element.GetAttribute("Class"), id, keys);
                byId[id] = instance;
                instances.Add(instance);
            }
            for (int i = 0; i < elements.Count; i++)
            {
                CimInstance instance = instances[i];
                foreach (XmlElement property in elements[i].ChildNodes.OfType<XmlElement>())
                {
                    CimInstance target = null;
                    if (property.HasAttribute("Ref") && !byId.TryGetValue(property.GetAttribute("Ref"), out target))
                    {
                        throw new InvalidDataException(source + ": " + instance.ClassName + "." + property.Name
                            + " points at Id '" + property.GetAttribute("Ref") + "', which no instance has");
                    }
                    instance.Properties.Add(new CimProperty(property.Name, target == null ? property.InnerText : null, target));
                }
                if (instance.KeyNames.Count == 0)
                {
                    instance.KeyNames.AddRange(DefaultKeys(instance));
                }
                device.Instances.Add(instance);
            }
            return device;
        }

        private static IEnumerable<string> DefaultKeys(CimInstance instance)
        {
            List<string> refs = instance.Properties.Where(p => p.Target != null).Select(p => p.Name).Distinct().ToList();
            if (refs.Count > 0)
            {
                return refs;
            }
            if (instance.Has("InstanceID"))
            {
                return new[] { "InstanceID" };
            }
            return new[] { "CreationClassName", "Name", "SystemCreationClassName", "SystemName", "DeviceID", "Tag" }.Where(instance.Has);
        }

        /// <summary>Writes the device's instances to its state file (called by the device after a change).</summary>
        internal static void Save(Device device)
        {
            lock (_lock)
            {
                string stateFile = StateFileOf(device.DataFile);
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
                string temp = stateFile + ".tmp";
                using (XmlWriter writer = XmlWriter.Create(temp, settings))
                {
                    writer.WriteStartElement("Device");
                    foreach (KeyValuePair<string, string> account in device.Accounts)
                    {
                        writer.WriteStartElement("Account");
                        writer.WriteAttributeString("User", account.Key);
                        writer.WriteAttributeString("Password", account.Value);
                        writer.WriteEndElement();
                    }
                    foreach (CimInstance instance in device.Instances)
                    {
                        writer.WriteStartElement("Instance");
                        writer.WriteAttributeString("Class", instance.ClassName);
                        writer.WriteAttributeString("Id", instance.Id);
                        writer.WriteAttributeString("Keys", string.Join(",", instance.KeyNames));
                        foreach (CimProperty p in instance.Properties)
                        {
                            writer.WriteStartElement(p.Name);
                            if (p.Target != null)
                            {
                                writer.WriteAttributeString("Ref", p.Target.Id);
                            }
                            else
                            {
                                writer.WriteString(p.Text);
                            }
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                if (File.Exists(stateFile))
                {
                    File.Replace(temp, stateFile, null);
                }
                else
                {
                    File.Move(temp, stateFile);
                }
                device.Source = stateFile;
                device.Stamp = File.GetLastWriteTimeUtc(stateFile);
            }
        }
    }

    /// <summary>A device that does not answer (StatusCode 0), refuses the login (401) or the request (400, 404).</summary>
    public class DeviceException : Exception
    {
        public DeviceException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; private set; }
    }
}
