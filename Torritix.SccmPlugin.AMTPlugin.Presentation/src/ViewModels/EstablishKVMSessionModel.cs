/*
 * Client-selection view model for picking one machine. The base receives the full SccmSystem list,
 * a null first argument and an empty Client list. The constructor then switches to single
 * selection and hides the multiple-selection element.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class EstablishKVMSessionModel : SelectClientsModel
    {
        public EstablishKVMSessionModel(List<SccmSystem> allClients)
            : base(null, allClients, new List<Client>())
        {
            SelectionMode = SelectionMode.Single;
            MultipleSelection = Visibility.Hidden;
        }

        public Client Client { get; set; }
    }
}
