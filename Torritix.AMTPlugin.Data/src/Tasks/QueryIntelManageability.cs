using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// A meta object encapsulating a query for Intel manageability data
    /// </summary>
    public class QueryIntelManageability : Task
    {
        /// <summary>
        /// Constructs a QueryIntelManageability task
        /// </summary>
        public QueryIntelManageability()
        {
            // Only the type tag is needed; this task carries no data beyond what the base task
            // holds.
            TaskType = TaskType.QueryIntelManageability;
        }

        /// <summary>
        /// "queryIntelManageability{networkAddress: IP, resultCode: NOT_EXECUTED, dateTime: DOMAIN/username}"
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The base text is left open and this override only closes it.
            return base.ToString() + Log.CLASS_END;
        }
    }
}
