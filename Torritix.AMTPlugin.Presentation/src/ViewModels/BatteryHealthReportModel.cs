/*
 * View model for a battery-health report step. It passes the task, all clients and the task's own
 * clients to ReportViewModel, and keeps the task and whether the report is scheduled.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Data;
using Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class BatteryHealthReportModel : ReportViewModel
    {
        public BatteryHealthReportModel(QueryBatteryHealth task, List<SccmSystem> allClients, bool scheduleReport)
            : base(task, allClients, task.Clients)
        {
            Task = task;
            ScheduleReport = scheduleReport;
        }

        public QueryBatteryHealth Task { get; private set; }

        public bool ScheduleReport { get; private set; }
    }
}
