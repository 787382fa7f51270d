/*
 * Defines the report kinds, numbered from 1 upward, and the modes a task can be opened in.
 */
namespace Torritix.AMTPlugin.Business.Enums
{
    public enum ReportType
    {
        IntelManageability = 1,
        Provisioning,
        BattHealth,
        HardwareInventory
    }

    public enum TaskMode
    {
        Create,
        Update,
        Clone
    }
}
