/*
 * Defines the simulator configuration read and written as XML. A Configuration root holds a
 * Clients list of SystemInfo entries, each describing one machine and its remote disk wipe
 * details. Enum-typed properties wrap integer codes, and only the integers are written to XML.
 * Browsable and Category attributes control how these objects appear in a property grid. A static
 * class builds registry path strings under one root key.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using Torritix.AMTPlugin.Utils.XML;

namespace Torritix.AMTPlugin.Data.SimulatorConfig
{
    [XmlRoot("Configuration")]
    public class SimConfigData : XmlSerialized
    {
        /// <summary>
        /// Skipped by XmlSerializer and hidden from property grids, so the file location is kept
        /// only at runtime and never written into the file.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public string          FilePath       = string.Empty;
        [XmlElement("Clients")]
        public SystemList      Clients        = new SystemList();
    }

    public class SystemList 
    {
        /// <summary>
        /// Each list item is written as a repeated SystemInfo element directly under Clients, with
        /// no extra wrapper element around the list.
        /// </summary>
        [XmlElement("SystemInfo")]
        public System.Collections.Generic.List<SysInformation>  client = new System.Collections.Generic.List<SysInformation>();   
    }

    [Browsable(true)]
    public class SysInformation
    {
        [XmlAttribute("Id")]
        [Category("SystemInfo")]
        public int Id { get; set; }

        [XmlAttribute("Host")]
        [Category("SystemInfo")]
        public string Host { get; set; }

        [XmlAttribute("Domain")]
        [Category("SystemInfo")]
        public string Domain { get; set; }

        [XmlAttribute("MachineModel")]
        [Category("SystemInfo")]
        public string MachineModel { get; set; }

        [XmlAttribute("ServiceTag")]
        [Category("SystemInfo")]
        public string ServiceTag { get; set; }

        [XmlAttribute("OSName")]
        [Category("SystemInfo")]
        public string OSName { get; set; }

        [XmlElement("IsSystemAvailable")]
        [Category("SystemInfo")]
        public bool IsSystemAvailable { get; set; }

        [XmlElement("ClientDiscovered")]
        [Category("SystemInfo")]
        public bool IsClientDiscovered { get; set; }

        [XmlAttribute("IPAddress")]
        [Category("SystemInfo")]
        public string IPAddress { get; set; }

        /// <summary>
        /// The stored form of the provisioning state. ProvisionedStatus casts it in both
        /// directions, so a code with no matching ProvisionState member still round-trips
        /// unchanged.
        /// </summary>
        [XmlAttribute("ProvisionState")]
        [Browsable(false)]
        public int ProvisionedCode { get; set; }

        [XmlIgnore()]
        [Category("SystemInfo")]
        public ProvisionState ProvisionedStatus
        {
            get { return (ProvisionState )this.ProvisionedCode; }
            set { this.ProvisionedCode = (int)value; }
        }

        [XmlAttribute("AMT version")]
        [Category("SystemInfo")]
        public string AMTVersion { get; set; }

        [XmlElement("RemoteHardDiskWipe")]
        [Category("Remote Wipe Operation")]
        public RemoteHardDiskWipe RemoteWipeOperation = new RemoteHardDiskWipe();
    }

    public class RemoteHardDiskWipe
    {
        [XmlElement("HddWipeSupported")]
        [Category("Remote Wipe Operation")]
        public bool IsWipeHDDSupported { get; set; }

        [XmlElement("TrustRelationship")]
        [Category("Remote Wipe Operation")]
        public bool DoesTrustRelationshipExist { get; set; }

        [XmlAttribute("WipeState")]
        [Browsable(false)]
        public int StatusCode { get; set; }

        /// <summary>
        /// Casts StatusCode in the same way as ProvisionedStatus; only the WipeState attribute
        /// reaches the XML.
        /// </summary>
        [XmlIgnore()]
        [Category("Remote Wipe Operation")]
        public HddStatus RemoteWipeStatus
        {
            get { return (HddStatus)this.StatusCode; }
            set { this.StatusCode = (int)value; }
        }
    }

    public static class RegistryPath
    {
        public static string RootKey = @"HKLM\Software\Wow6432Node\Torritix\AMTPlugin";
        /// <summary>
        /// Static initializers run in textual order, so RootKey must be declared first. For
        /// example, "SimConfigData" yields RootKey followed by \SimConfigData.
        /// </summary>
        public static string ValueFromRootFormat = RootKey + @"\{0}";
        public static string BackEndSimulationMode = string.Format(ValueFromRootFormat, "SimConfigData");
    }
}
