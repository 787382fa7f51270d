/*
 * Adds distribution point helpers to the console's custom dialog base. One fills a CheckedListBox
 * with every distribution point name from the dialog's connection; the other returns the names the
 * user checked. Errors are logged and shown in a message box, and they disable the list instead of
 * propagating. The fill method must run first, since GetSelectedDP reads only what is in the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public class DellSmsCustomDialog : SmsCustomDialog
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// New items start unchecked. The list is cleared only when at least one name was found, so
        /// on an empty result earlier items remain but the list is disabled.
        /// </summary>
        protected void populateCheckedListBoxWithDistributionPoints(CheckedListBox checkedListDistributionPoints)
        {
            Log.Debug("SUTILS-PWD1: Entering");
            try
            {
                // The dialog's ConnectionManager must be a WqlConnectionManager, or the cast
                // throws and the catch below handles it.
                DistributionPoint distributionPointObject = new DistributionPoint((WqlConnectionManager)ConnectionManager);

                List<string> contentMngrDistributionPointNames = distributionPointObject.GetDistributionPointName();
                if (contentMngrDistributionPointNames.Count > 0)
                {
                    checkedListDistributionPoints.Enabled = true;
                    checkedListDistributionPoints.Items.Clear();
                    foreach (string DPName in contentMngrDistributionPointNames)
                    {
                        checkedListDistributionPoints.Items.Add(DPName, CheckState.Unchecked);
                    }
                }
                else
                {
                    MessageBox.Show("Not able to find Distribution Points on the server", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    checkedListDistributionPoints.Enabled = false;
                }
            }
            catch (Exception er)
            {
                Log.Debug("SUTILS-PWD2: " + er.ToString());
                MessageBox.Show("Error retrieving present Distribution Points on the server", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                checkedListDistributionPoints.Enabled = false;
            }
        }

        /// <summary>
        /// An empty result means either nothing was checked or the list had no items. In the second
        /// case a warning is shown, and its Yes/No answer is not used.
        /// </summary>
        protected List<string> GetSelectedDP(CheckedListBox checkedListDistributionPoints)
        {
            Log.Debug("SUTILS-GSD1: Entering");
            List<string> selectedDP = new List<string>();
            try
            {
                if (checkedListDistributionPoints.Items.Count > 0)
                {
                    if (checkedListDistributionPoints.CheckedItems.Count > 0)
                    {
                        foreach (object selectedDPName in checkedListDistributionPoints.CheckedItems)
                        {
                            selectedDP.Add(selectedDPName.ToString());
                        }
                    }
                }
                else
                {
                    string mesg = "Not anle to retieve available distribution points Hence will not be able to add packages to distribution point";
                    MessageBox.Show(mesg, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
            }
            catch (Exception er)
            {
                // On error the returned list holds one null entry, unlike the empty list returned
                // when nothing is checked.
                selectedDP.Add(null);
                Log.Debug("SUTILS-GSD2" + er.ToString());
                MessageBox.Show("Error retrieving selected Distribution Points", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                checkedListDistributionPoints.Enabled = false;
            }

            return selectedDP;
        }
    }
}
