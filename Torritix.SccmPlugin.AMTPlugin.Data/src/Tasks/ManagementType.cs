namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Management Types.
    /// </summary>
    public enum ManagementType
    {
        Unknown = 0,
        Standard = 1,
        AMT = 2
    }
}
