using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// WipeHDD Task:
    /// </summary>
    public class WipeHdd : Task
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public WipeHdd()
        {
            TaskType = TaskType.WipeHDD;
        }

        // Overriding the base ToString
        public override string ToString()
        {
            return base.ToString() + Log.CLASS_END;
        }

    }
}
