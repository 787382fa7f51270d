/*
 * Restricts the inherited client-selection model to a single choice and hides its
 * multiple-selection part; Client holds the client a KVM session is opened for.
 */
using Torritix.AMTPlugin.Data.Tasks;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation.ViewModels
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
