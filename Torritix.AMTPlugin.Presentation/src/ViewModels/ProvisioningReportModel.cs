/*
 * Report view model for a provisioning query: it passes all known clients and the task's own
 * clients to ReportViewModel, and exposes the typed task and the schedule flag.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Business.Types;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class ProvisioningReportModel : ReportViewModel
    {
        public ProvisioningReportModel(QueryProvisioning task, List<SccmSystem> allClients, bool scheduleReport)
            : base(task, allClients, task.Clients)
        {
            Task = task;
            ScheduleReport = scheduleReport;
        }

        public QueryProvisioning Task { get; private set; }
        public bool ScheduleReport { get; private set; }
    }
}
