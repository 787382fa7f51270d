/*
 * Extends SccmObjectInstaller with console-folder lookup and helpers for WIM images. Construction
 * finds the console install folder through getAdminUIPath, creates a setup folder under it, logs
 * the connection's context and runs the base SetupInstall; if no folder is found, only the
 * connection is stored. The other methods wrap base-class calls, turn their InstallerReturnValue
 * results into booleans or a narrower set of codes, and log each step. MountWim,
 * CopyFilesToMountedWim and UnMountWim share a mount path: files are extracted into the folder
 * where the image was mounted, and then the image is unmounted.
 */
using System;
using System.IO;
using Ionic.Zip;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public class SccmObjectInstallerDellExtensions : SccmObjectInstaller
    {
        /// <summary>
        /// This relative path is appended to the folder from getAdminUIPath, which already ends in
        /// a separator, so C:\Console\ gives
        /// C:\Console\XmlStorage\Extensions\bin\Deployment\Dell\Client\setup.
        /// </summary>
        public const string DellSetupFolderPath = @"XmlStorage\Extensions\bin\Deployment\Dell\Client\setup";

        public SccmObjectInstallerDellExtensions(WqlConnectionManager Connection)
        {
            Log.Debug("SUTILS-SDE1: Entering");
            // getAdminUIPath returns null when no console folder is found; nothing is set up then.
            string AdminUIPath = getAdminUIPath();
            // The connection is stored before the null check, so it is kept even when setup is
            // skipped.
            this.Connection = Connection;
            if (AdminUIPath == null)
            {
                Log.Debug("SUTILS-SDE0: Console install folder not found, setup skipped");
                return;
            }
            LogDir = AdminUIPath + DellSetupFolderPath;
            // CreateDirectory creates any missing parent folders and does nothing when the folder
            // already exists.
            System.IO.Directory.CreateDirectory(LogDir);
            // Tags continue from SDE1, so the first context entry is logged as SDE2, the next as
            // SDE3, and so on.
            int UpCounter = 2;
            foreach (System.Collections.Generic.KeyValuePair<string, Object> DicItem in Connection.Context)
            {
                Log.Debug("SUTILS-SDE" + UpCounter.ToString() + ": " + DicItem.Key + " " + DicItem.Value);
                UpCounter++;
            }
            base.SetupInstall();

        }

        public InstallerReturnValue ImportSetup(string logDir)
        {
            Log.Debug("SUTILS-IPS1: Entering");
            // The caller's folder replaces any LogDir set by the constructor before the install
            // runs.
            LogDir = logDir;
            InstallerReturnValue FlagReturn = SetupInstall();

            // Every non-success result, whatever its cause, is reported as FileMissing.
            if (FlagReturn != InstallerReturnValue.Success)
            {
                return InstallerReturnValue.FileMissing;
            }

            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// The result is the console folder with a trailing separator, or null when the registry
        /// gives nothing. Before 2012, the Setup value is tried first; if it is empty, the
        /// Identification install folder plus AdminUI is used, so D:\SMS gives D:\SMS\AdminUI\.
        /// </summary>
        public string getAdminUIPath()
        {
            Log.Debug("SUTILS-GAP1: Entering");
            string Install_Location = string.Empty;
            // On 2012 and later there is no fallback, and an empty registry value returns null.
            if (IntegrationKitUtilities.IsConfigMgr2012AndAbove == true)
            {
                Install_Location = IntegrationKitUtilities.GetSafeRegistryStringValue(@"HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\ConfigMgr10\Setup", "UI Installation Directory");
                if (string.IsNullOrEmpty(Install_Location) == true)
                {
                    return null;
                }
            }
            else
            {
                Install_Location = IntegrationKitUtilities.GetConfigMgrRegistryStringValue("Setup", "UI Installation Directory");
                if (string.IsNullOrEmpty(Install_Location) == true)
                {
                    Install_Location = IntegrationKitUtilities.GetConfigMgrRegistryStringValue("Identification", "Installation Directory");
                    if (string.IsNullOrEmpty(Install_Location) == true)
                    {
                        return null;
                    }
                    else
                    {
                        return
                            Install_Location + System.IO.Path.DirectorySeparatorChar + "AdminUI" + System.IO.Path.DirectorySeparatorChar;
                    }

                }
            }
            // Reached only when a UI Installation Directory value was found; the Identification
            // fallback returns above without this log line.
            Log.Debug("SUTILS-GAP2: returning: " + Install_Location);
            return Install_Location + System.IO.Path.DirectorySeparatorChar;
        }

        public bool IsConfigMgr2012SP1AndAbove()
        {
            Log.Debug("SUTILS-ICB1: Entering");
            // The call is logged and the shared flag passed through; nothing is cached here.
            return IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove;
        }

        public bool IsConfigMgr2012AndAbove()
        {
            Log.Debug("SUTILS-ICA1: Entering");
            return IntegrationKitUtilities.IsConfigMgr2012AndAbove;
        }

        public bool MountWim(string mountPath, string tempPath)
        {
            Log.Debug("SUTILS-MWM1: - Initiate mount wim file process ");
            // Only Success maps to true; every other result from MountWimFile becomes false.
            // tempPath is passed through unchanged.
            if (MountWimFile(mountPath, tempPath) == InstallerReturnValue.Success)
            {
                Log.Debug("SccmObjectInstallerDellExtensions - Mount wim file successful. ");
                return true;
            }
            else
            {
                Log.Debug("SccmObjectInstallerDellExtensions - Mount wim file unsuccessful. ");
                return false;
            }
           
        }

        public bool CopyFilesToMountedWim(string mountPath, ZipFile winPEZip)
        {
            try
            {
                Log.Debug("SUTILS-CFM1: Extract and copy files to mounted wim. ");
                // Every zip entry is extracted beneath mountPath with the zip's folder layout, so
                // the image must already be mounted there.
                winPEZip.ExtractAll(mountPath);
                Log.Debug("SUTILS-CFM2: - Sucessfully extracted and copy files to mounted wim. ");
                return true;
            }
            catch (Exception ex)
            {
                // An exception during extraction is logged by its message only and turned into
                // false; files already extracted stay in place.
                Log.Debug("SUTILS-CFM3: - Error in extract and copy files to mounted wim. " + ex.Message);
                return false;
            }
        }

        public bool UnMountWim(string mountPath, bool commit)
        {
            Log.Debug("SUTILS-UMW1: Unmount wim. ");
            // commit is handed unchanged to UnMountWimFile, and only Success yields true.
            if (UnMountWimFile(mountPath, commit) == SccmObjectInstaller.InstallerReturnValue.Success)
            {
                Log.Debug("SUTILS-UMW2: USccmObjectInstallerDellExtensions - Sucessfully unmounted wim. ");
                return true;
            }
            else
            {
                Log.Debug("SUTILS-UMW3: USccmObjectInstallerDellExtensions - Unable to unmount wim. ");
                return false;
            }
        }
    }
}
