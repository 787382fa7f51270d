/*
 * A task that only sets its TaskType to QueryBatteryHealth; ToString closes the base Task string
 * with Log.CLASS_END.
 */
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    public class QueryBatteryHealth : Task
    {
        public QueryBatteryHealth()
        {
            TaskType = TaskType.QueryBatteryHealth;
        }

        public override string ToString()
        {
            return base.ToString() + Log.CLASS_END;
        }

    }
}
