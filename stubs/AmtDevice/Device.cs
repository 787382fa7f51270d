/*
 * Stand-in of an Intel AMT device: the instances of one device and what a WS-Man client can ask of
 * them (enumerate, get, put, associations, methods). The methods make the state change the device
 * would make, on the instances, and the change is saved (see DeviceStore).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

namespace AmtDevice
{
    public class Device
    {
        // CIM return codes of the methods
        public const uint Completed = 0;
        public const uint NotSupported = 1;
        public const uint Failed = 2;
        public const uint InvalidParameter = 5;

        private static readonly object _lock = new object();

        internal Device(string host, string dataFile, string source)
        {
            Host = host;
            DataFile = dataFile;
            Source = source;
            Instances = new List<CimInstance>();
            Accounts = new List<KeyValuePair<string, string>>();
        }

        /// <summary>The host the device answers at (the name of its data file).</summary>
        public string Host { get; private set; }

        public string DataFile { get; private set; }

        internal string Source { get; set; }

        internal DateTime Stamp { get; set; }

        internal List<CimInstance> Instances { get; private set; }

        internal List<KeyValuePair<string, string>> Accounts { get; private set; }

        /// <summary>True when the device has no accounts, or one with this user name and password.</summary>
        public bool Accepts(string user, string password)
        {
            return Accounts.Count == 0 || Accounts.Any(a => string.Equals(a.Key, user ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                && a.Value == (password ?? string.Empty));
        }

        /// <summary>Copies of every instance of the class (exact class name), in file order.</summary>
        public IList<CimInstance> Enumerate(string className)
        {
            lock (_lock)
            {
                return Instances.Where(i => string.Equals(i.ClassName, CimRef.ClassOf(className), StringComparison.OrdinalIgnoreCase))
                    .Select(Copy).ToList();
            }
        }

        /// <summary>Copies of the instances the reference matches (its class, and every selector it has).</summary>
        public IList<CimInstance> Find(CimRef reference)
        {
            lock (_lock)
            {
                return Instances.Where(reference.Matches).Select(Copy).ToList();
            }
        }

        /// <summary>A copy of the first instance the reference matches; a DeviceException (404) when none does.</summary>
        public CimInstance Get(CimRef reference)
        {
            lock (_lock)
            {
                return Copy(Live(reference));
            }
        }

        /// <summary>
        /// The association instances (of that class, when one is given) one of whose references
        /// (the one named role, when given) points at the instance.
        /// </summary>
        public IList<CimInstance> Associations(CimRef instance, string associationClass, string role)
        {
            lock (_lock)
            {
                return Instances.Where(a => (string.IsNullOrEmpty(associationClass)
                        || string.Equals(a.ClassName, associationClass, StringComparison.OrdinalIgnoreCase))
                        && a.Refers(instance, role))
                    .Select(Copy).ToList();
            }
        }

        /// <summary>
        /// The instances joined to the instance through associations (of that class, when given),
        /// each once: the targets of the associations' other references (the one named resultRole,
        /// when given) whose class the filter takes.
        /// </summary>
        public IList<CimInstance> Associated(CimRef instance, string associationClass, string role, string resultRole, Func<string, bool> resultClass)
        {
            lock (_lock)
            {
                List<CimInstance> found = new List<CimInstance>();
                foreach (CimInstance association in Instances.Where(a => (string.IsNullOrEmpty(associationClass)
                    || string.Equals(a.ClassName, associationClass, StringComparison.OrdinalIgnoreCase)) && a.Refers(instance, role)))
                {
                    foreach (CimProperty p in association.Properties.Where(p => p.Target != null))
                    {
                        bool self = instance.Matches(p.Target) && (string.IsNullOrEmpty(role) || string.Equals(p.Name, role, StringComparison.OrdinalIgnoreCase));
                        if (!self && (string.IsNullOrEmpty(resultRole) || string.Equals(p.Name, resultRole, StringComparison.OrdinalIgnoreCase))
                            && (resultClass == null || resultClass(p.Target.ClassName)) && !found.Contains(p.Target))
                        {
                            found.Add(p.Target);
                        }
                    }
                }
                return found.Select(Copy).ToList();
            }
        }

        /// <summary>
        /// Replaces the given properties of the first instance the reference matches (key
        /// properties stay) and returns a copy of the changed instance. A value is text, a CimRef
        /// or the text of an endpoint reference; a reference that names no instance of the device
        /// is kept as its text.
        /// </summary>
        public CimInstance Put(CimRef reference, IDictionary<string, List<object>> properties)
        {
            lock (_lock)
            {
                CimInstance instance = Live(reference);
                foreach (KeyValuePair<string, List<object>> property in properties)
                {
                    if (!instance.IsKey(property.Key))
                    {
                        instance.Set(property.Key, property.Value.Select(v => Resolve(v) ?? (object)Text(v)));
                    }
                }
                DeviceStore.Save(this);
                return Copy(instance);
            }
        }

        /// <summary>
        /// Runs a method of the first instance the reference matches, with its input parameters
        /// (text, CimRef or the text of an endpoint reference; an array is several values), and
        /// returns its output parameters, ReturnValue among them. The methods: RequestPowerStateChange,
        /// ChangeBootOrder, SetBootConfigRole, SetPowerScheme, RequestStateChange, SetLinkPreference and
        /// GetProvisioningAuditRecord. Another method throws a DeviceException (400).
        /// </summary>
        public Dictionary<string, List<object>> Invoke(CimRef reference, string method, IDictionary<string, List<object>> input)
        {
            lock (_lock)
            {
                CimInstance target = Live(reference);
                Dictionary<string, List<object>> output = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);
                Func<string, string> arg = name =>
                {
                    List<object> values;
                    return input != null && input.TryGetValue(name, out values) && values.Count > 0 ? Text(values[0]) : null;
                };
                Func<string, List<object>> args = name =>
                {
                    List<object> values;
                    return input != null && input.TryGetValue(name, out values) ? values : new List<object>();
                };
                uint result;
                switch (method)
                {
                    case "RequestPowerStateChange":
                        result = RequestPowerStateChange(target, arg("PowerState"), args("ManagedElement").Select(Resolve).FirstOrDefault());
                        break;
                    case "ChangeBootOrder":
                        result = ChangeBootOrder(target, args("Source").Select(Resolve).ToList());
                        break;
                    case "SetBootConfigRole":
                        result = SetBootConfigRole(args("BootConfigSetting").Select(Resolve).FirstOrDefault(), arg("Role"));
                        break;
                    case "SetPowerScheme":
                        result = SetPowerScheme(target);
                        break;
                    case "RequestStateChange":
                        result = RequestStateChange(target, arg("RequestedState"));
                        break;
                    case "SetLinkPreference":
                        result = SetLinkPreference(target, arg("LinkPreference"));
                        break;
                    case "GetProvisioningAuditRecord":
                        result = GetProvisioningAuditRecord(output);
                        break;
                    default:
                        throw new DeviceException(400, "The action is not supported by the service: " + target.ClassName + "." + method);
                }
                output["ReturnValue"] = new List<object> { result.ToString(CultureInfo.InvariantCulture) };
                if (result == Completed && method != "GetProvisioningAuditRecord")
                {
                    DeviceStore.Save(this);
                }
                return output;
            }
        }

        private CimInstance Live(CimRef reference)
        {
            CimInstance instance = Instances.FirstOrDefault(reference.Matches);
            if (instance == null)
            {
                throw new DeviceException(404, "The requested resource does not exist on the device: " + reference.ClassName);
            }
            return instance;
        }

        private static CimInstance Copy(CimInstance instance)
        {
            CimInstance copy = new CimInstance(instance.ClassName, instance.Id, instance.KeyNames);
            foreach (CimProperty p in instance.Properties)
            {
                copy.Properties.Add(new CimProperty(p.Name, p.Text, p.Target));
            }
            return copy;
        }

        private static string Text(object value)
        {
            CimRef r = value as CimRef;
            return r != null ? r.ToEprXml() : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The live instance a value refers to, or null.</summary>
        private CimInstance Resolve(object value)
        {
            CimRef r = value as CimRef ?? (value is string && ((string)value).TrimStart().StartsWith("<") ? CimRef.Parse((string)value) : null);
            return r == null ? null : Instances.FirstOrDefault(r.Matches);
        }

        private IEnumerable<CimInstance> Of(string className)
        {
            return Instances.Where(i => string.Equals(i.ClassName, className, StringComparison.OrdinalIgnoreCase));
        }

        private IEnumerable<CimInstance> Pointing(string associationClass, string role, CimInstance target)
        {
            return Of(associationClass).Where(a => a.All(role).Any(p => p.Target == target));
        }

        // CIM_PowerManagementService.RequestPowerStateChange: the power state of the managed
        // element (of every one the service provides for, when none is named) becomes the one
        // asked for; a power cycle or reset ends powered on.
        private uint RequestPowerStateChange(CimInstance service, string state, CimInstance element)
        {
            int requested;
            if (!int.TryParse(state, out requested) || requested < 2 || requested > 16)
            {
                return InvalidParameter;
            }
            List<CimInstance> associations = Pointing("CIM_AssociatedPowerManagementService", "ServiceProvided", service)
                .Where(a => element == null || a.All("UserOfService").Any(p => p.Target == element)).ToList();
            if (associations.Count == 0)
            {
                return Failed;
            }
            int reached;
            switch (requested)
            {
                case 5: case 9: case 10: case 11: case 14: case 15: case 16:
                    reached = 2;
                    break;
                case 12:
                    reached = 8;
                    break;
                case 13:
                    reached = 6;
                    break;
                default:
                    reached = requested;
                    break;
            }
            foreach (CimInstance association in associations)
            {
                association["PowerState"] = reached.ToString(CultureInfo.InvariantCulture);
                if (association.Has("RequestedPowerState"))
                {
                    association["RequestedPowerState"] = requested.ToString(CultureInfo.InvariantCulture);
                }
            }
            return Completed;
        }

        // CIM_BootConfigSetting.ChangeBootOrder: the sources named get AssignedSequence 1, 2, ... in
        // their order on the setting's CIM_OrderedComponent associations, every other source 0.
        private uint ChangeBootOrder(CimInstance setting, List<CimInstance> sources)
        {
            List<CimInstance> components = Of("CIM_OrderedComponent").Where(a => a.All("GroupComponent").Any(p => p.Target == setting)).ToList();
            if (sources.Any(s => s == null || !components.Any(c => c.All("PartComponent").Any(p => p.Target == s))))
            {
                return InvalidParameter;
            }
            foreach (CimInstance component in components)
            {
                CimInstance source = component.All("PartComponent").Select(p => p.Target).FirstOrDefault();
                component["AssignedSequence"] = (sources.IndexOf(source) + 1).ToString(CultureInfo.InvariantCulture);
            }
            return Completed;
        }

        // CIM_BootService.SetBootConfigRole: Role 0 (is next) or 1 (is next for single use) marks the
        // setting's CIM_ElementSettingData IsNext 1 or 3 and every other boot setting's 2 (is not
        // next); Role 32768 marks only this one 2.
        private uint SetBootConfigRole(CimInstance setting, string role)
        {
            if (setting == null)
            {
                return InvalidParameter;
            }
            List<CimInstance> data = Pointing("CIM_ElementSettingData", "SettingData", setting).ToList();
            string isNext;
            switch (role)
            {
                case "0": isNext = "1"; break;
                case "1": isNext = "3"; break;
                case "32768": isNext = "2"; break;
                default: return InvalidParameter;
            }
            if (data.Count == 0)
            {
                return Failed;
            }
            if (isNext != "2")
            {
                foreach (CimInstance other in Of("CIM_ElementSettingData").Where(a => a.All("SettingData").Any(p => p.Target != setting
                    && p.Target.ClassName.EndsWith("BootConfigSetting", StringComparison.OrdinalIgnoreCase))))
                {
                    other["IsNext"] = "2";
                }
            }
            foreach (CimInstance association in data)
            {
                association["IsNext"] = isNext;
            }
            return Completed;
        }

        // AMT_SystemPowerScheme.SetPowerScheme: this scheme's CIM_ElementSettingData becomes
        // IsCurrent 1 and every other power scheme's 2.
        private uint SetPowerScheme(CimInstance scheme)
        {
            List<CimInstance> data = Of("CIM_ElementSettingData").Where(a => a.All("SettingData").Any(p => p.Target.ClassName == scheme.ClassName)).ToList();
            if (!data.Any(a => a.All("SettingData").Any(p => p.Target == scheme)))
            {
                return Failed;
            }
            foreach (CimInstance association in data)
            {
                association["IsCurrent"] = association.All("SettingData").Any(p => p.Target == scheme) ? "1" : "2";
            }
            return Completed;
        }

        // RequestStateChange (AMT_RedirectionService, CIM_KVMRedirectionSAP, ...): the EnabledState
        // becomes the state asked for.
        private uint RequestStateChange(CimInstance target, string state)
        {
            int requested;
            if (!int.TryParse(state, out requested))
            {
                return InvalidParameter;
            }
            target["EnabledState"] = state;
            if (target.Has("RequestedState"))
            {
                target["RequestedState"] = state;
            }
            return Completed;
        }

        // AMT_EthernetPortSettings.SetLinkPreference: only a port that has a link preference (the
        // wireless one) takes it.
        private uint SetLinkPreference(CimInstance port, string preference)
        {
            if (!port.Has("LinkPreference"))
            {
                return NotSupported;
            }
            if (preference != "1" && preference != "2")
            {
                return InvalidParameter;
            }
            port["LinkPreference"] = preference;
            return Completed;
        }

        // AMT_SetupAndConfigurationService.GetProvisioningAuditRecord: the fields of the device's
        // provisioning record (the first instance of a *ProvisioningRecord class).
        private uint GetProvisioningAuditRecord(Dictionary<string, List<object>> output)
        {
            CimInstance record = Instances.FirstOrDefault(i => i.ClassName.EndsWith("ProvisioningRecord", StringComparison.OrdinalIgnoreCase));
            if (record == null)
            {
                return Failed;
            }
            Action<string, string> copy = (name, from) =>
            {
                List<object> values = record.All(from).Select(p => (object)p.Text).ToList();
                if (values.Count > 0)
                {
                    output[name] = values;
                }
            };
            copy("ProvisioningTLSMode", "ProvisioningTLSMode");
            copy("SecureDNS", "SecureDNS");
            copy("HostInitiated", "HostInitiated");
            copy("ProvServerFQDN", "ProvServerFQDN");
            copy("SelectedHashType", "SelectedHashType");
            copy("SelectedHashData", "SelectedHashData");
            copy("CaCertificateSerials", "CaCertificateSerials");
            copy("AdditionalCaSerialNums", "AdditionalCaSerialNums");
            copy("IsOemDefault", "HashIsOemDefault");
            copy("IsTimeValid", "IsTimeValid");
            IPAddress address;
            string ip = (record["ProvServerIP"] ?? string.Empty).Replace("::FFFF:", string.Empty).Replace("::ffff:", string.Empty);
            if (IPAddress.TryParse(ip, out address) && address.GetAddressBytes().Length == 4)
            {
                byte[] b = address.GetAddressBytes();
                output["ProvServerIP"] = new List<object> { ((uint)b[0] << 24 | (uint)b[1] << 16 | (uint)b[2] << 8 | b[3]).ToString(CultureInfo.InvariantCulture) };
            }
            DateTime created;
            if (DateTime.TryParse(record["CreationTimeStamp"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out created))
            {
                output["ProvisioningTime"] = new List<object> { ((uint)(created - new DateTime(1970, 1, 1)).TotalSeconds).ToString(CultureInfo.InvariantCulture) };
            }
            return Completed;
        }
    }
}
