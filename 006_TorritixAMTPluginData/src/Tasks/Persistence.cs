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
        
    }
}
