/*
 * Lists machine form factors; zero, the default for unset fields, is Unknown.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Machine Types
    /// </summary>
    public enum MachineType
    {
        Unknown = 0,
        Desktop = 1,
        Workstation = 2,
        Notebook = 3,
        Tower = 4
    }
}
