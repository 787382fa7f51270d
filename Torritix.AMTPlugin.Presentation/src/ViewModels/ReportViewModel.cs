/*
 * Client selection model for report screens. It passes the task and both client lists straight to
 * its base and adds a CanExport flag that notifies bindings when set.
 */
using Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class ReportViewModel : SelectClientsModel
    {
        public ReportViewModel(
            Task task, 
            System.Collections.Generic.List<SccmSystem> sccmClients,
            System.Collections.Generic.ICollection<Client> selectedClients
            ) : base(task, sccmClients, selectedClients) { }

        private bool _canExport;
        public bool CanExport { get { return this._canExport; } set { this._canExport = value; this.OnPropertyChanged("CanExport"); } }
    }
}
