/*
 * Adds an export flag on top of client selection; the constructor arguments pass straight to the
 * base.
 */
using System.Collections.Generic;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class ReportViewModel : SelectClientsModel
    {
        private bool _canExport;

        public ReportViewModel(Task task, List<SccmSystem> sccmClients, ICollection<Client> selectedClients)
            : base(task, sccmClients, selectedClients)
        {
        }

        public bool CanExport
        {
            get { return _canExport; }
            // The setter raises the CanExport change notification on every assignment, even when
            // the value is unchanged.
            set
            {
                _canExport = value;
                OnPropertyChanged("CanExport");
            }
        }
    }

}
