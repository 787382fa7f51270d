/*
 * Picks the primary or secondary screen; Primary is zero, the default.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    public enum VideoScreen
    {
        Primary = 0,
        Secondary = 1
    }
}
