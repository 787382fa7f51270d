using System;
using System.ComponentModel;


namespace Torritix.AMTPlugin.Data.Tasks
{ 
    /// <summary>
    /// Enumeration class for the Type of BootOrder.
    /// </summary>
    public enum BootDevice
    {
        /// <summary>
        /// Undefined
        /// </summary>
        [Description("Undefined")]
        Undefined = 0,

        /// <summary>
        /// Internal HDD (IRRT)
        /// </summary>
        [Description("Internal HDD (IRRT)")]
        InternalHDD = 1,

        /// <summary>
        /// CD/DVD/CD-RW Drive
        /// </summary>
        [Description("CD/DVD/CD-RW Drive")]
        CdDvdDrive = 2,

        /// <summary>
        /// Onboard NIC
        /// </summary>
        [Description("Onboard NIC")]
        OnboardNIC = 3,

        /// <summary>
        /// USB Storage Device
        /// </summary>
        [Description("USB Storage Device")] 
        USBDevice = 4,

        /// <summary>
        /// Diskette Drive
        /// </summary>
        [Description("Diskette Drive")]
        DisketteDrive = 5,
    };
}
