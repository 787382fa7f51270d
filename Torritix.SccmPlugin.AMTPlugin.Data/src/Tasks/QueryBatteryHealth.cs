using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// A task that queries the battery health
    /// </summary>
    public class QueryBatteryHealth : Task
    {
        /// <summary>
        /// Construct an instance of this class
        /// </summary>
        public QueryBatteryHealth()
        {
            TaskType = TaskType.QueryBatteryHealth;   
        }

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString() + Log.CLASS_END;
        }
    }
}
