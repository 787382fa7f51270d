/*
 * View model for a disk-wipe task. Hands the task, all clients and the task's own clients to the
 * client-selection base, and keeps the typed task for views.
 */
using Torritix.AMTPlugin.Data.Tasks;
using System.Collections.Generic;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class WipeHddModel : SelectClientsModel
    {
        #region Constructor
        public WipeHddModel(WipeHdd task, List<SccmSystem> allClients)
            : base(task, allClients, task.Clients)
        {
            Task = task;
        }
        #endregion

        #region Properties

        public WipeHdd Task { get; private set; }
        #endregion
    }
}
