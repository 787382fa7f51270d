/*
 * Marks a task as a hard-disk wipe by setting its task type. ToString adds only the class end
 * marker to the base text.
 */
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    public class WipeHdd : Task
    {
        public WipeHdd()
        {
            TaskType = TaskType.WipeHDD;
        }
        public override string ToString()
        {
            return base.ToString() + Log.CLASS_END;
        }
    }
}
