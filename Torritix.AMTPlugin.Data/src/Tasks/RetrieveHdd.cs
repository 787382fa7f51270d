/*
 * Task whose constructor sets TaskType to RetrieveHDD. ToString adds the class-end marker that the
 * base text leaves off.
 */
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    public class RetrieveHdd : Task
    {
        public RetrieveHdd()
            : base()
        {
            TaskType = TaskType.RetrieveHDD;
        }

        public override string ToString()
        {
            return base.ToString() + Log.CLASS_END;
        }
    }
}
