namespace Torritix.SccmPlugin.AMTPlugin.Business.Enums
{
    public enum TaskMode
    {
        Create = 0,
        Update = 1,
        Clone = 2,
        // second name used by callers
        New = Create
    }
}
