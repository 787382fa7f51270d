/*
 * Report view model for a hardware-inventory query task, which also records whether the report is
 * to be scheduled.
 */
using System.Collections.Generic;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class HardwareInventoryReportModel : ReportViewModel
    {
        /// <summary>
        /// The task's own Clients collection is passed to the base as the selected clients.
        /// </summary>
        public HardwareInventoryReportModel(QueryHardwareInventory task, List<SccmSystem> allClients, bool scheduleReport)
            : base(task, allClients, task.Clients)
        {
            Task = task;
            ScheduleReport = scheduleReport;
        }

        public QueryHardwareInventory Task { get; private set; }
        public bool ScheduleReport { get; private set; }
    }
    
}
