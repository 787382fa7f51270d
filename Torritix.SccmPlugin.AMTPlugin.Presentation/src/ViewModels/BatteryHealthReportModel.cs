/*
 * View model for a battery health report that gives the report base all clients plus the task's
 * own client list. It keeps the task and a schedule flag, and neither can be set after
 * construction.
 */
using System.Collections.Generic;

using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class BatteryHealthReportModel
        : ReportViewModel
    {
        /// <summary>
        /// A null task throws, because task.Clients is read for the base call.
        /// </summary>
        public BatteryHealthReportModel(QueryBatteryHealth task, List<SccmSystem> allClients, bool scheduleReport)
            : base(task, allClients, task.Clients)
        {
            Task = task;
            ScheduleReport = scheduleReport;
        }

        public QueryBatteryHealth Task
        {
            get;
            private set;
        }

        public bool ScheduleReport
        {
            get;
            private set;
        }
    }
}
