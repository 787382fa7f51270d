/*
 * Two storage choices, database or file; numbering starts at one, so zero has no name.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Utils
{

    public enum DataStorage
    {
        Database = 1,
        File = 2
    }

}
