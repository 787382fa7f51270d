namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    ///  Enumeration class for Management type of the Task
    /// </summary>
    public enum ManagementType
    {
        /// <summary>
        /// Management type is Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Management type is Standard
        /// </summary>
        Standard = 1,
        /// <summary>
        /// Management type is AMT
        /// </summary>
        AMT = 2,
        
    };
}
