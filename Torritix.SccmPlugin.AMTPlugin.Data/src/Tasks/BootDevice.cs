/*
 * Lists boot devices, each with a readable label in its Description attribute; Undefined is zero,
 * so an unset BootDevice field defaults to it.
 */
using System.ComponentModel;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public enum BootDevice
    {
        [Description("Undefined")]
        Undefined = 0,

        [Description("Internal HDD (IRRT)")]
        InternalHDD = 1,

        [Description("CD/DVD/CD-RW Drive")]
        CdDvdDrive = 2,

        [Description("Onboard NIC")]
        OnboardNIC = 3,

        [Description("USB Storage Device")]
        USBDevice = 4,

        [Description("Diskette Drive")]
        DisketteDrive = 5
    }
}
