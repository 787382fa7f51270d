namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Enumeration class for Machine type by model.
    /// </summary>
    public enum MachineType
    { 
        /// <summary>
        /// Unkown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Desktop
        /// </summary>
        Desktop = 1,
        /// <summary>
        /// Workstation
        /// </summary>
        Workstation = 2,
        /// <summary>
        /// Note book
        /// </summary>
        Notebook = 3,
        /// <summary>
        /// Tower
        /// </summary>
        Tower = 4,
        
    };
}
