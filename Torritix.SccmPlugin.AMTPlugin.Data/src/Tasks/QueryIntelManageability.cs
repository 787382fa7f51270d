using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Task class used to query systems managed by Intel AMT (Active Management
    /// Technology). Extends Task base class.
    /// </summary>
    public class QueryIntelManageability : Task
    {
        //
        // constructor
        //
        public QueryIntelManageability() : base()
        {
            TaskType = TaskType.QueryIntelManageability;
        }

        public override string ToString()
        {
            return base.ToString() + Log.CLASS_END;
        }
    }
}
