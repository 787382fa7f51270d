namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Enumeration class for get the type of this task execution.
    /// </summary>
    public enum Persistence
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,

        ///<summary>
        /// One time execution
        /// </summary>
        OneTime = 1,

        /// <summary>
        /// Permanent execution
        /// </summary> 
        Permanent = 2,

        // Other names that the boot screen and the task executor write with (the screen shows a
        // persistence by its number)
        NONE = Undefined,
        ONE_TIME = OneTime,
    }
}
