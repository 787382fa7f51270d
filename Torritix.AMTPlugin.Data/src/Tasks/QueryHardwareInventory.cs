/*
 * Task with no parameters of its own, identified only by its TaskType. Its ToString closes the
 * base record directly.
 */
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
	public class QueryHardwareInventory : Task
	{
		public QueryHardwareInventory()
		{
			this.TaskType = TaskType.QueryHardwareInventory;
		}

        public override string ToString()
        {
            return base.ToString() + Log.CLASS_END;
        }
	}
}
