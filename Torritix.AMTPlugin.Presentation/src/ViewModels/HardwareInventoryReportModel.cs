/*
 * Report view model for a hardware inventory query. It passes the task's own clients as the
 * preselected list, and it keeps the typed task and a schedule flag.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class HardwareInventoryReportModel : ReportViewModel
    {
        public HardwareInventoryReportModel(QueryHardwareInventory task, List<SccmSystem> allClients, bool scheduleReport)
            : base(task, allClients, task.Clients)
        {
            this.Task = task;
            this.ScheduleReport = scheduleReport;
        }

        public QueryHardwareInventory Task { get; private set; }
        
        public bool ScheduleReport { get; private set; }
    }
}
