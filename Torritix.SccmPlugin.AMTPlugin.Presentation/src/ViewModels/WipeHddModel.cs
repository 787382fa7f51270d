/*
 * Exposes a WipeHdd task to the view, while the SelectClientsModel base receives the task, all
 * clients and the task's client list.
 */
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using System.Collections.Generic;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class WipeHddModel : SelectClientsModel
    {
        public WipeHddModel(WipeHdd task, List<SccmSystem> allClients): base(task, allClients, task.Clients)
        {
            Task = task;
        }

        public WipeHdd Task { get; private set; }
    }
}
