namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Results of a task.
    /// </summary>
    public enum TaskResultCode
    {
        /// <summary>
        /// Task hasn't been run yet.
        /// </summary>
        NotRun = 0,

        /// <summary>
        /// Task succeeded.
        /// </summary>
        Successful = 1,

        /// <summary>
        /// Task not available for this system, and continue on error is true.
        /// </summary>
        Unavailable = 2,

        /// <summary>
        /// Task not supported on this system, and continue on error is true.
        /// </summary>
        Unsupported = 3,

        /// <summary>
        /// Task encountered an error.
        /// </summary>
        Error = 4,

        /// <summary>
        /// No trust with BIOS.
        /// </summary>
        NoBIOSTrust = 5,

        /// <summary>
        /// The BIOS password length was not within 4-32 characters.
        /// </summary>
        InvalidBIOSPasswordLength = 6,

        /// <summary>
        /// No change was made.
        /// </summary>
        NoChange = 7,
        
        Warning = 8
    }
}
