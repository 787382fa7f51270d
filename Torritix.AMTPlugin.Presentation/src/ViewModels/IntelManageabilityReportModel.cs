/*
 * Report view model for an Intel manageability query: the task's own clients go to ReportViewModel
 * as the selection next to all known clients, and the task and schedule flag are exposed.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class IntelManageabilityReportModel : ReportViewModel
    {
        public IntelManageabilityReportModel(QueryIntelManageability task, List<SccmSystem> allClients, bool scheduleReport)
            : base(task, allClients, task.Clients)
        {
            Task = task;
            ScheduleReport = scheduleReport;
        }

        public QueryIntelManageability Task { get; private set; }
        public bool ScheduleReport { get; private set; }
    }
}
