/*
 * Finds the distribution points of the site behind a WQL connection and assigns a package to the
 * ones a caller picks by name. A display name is the storage-folder part that
 * ResultObjectHelpers.DecodeNalPath returns for a point's NALPath. The same extraction makes the
 * names handed out by GetDistributionPointName and matches the names passed back to
 * AssignPackageToDistributionPoints, so a name from the first can be given back to the second.
 * Failures are logged and turned into a null list or false entries rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using System.Windows.Forms;
using System.Resources;
using Microsoft.ConfigurationManagement.AdminConsole;
using System.Diagnostics;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public class DistributionPoint
    {
        private WqlConnectionManager Connection;
        public DistributionPoint(WqlConnectionManager Connection)
        {
            this.Connection = Connection;
        }

        /// <summary>
        /// Queries the site's distribution points again on every call; nothing is cached between
        /// name listing and assignment.
        /// </summary>
        private List<IResultObject> GetDistributionPoint()
        {
            SccmObjectInstallerDellExtensions objsccmInstaller = new SccmObjectInstallerDellExtensions(Connection);
            List<IResultObject> listDistributionPoints = IntegrationKitUtilities.GetListDistributionPointsForSite(this.Connection);
            return listDistributionPoints;
        }

        /// <summary>
        /// Returns null rather than an empty list when the query or a property read throws. A
        /// single entry can be null when its NALPath cannot be decoded.
        /// </summary>
        public List<string> GetDistributionPointName()
        {
            try
            {
                List<IResultObject> listDistributionPoints = GetDistributionPoint();

                List<string> DPList = new List<string>();

                foreach (IResultObject o in listDistributionPoints)
                {
                    DPList.Add(ExtractDisplayNAmeFromNALPath(o["NALPath"].StringValue));
                }
                return DPList;
            }
            catch (Exception e)
            {
                Log.Debug(e);
                return null;
            }
        }

        /// <summary>
        /// A point is added once for each name in the list that matches it, so a name listed twice
        /// adds the same point twice. Names matching no point add nothing. The comparison is
        /// case-sensitive.
        /// </summary>
        private List<IResultObject> GetDistributionPointFromDPName(List<string> listOfSelectedDPNames)
        {
            List<IResultObject> SelectedDistributionPoints = new List<IResultObject>(); ;

            List<IResultObject> listDistributionPoints = GetDistributionPoint();

            foreach (IResultObject dp in listDistributionPoints)
            {
                foreach (string dpName in listOfSelectedDPNames)
                {
                    if (string.Compare(ExtractDisplayNAmeFromNALPath(dp["NALPath"].StringValue), dpName) == 0)
                    {
                        SelectedDistributionPoints.Add(dp);
                    }
                }

            }
            return SelectedDistributionPoints;
        }

        /// <summary>
        /// Uses only the storage folder from the decoded NAL path as the name; the path types,
        /// server name and settings location are discarded. Returns null if decoding throws.
        /// </summary>
        private string ExtractDisplayNAmeFromNALPath(string nalPath)
        {
 
            try{
                    string[] nalPathTypes;
                String serverName, storageFolder;
                string[] settingsLocation;
                ResultObjectHelpers.DecodeNalPath(this.Connection, nalPath, out nalPathTypes,out serverName, out storageFolder, out settingsLocation);
                return storageFolder;
                }
            catch (Exception)
            {
                Log.Debug("Not able to extract Displayname from NALPath");
                return null;
            }
        }

        /// <summary>
        /// method assigns package to distribution point
        /// </summary>
        /// <param name="existingPackageID"></param>
        /// <param name="lst"></param>
        public Dictionary<string,bool> AssignPackageToDistributionPoints(string existingPackageID, List<string> lst)
        {
            // Keyed by display name; the value is the result
            // IntegrationKitUtilities.AssignPackageToDistributionPoint returned for that point.
            // Names that match no point get no entry unless an exception is caught.
            Dictionary<string, bool> assignmentDictionary = new Dictionary<string, bool>();
            try
            {
                List<IResultObject> listSelectedDistributionPoints = GetDistributionPointFromDPName(lst);
                SccmObjectInstallerDellExtensions objsccmInstaller = new SccmObjectInstallerDellExtensions(Connection);
                foreach (IResultObject dp in listSelectedDistributionPoints)
                {
                    bool processed = IntegrationKitUtilities.AssignPackageToDistributionPoint(this.Connection, dp, existingPackageID);
                    // The assignment above still runs for a duplicate point, but only the first
                    // result stored under a given name is kept.
                    if(!assignmentDictionary.Keys.Contains<string>(ExtractDisplayNAmeFromNALPath(dp["NALPath"].StringValue)))
                    {
                        assignmentDictionary.Add(ExtractDisplayNAmeFromNALPath(dp["NALPath"].StringValue), processed);
                    }

                }
            }
            catch (Exception e)
            {

                Log.Debug(e);
                // Fills in false for each requested name not recorded before the failure, so the
                // caller still sees those names as not assigned.
                if (lst != null)
                {
                    foreach (string dpName in lst)
                    {
                        if (dpName != null && !assignmentDictionary.ContainsKey(dpName))
                        {
                            assignmentDictionary.Add(dpName, false);
                        }
                    }
                }
            }
            return assignmentDictionary;
        }
    }
}
