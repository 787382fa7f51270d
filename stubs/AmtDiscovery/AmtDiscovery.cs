/*
 * Stand-in of the Intel AMT network discovery (a sweep of an address range for devices that answer
 * on the AMT ports), in the namespace its caller (008's discovery screen) imports. No network can be
 * swept here: an address answers when a device of the AMT device stand-in (stubs/AmtDevice, see
 * DeviceStore for the data files) has it as the IPAddress of one of its AMT_EthernetPortSettings.
 * The device reports its host name (the name of its data file), its AMT version (the VersionString
 * of its CIM_SoftwareIdentity "AMT FW Core Version") and its provisioning state (ProvisioningState
 * of AMT_SetupAndConfigurationService). The sweep runs on a thread of its own and raises its events
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using AmtDevice;

namespace Torritix.AMTPlugin.Execution.AMTUtils
{
    public class AmtDiscovery
    {
        public const int AmtPort = 16992;

        private volatile bool _stopped;

        /// <summary>The steps of a sweep.</summary>
        public enum AmtDiscoveryEvent
        {
            LaunchingDiscovery,
            StartingTcpSweep,
            ComputerFound,
            DiscoveryFinished
        }

        /// <summary>The provisioning state a device reports.</summary>
        public enum AmtProvisioningState
        {
            PreProvisioning = 0,
            InProvisioning = 1,
            PostProvisioning = 2,
            Unknown = 255
        }

        /// <summary>A device that answered.</summary>
        public class AmtDiscoveredComputer
        {
            public string Hostname { get; internal set; }

            public int AmtRev { get; internal set; }

            public int AmtRevMin { get; internal set; }

            public AmtProvisioningState State { get; internal set; }
        }

        public delegate void AmtDiscoveryEventHandler(AmtDiscovery sender, IPEndPoint endPoint, AmtDiscoveryEvent discoveryEvent,
            AmtDiscoveredComputer computer);

        public event AmtDiscoveryEventHandler OnDiscoveryEvent;

        /// <summary>Sweeps the addresses from start to end (both included) on a thread of its own.</summary>
        public void Start(IPAddress start, IPAddress end)
        {
            _stopped = false;
            Thread sweep = new Thread(() => Sweep(start, end));
            sweep.IsBackground = true;
            sweep.Start();
        }

        /// <summary>Ends the sweep; no event follows.</summary>
        public void Stop()
        {
            _stopped = true;
        }

        private void Sweep(IPAddress start, IPAddress end)
        {
            Raise(null, AmtDiscoveryEvent.LaunchingDiscovery, null);
            List<Device> devices = DeviceStore.All().ToList();
            Raise(null, AmtDiscoveryEvent.StartingTcpSweep, null);
            for (uint address = Number(start); address <= Number(end) && !_stopped; address++)
            {
                IPAddress ip = new IPAddress(BitConverter.GetBytes(address).Reverse().ToArray());
                foreach (Device device in devices.Where(d => d.Enumerate("AMT_EthernetPortSettings").Any(p => p["IPAddress"] == ip.ToString())))
                {
                    Raise(new IPEndPoint(ip, AmtPort), AmtDiscoveryEvent.ComputerFound, Describe(device));
                }
                if (address == uint.MaxValue)
                {
                    break;
                }
            }
            Raise(null, AmtDiscoveryEvent.DiscoveryFinished, null);
        }

        private static AmtDiscoveredComputer Describe(Device device)
        {
            AmtDiscoveredComputer computer = new AmtDiscoveredComputer { Hostname = device.Host, State = AmtProvisioningState.Unknown };
            string version = device.Enumerate("CIM_SoftwareIdentity").Where(s => s["InstanceID"] == "AMT FW Core Version")
                .Select(s => s["VersionString"]).FirstOrDefault() ?? string.Empty;
            string[] parts = version.Split('.');
            int number;
            computer.AmtRev = parts.Length > 0 && int.TryParse(parts[0], out number) ? number : 0;
            computer.AmtRevMin = parts.Length > 1 && int.TryParse(parts[1], out number) ? number : 0;
            string state = device.Enumerate("AMT_SetupAndConfigurationService").Select(s => s["ProvisioningState"]).FirstOrDefault();
            if (state != null && int.TryParse(state, out number) && Enum.IsDefined(typeof(AmtProvisioningState), number))
            {
                computer.State = (AmtProvisioningState)number;
            }
            return computer;
        }

        private static uint Number(IPAddress address)
        {
            return BitConverter.ToUInt32(address.GetAddressBytes().Reverse().ToArray(), 0);
        }

        private void Raise(IPEndPoint endPoint, AmtDiscoveryEvent discoveryEvent, AmtDiscoveredComputer computer)
        {
            AmtDiscoveryEventHandler handler = OnDiscoveryEvent;
            if (handler != null && !_stopped)
            {
                handler(this, endPoint, discoveryEvent, computer);
            }
        }
    }
}
