/*
 * A view model for an Intel manageability report passes the query task, the full client list and
 * the task's own clients to ReportViewModel. It also keeps the task with its specific type and a
 * flag for whether the report is to be scheduled.
 */
using System.Collections.Generic;



using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class IntelManageabilityReportModel : ReportViewModel
    {
        public IntelManageabilityReportModel(
            QueryIntelManageability task,
            List<SccmSystem> allClients,
            bool scheduleReport) :
            base(task, allClients, task.Clients)
        {
            this.Task = task;            
            this.ScheduleReport = scheduleReport;

        }//End Constructor

        #region Properties

        /// <summary>
        /// Both values are set once in the constructor and cannot be changed from outside.
        /// </summary>
        public QueryIntelManageability Task { get; private set; }       
        public bool ScheduleReport { get; private set; }

        #endregion
    }//End class
}
