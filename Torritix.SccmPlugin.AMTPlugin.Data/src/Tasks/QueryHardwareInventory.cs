using SchemaTasks = Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Log = Torritix.SccmPlugin.AMTPlugin.Utils.Logging.Log;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Create the data structures for Query Hardware Inventory tasks.
    /// </summary>
    public class QueryHardwareInventory : Task
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public QueryHardwareInventory()
        {
            this.TaskType = SchemaTasks.TaskType.QueryHardwareInventory;
        }

        /// <summary>
        /// Logging support.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString() +
                Log.CLASS_END;
        }
    }
}
