/*
 * Lists FAT file system variants; unset fields default to Unknown (zero).
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public enum FileSystem
    {
        Unknown = 0,
        Fat16 = 1,
        Fat32 = 2
    }
}
