/*
 * Gives each report kind a fixed number from 1 to 4, so none is zero.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Business.Enums
{
    public enum ReportType
    {
        IntelManageability = 0x01,
        Provisioning = 0x02,
        BattHealth = 0x03,
        HardwareInventory = 0x04
    }
}
