/*
 * Pairs a retrieve task with its client-selection base model, and defines a display row holding
 * one client's details and outcome.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Data.Tasks;
using System.Windows;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    /// <summary>
    /// View Model class for Retrieve Hard Drive data (wipe) screen
    /// </summary>
    public class RetrieveWipeDataModel : SelectClientsModel
    {
        /// <summary>
        /// task.Clients is read while calling the base constructor, so a null task throws there,
        /// before the body runs.
        /// </summary>
        public RetrieveWipeDataModel(RetrieveHdd task, List<SccmSystem> allClients)
            : base(task, allClients, task.Clients)
        {
            this.Task = task;
        }

        /// <summary>
        /// Kept as the concrete RetrieveHdd so callers need no cast; only the constructor sets it.
        /// </summary>
        public RetrieveHdd Task { get; private set; }
    }

    /// <summary>
    /// Result row object
    /// </summary>
    public class WipeViewRow
    {
        public string FQDN { get; set; }
        public string ServiceTag { get; set; }
        public string Model { get; set; }
        public string OS { get; set; }
        public int ResultCode { get; set; }
        public string ResultDescription { get; set; }

        /// <summary>
        /// Values are stored as given, with no checks.
        /// </summary>
        public WipeViewRow(string fqdn, string serviceTag, string model, string os, int resultCode, string resultDescription)
        {
            this.FQDN = fqdn;
            this.ServiceTag = serviceTag;
            this.Model = model;
            this.OS = os;
            this.ResultCode = resultCode;
            this.ResultDescription = resultDescription;
        }
    }
}
