/*
 * Stand-in of the Intel AMT SDK's typed CIM classes (Intel.Manageability.Cim.Typed): the classes
 * and the properties and methods the project calls, each read from (or run on) the instance of the
 * AMT device stand-in. A property XExist tells whether the instance has X.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Intel.Manageability.WSManagement;

namespace Intel.Manageability.Cim.Typed
{
    public class CIM_ComputerSystem : CimBase
    {
        public CIM_ComputerSystem(IWSManClient client) : base(client) { }

        /// <summary>The key of a computer system that Enumerate looks for.</summary>
        public class CimKeys
        {
            public string Name { get; set; }
        }

        /// <summary>Values of Dedicated.</summary>
        public enum DedicatedValues : ushort
        {
            Laptop = 33
        }

        public string ElementName { get { return Text("ElementName"); } }

        public ushort[] Dedicated { get { return UInt16Array("Dedicated"); } }

        /// <summary>The computer systems whose Name is the one given (every one without a name).</summary>
        public static Collection<CIM_ComputerSystem> Enumerate(IWSManClient client, CimKeys keys)
        {
            List<KeyValuePair<string, string>> selectors = new List<KeyValuePair<string, string>>();
            if (keys != null && keys.Name != null)
            {
                selectors.Add(new KeyValuePair<string, string>("Name", keys.Name));
            }
            Collection<CIM_ComputerSystem> systems = new Collection<CIM_ComputerSystem>();
            foreach (CimBase system in Enumerate(client, typeof(CIM_ComputerSystem), selectors))
            {
                systems.Add((CIM_ComputerSystem)system);
            }
            return systems;
        }
    }

    public class CIM_AssociatedPowerManagementService : CimBase
    {
        public CIM_AssociatedPowerManagementService(IWSManClient client) : base(client) { }

        public ushort PowerState { get { return UInt16("PowerState"); } }

        public bool PowerStateExist { get { return Exists("PowerState"); } }
    }

    public class CIM_PowerManagementService : CimBase
    {
        public CIM_PowerManagementService(IWSManClient client) : base(client) { }

        /// <summary>Changes the power state of the managed element; returns the CIM return code (0 = done).</summary>
        public uint RequestPowerStateChange(ushort PowerState, CimReference ManagedElement, CimDateTime Time, CimDateTime TimeoutPeriod, out CimReference Job)
        {
            Job = null;
            return ReturnValue(Invoke("RequestPowerStateChange", "PowerState", PowerState.ToString(),
                "ManagedElement", ManagedElement == null ? null : ManagedElement.Ref));
        }
    }

    public class CIM_HostedService : CimBase
    {
        public CIM_HostedService(IWSManClient client) : base(client) { }
    }

    public class CIM_InstalledSoftwareIdentity : CimBase
    {
        public CIM_InstalledSoftwareIdentity(IWSManClient client) : base(client) { }
    }

    public class CIM_UseOfLog : CimBase
    {
        public CIM_UseOfLog(IWSManClient client) : base(client) { }
    }

    public class CIM_LogManagesRecord : CimBase
    {
        public CIM_LogManagesRecord(IWSManClient client) : base(client) { }
    }

    public class CIM_SystemDevice : CimBase
    {
        public CIM_SystemDevice(IWSManClient client) : base(client) { }
    }

    public class CIM_Realizes : CimBase
    {
        public CIM_Realizes(IWSManClient client) : base(client) { }
    }

    public class CIM_ComputerSystemPackage : CimBase
    {
        public CIM_ComputerSystemPackage(IWSManClient client) : base(client) { }
    }

    public class CIM_ElementSettingData : CimBase
    {
        public CIM_ElementSettingData(IWSManClient client) : base(client) { }

        public ushort IsCurrent { get { return UInt16("IsCurrent"); } }

        public bool IsCurrentExist { get { return Exists("IsCurrent"); } }

        public CimReference SettingData { get { return Ref("SettingData"); } }
    }

    public class CIM_SoftwareIdentity : CimBase
    {
        public CIM_SoftwareIdentity(IWSManClient client) : base(client) { }

        public string InstanceID { get { return Text("InstanceID"); } }

        public bool InstanceIDExist { get { return Exists("InstanceID"); } }

        public string VersionString { get { return Text("VersionString"); } }

        public bool VersionStringExist { get { return Exists("VersionString"); } }
    }

    public class AMT_SystemPowerScheme : CimBase
    {
        public AMT_SystemPowerScheme(IWSManClient client) : base(client) { }

        public string SchemeGUID { get { return Text("SchemeGUID"); } }

        /// <summary>Makes this scheme the current one; returns the CIM return code.</summary>
        public uint SetPowerScheme()
        {
            return ReturnValue(Invoke("SetPowerScheme"));
        }
    }

    public class AMT_SetupAndConfigurationService : CimBase
    {
        public AMT_SetupAndConfigurationService(IWSManClient client) : base(client) { }

        public ushort ProvisioningMode { get { return UInt16("ProvisioningMode"); } }

        /// <summary>The record of how the device was provisioned; returns the CIM return code.</summary>
        public uint GetProvisioningAuditRecord(out byte ProvisioningTLSMode, out bool SecureDNS, out bool HostInitiated,
            out string ProvServerFQDN, out byte SelectedHashType, out byte[] SelectedHashData, out string[] CaCertificateSerials,
            out bool AdditionalCaSerialNums, out bool IsOemDefault, out bool IsTimeValid, out uint ProvServerIP, out uint ProvisioningTime)
        {
            Dictionary<string, List<object>> output = Invoke("GetProvisioningAuditRecord");
            ProvisioningTLSMode = byte.Parse(Out(output, "ProvisioningTLSMode") ?? "0");
            SecureDNS = (Out(output, "SecureDNS") ?? "false").ToLowerInvariant() == "true";
            HostInitiated = (Out(output, "HostInitiated") ?? "false").ToLowerInvariant() == "true";
            ProvServerFQDN = Out(output, "ProvServerFQDN") ?? string.Empty;
            SelectedHashType = byte.Parse(Out(output, "SelectedHashType") ?? "0");
            SelectedHashData = System.Convert.FromBase64String(Out(output, "SelectedHashData") ?? string.Empty);
            List<object> serials;
            CaCertificateSerials = output.TryGetValue("CaCertificateSerials", out serials)
                ? serials.ConvertAll(s => (string)s).ToArray() : new string[0];
            AdditionalCaSerialNums = (Out(output, "AdditionalCaSerialNums") ?? "false").ToLowerInvariant() == "true";
            IsOemDefault = (Out(output, "IsOemDefault") ?? "false").ToLowerInvariant() == "true";
            IsTimeValid = (Out(output, "IsTimeValid") ?? "false").ToLowerInvariant() == "true";
            ProvServerIP = uint.Parse(Out(output, "ProvServerIP") ?? "0");
            ProvisioningTime = uint.Parse(Out(output, "ProvisioningTime") ?? "0");
            return ReturnValue(output);
        }
    }

    public class IPS_ProvisioningRecordLog : CimBase
    {
        public IPS_ProvisioningRecordLog(IWSManClient client) : base(client) { }
    }

    public class IPS_ProvisioningAuditRecord : CimBase
    {
        public IPS_ProvisioningAuditRecord(IWSManClient client) : base(client) { }

        public CimDateTime CreationTimeStamp { get { return Date("CreationTimeStamp"); } }

        public bool CreationTimeStampExist { get { return Exists("CreationTimeStamp"); } }
    }

    public class IPS_TLSProvisioningRecord : IPS_ProvisioningAuditRecord
    {
        public IPS_TLSProvisioningRecord(IWSManClient client) : base(client) { }

        public ushort ProvisioningTLSMode { get { return UInt16("ProvisioningTLSMode"); } }

        public bool ProvisioningTLSModeExist { get { return Exists("ProvisioningTLSMode"); } }

        public string ProvServerIP { get { return Text("ProvServerIP"); } }

        public bool ProvServerIPExist { get { return Exists("ProvServerIP"); } }

        public string ProvServerFQDN { get { return Text("ProvServerFQDN"); } }

        public bool ProvServerFQDNExist { get { return Exists("ProvServerFQDN"); } }

        public bool SecureDNS { get { return Bool("SecureDNS"); } }

        public bool SecureDNSExist { get { return Exists("SecureDNS"); } }

        public bool HostInitiated { get { return Bool("HostInitiated"); } }

        public bool HostInitiatedExist { get { return Exists("HostInitiated"); } }

        public byte[] SelectedHashData { get { return Bytes("SelectedHashData"); } }

        public bool SelectedHashDataExist { get { return Exists("SelectedHashData"); } }

        public byte SelectedHashType { get { return UInt8("SelectedHashType"); } }

        public bool SelectedHashTypeExist { get { return Exists("SelectedHashType"); } }

        public bool HashIsOemDefault { get { return Bool("HashIsOemDefault"); } }

        public bool HashIsOemDefaultExist { get { return Exists("HashIsOemDefault"); } }

        public string CaCertificateSerials { get { return Text("CaCertificateSerials"); } }

        public bool CaCertificateSerialsExist { get { return Exists("CaCertificateSerials"); } }

        public bool IsTimeValid { get { return Bool("IsTimeValid"); } }

        public bool IsTimeValidExist { get { return Exists("IsTimeValid"); } }
    }

    public class IPS_ManualProvisioningRecord : IPS_ProvisioningAuditRecord
    {
        public IPS_ManualProvisioningRecord(IWSManClient client) : base(client) { }
    }

    public class IPS_ClientProvisioningRecord : IPS_ProvisioningAuditRecord
    {
        public IPS_ClientProvisioningRecord(IWSManClient client) : base(client) { }

        public byte HashAlgorithm { get { return UInt8("HashAlgorithm"); } }

        public bool HashAlgorithmExist { get { return Exists("HashAlgorithm"); } }

        public byte[] ProvCertificateHash { get { return Bytes("ProvCertificateHash"); } }

        public bool ProvCertificateHashExist { get { return Exists("ProvCertificateHash"); } }
    }

    public class IPS_AdminProvisioningRecord : IPS_ProvisioningAuditRecord
    {
        public IPS_AdminProvisioningRecord(IWSManClient client) : base(client) { }

        public bool SecureDNS { get { return Bool("SecureDNS"); } }

        public bool SecureDNSExist { get { return Exists("SecureDNS"); } }

        public byte[] SelectedHashData { get { return Bytes("SelectedHashData"); } }

        public bool SelectedHashDataExist { get { return Exists("SelectedHashData"); } }

        public byte SelectedHashType { get { return UInt8("SelectedHashType"); } }

        public bool SelectedHashTypeExist { get { return Exists("SelectedHashType"); } }

        public bool HashIsOemDefault { get { return Bool("HashIsOemDefault"); } }

        public bool HashIsOemDefaultExist { get { return Exists("HashIsOemDefault"); } }

        public string CaCertificateSerials { get { return Text("CaCertificateSerials"); } }

        public bool CaCertificateSerialsExist { get { return Exists("CaCertificateSerials"); } }
    }

    public class IPS_KVMRedirectionSettingData : CimBase
    {
        public IPS_KVMRedirectionSettingData(IWSManClient client) : base(client) { }

        public bool EnabledByMEBx { get { return Bool("EnabledByMEBx"); } }

        public bool EnabledByMEBxExist { get { return Exists("EnabledByMEBx"); } }
    }

    public class IPS_OptInService : CimBase
    {
        public IPS_OptInService(IWSManClient client) : base(client) { }

        public uint OptInRequired { get { return UInt32("OptInRequired"); } }

        public bool OptInRequiredExist { get { return Exists("OptInRequired"); } }

        public uint OptInCodeTimeout { get { return UInt32("OptInCodeTimeout"); } }

        public bool OptInCodeTimeoutExist { get { return Exists("OptInCodeTimeout"); } }
    }

    public class AMT_RedirectionService : CimBase
    {
        public AMT_RedirectionService(IWSManClient client) : base(client) { }

        public uint EnabledState { get { return UInt32("EnabledState"); } }

        public bool EnabledStateExist { get { return Exists("EnabledState"); } }
    }

    public class AMT_GeneralSettings : CimBase
    {
        public AMT_GeneralSettings(IWSManClient client) : base(client) { }

        public string DomainName { get { return Text("DomainName"); } }

        public bool DomainNameExist { get { return Exists("DomainName"); } }

        public string HostName { get { return Text("HostName"); } }

        public bool HostNameExist { get { return Exists("HostName"); } }
    }

    public class CIM_BIOSElement : CimBase
    {
        public CIM_BIOSElement(IWSManClient client) : base(client) { }

        public string Version { get { return Text("Version"); } }
    }

    public class CIM_Chassis : CimBase
    {
        public CIM_Chassis(IWSManClient client) : base(client) { }

        public string Model { get { return Text("Model"); } }

        public bool ModelExist { get { return Exists("Model"); } }

        public string SerialNumber { get { return Text("SerialNumber"); } }

        public bool SerialNumberExist { get { return Exists("SerialNumber"); } }

        public string Tag { get { return Text("Tag"); } }
    }

    public class CIM_MediaAccessDevice : CimBase
    {
        public CIM_MediaAccessDevice(IWSManClient client) : base(client) { }

        public ulong MaxMediaSize { get { return UInt64("MaxMediaSize"); } }

        public bool MaxMediaSizeExist { get { return Exists("MaxMediaSize"); } }
    }

    public class CIM_PhysicalPackage : CimBase
    {
        public CIM_PhysicalPackage(IWSManClient client) : base(client) { }

        public ushort PackageType { get { return UInt16("PackageType"); } }

        public string Model { get { return Text("Model"); } }

        public bool ModelExist { get { return Exists("Model"); } }
    }

    public class CIM_Memory : CimBase
    {
        public CIM_Memory(IWSManClient client) : base(client) { }
    }

    public class CIM_PhysicalMemory : CimBase
    {
        public CIM_PhysicalMemory(IWSManClient client) : base(client) { }

        public ulong Capacity { get { return UInt64("Capacity"); } }

        public bool CapacityExist { get { return Exists("Capacity"); } }

        public uint Speed { get { return UInt32("Speed"); } }

        public bool SpeedExist { get { return Exists("Speed"); } }

        public ushort MemoryType { get { return UInt16("MemoryType"); } }

        public bool MemoryTypeExist { get { return Exists("MemoryType"); } }

        /// <summary>Every physical memory instance of the device.</summary>
        public static Collection<CIM_PhysicalMemory> Enumerate(IWSManClient client)
        {
            Collection<CIM_PhysicalMemory> memories = new Collection<CIM_PhysicalMemory>();
            foreach (CimBase memory in Enumerate(client, typeof(CIM_PhysicalMemory), null))
            {
                memories.Add((CIM_PhysicalMemory)memory);
            }
            return memories;
        }
    }

    public class CIM_EthernetPort : CimBase
    {
        public CIM_EthernetPort(IWSManClient client) : base(client) { }

        public string DeviceID { get { return Text("DeviceID"); } }

        public ushort LinkTechnology { get { return UInt16("LinkTechnology"); } }

        public bool LinkTechnologyExist { get { return Exists("LinkTechnology"); } }

        public ulong MaxSpeed { get { return UInt64("MaxSpeed"); } }

        public bool MaxSpeedExist { get { return Exists("MaxSpeed"); } }
    }

    public class AMT_EthernetPortSettings : CimBase
    {
        public AMT_EthernetPortSettings(IWSManClient client) : base(client) { }

        public string MACAddress { get { return Text("MACAddress"); } }

        public bool MACAddressExist { get { return Exists("MACAddress"); } }

        public string IPAddress { get { return Text("IPAddress"); } }

        public bool IPAddressExist { get { return Exists("IPAddress"); } }
    }

    public class CIM_Processor : CimBase
    {
        public CIM_Processor(IWSManClient client) : base(client) { }

        public uint CurrentClockSpeed { get { return UInt32("CurrentClockSpeed"); } }

        public bool CurrentClockSpeedExist { get { return Exists("CurrentClockSpeed"); } }

        public uint MaxClockSpeed { get { return UInt32("MaxClockSpeed"); } }

        public bool MaxClockSpeedExist { get { return Exists("MaxClockSpeed"); } }

        public ushort Family { get { return UInt16("Family"); } }

        public bool FamilyExist { get { return Exists("Family"); } }
    }
}
