namespace Torritix.AMTPlugin.Data.Storage
{
	#region Namespaces

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.IO;
	using System.Management.Automation;
	using System.Management.Automation.Runspaces;

	using Torritix.AMTPlugin.Utils;
	using Torritix.AMTPlugin.Utils.PowerShell;
	using Tasks = Torritix.AMTPlugin.Data.Tasks;
	using Torritix.AMTPlugin.Utils.Scheduler;
	using Torritix.AMTPlugin.Data.Tasks;
	using Torritix.AMTPlugin.Utils.Logging;
	using Torritix.AMTPlugin.Data.Settings.Connection;
	using Torritix.AMTPlugin.Data.Settings.KVM;
	using System.Data.Linq;

    #endregion

	#region Public Classes

	/// <summary>
	/// Storage module class.
	/// Encapsulates access to the internal database of the AMT plugin.
	/// </summary>
	public partial class Storage : IStorage {

        #region Private Members

        #region Private Methods

        #region BootDevice Methods

        /// <summary>
        /// Retrieve a boot device record from the database
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="configID">Config ID</param>
        /// <param name="bootDevice">Boot device to retrieve record for</param>
        /// <returns>Boot device record</returns>
        private Torritix_OOBBootDevices getBootDeviceRecord(TorritixAMTPlugin dc, int configID, Tasks.BootDevice bootDevice)
        {
            // Returns null when the device has no row for this config. The byte cast must match
            // the way the device was stored.
            return
                (
                    from r in dc.Torritix_OOBBootDevices
                    where r.Fk_boot_config_id == configID && r.Boot_device == (byte)bootDevice
                    select r
                ).SingleOrDefault();
        }

        /// <summary>
        /// Retrieve all boot device records from the database for a given configuration ID
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="configID">Config ID</param>
        /// <returns>Boot device records</returns>
        private IEnumerable<Torritix_OOBBootDevices> getBootDeviceRecords(TorritixAMTPlugin dc, int configID)
        {
            // Deferred query: it runs each time the result is enumerated, and only while the
            // context is alive.
            return
                (
                    from r in dc.Torritix_OOBBootDevices
                    where r.Fk_boot_config_id == configID
                    select r
                );
        }

        #endregion

        #region BIOSConfig Methods

        /// <summary>
        /// Create a BIOS configuration record
        /// </summary>
        /// <param name="task">ConfigureBIOS task instance</param>
        /// <returns>BIOS configuration record</returns>
        private Torritix_OOBBIOSConfigs createBIOSConfigRecord(Tasks.ConfigureBIOS task)
        {
            return new Torritix_OOBBIOSConfigs
            {
                Continue_on_error = Convert.ToByte(task.ContinueOnError),
                Continue_on_unavailable_bios_attribute = Convert.ToByte(task.ContinueOnUnavailableBiosAttribute),
                Reboot = Convert.ToByte(task.Reboot)
            };
        }

        /// <summary>
        /// Retrieve a BIOS configuration record from the database
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="taskID">Task ID</param>
        /// <returns>BIOS configuration record</returns>
        private Torritix_OOBBIOSConfigs getBIOSConfigRecord(TorritixAMTPlugin dc, int taskID)
        {
            return
                (
                    from r in dc.Torritix_OOBBIOSConfigs
                    where r.Fk_task_id == taskID
                    select r
                ).SingleOrDefault();
        }

        /// <summary>
        /// Remove a BIOS configuration record from the database
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="taskID">Task ID</param>
        private void removeBIOSConfigRecord(TorritixAMTPlugin dc, int taskID)
        {
            // SingleOrDefault returns null when there is no record for the task, and throws when
            // there is more than one. This method expects exactly one record.
            Torritix_OOBBIOSConfigs biosConfigRec = getBIOSConfigRecord(dc, taskID);
            // The attribute rows are queued for deletion before their parent config row.
            removeAllBIOSAttributeRecords(dc, biosConfigRec.Pk_id);
            dc.Torritix_OOBBIOSConfigs.DeleteOnSubmit(biosConfigRec);
        }

        #endregion

        #region BIOSConfig Attribute Methods

        /// <summary>
        /// Add an attribute record
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="configRec">Configuration record attribute is for</param>
        /// <param name="biosAttribute">BIOS attribute</param>
        private void addBIOSAttributeRecord(TorritixAMTPlugin dc, Torritix_OOBBIOSConfigs configRec, Tasks.BIOSAttribute biosAttribute)
        {
            Torritix_OOBBIOSAttributes attributeRec = new Torritix_OOBBIOSAttributes();
            attributeRec.Attribute_name = biosAttribute.AttributeName;
            attributeRec.Attribute_value = biosAttribute.AttributeValue;

            // The record is queued for insert and also added to the parent's child collection.
            // This lets the foreign key be filled in from the parent when changes are submitted,
            // even if the parent has no key yet.
            dc.Torritix_OOBBIOSAttributes.InsertOnSubmit(attributeRec);
            configRec.Torritix_OOBBIOSAttributes.Add(attributeRec);
        }

        /// <summary>
        /// Remove a single BIOS attribute record from the database
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="configID">Config ID attribute is for</param>
        /// <param name="attributeName">Attribute name</param>
        /// <returns>true if the record was found and removed, false otherwise</returns>
        private bool removeBIOSAttributeRecord(TorritixAMTPlugin dc, int configID, string attributeName)
        {
            var result = true;

            var biosAttributeRecord =
                (
                    from r in dc.Torritix_OOBBIOSAttributes
                    where r.Fk_bios_config_id == configID && r.Attribute_name == attributeName
                    select r
                ).SingleOrDefault();

            // A missing attribute is reported as false and nothing is queued. A name that matches
            // more than one row throws in SingleOrDefault.
            if (biosAttributeRecord != null)
            {
                dc.Torritix_OOBBIOSAttributes.DeleteOnSubmit(biosAttributeRecord);
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Remove all BIOS attribute records from the database
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="configID">Config ID which attributes are for</param>
        private void removeAllBIOSAttributeRecords(TorritixAMTPlugin dc, int configID)
        {
            var biosAttributeRecords =
                (
                    from ar in dc.Torritix_OOBBIOSAttributes
                    where ar.Fk_bios_config_id == configID
                    select ar
                );

            // The query runs when the context submits or enumerates. Zero matching rows queues
            // nothing.
            dc.Torritix_OOBBIOSAttributes.DeleteAllOnSubmit(biosAttributeRecords);
        }

        /// <summary>
        /// Return a single BIOS attribute record from the database.
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="configID">Config ID that the attribute is for</param>
        /// <param name="attributeName">Attribute name</param>
        /// <returns>BIOS attribute record</returns>
        private Torritix_OOBBIOSAttributes getBIOSAttributeRecord(TorritixAMTPlugin dc, int configID, string attributeName)
        {
            return
                ( 
                    from r in dc.Torritix_OOBBIOSAttributes
                    where r.Fk_bios_config_id == configID && r.Attribute_name == attributeName
                    select r
                ).SingleOrDefault();
        }

        /// <summary>
        /// Retreive all BIOS attribute records for a given BIOS config ID.
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="configID">BIOS config ID to retrieve records for</param>
        /// <returns>BIOS attribute records</returns>
        private IEnumerable<Torritix_OOBBIOSAttributes> getBIOSAttributeRecords(TorritixAMTPlugin dc, int configID)
        {
            // Deferred query, like the boot device records: it runs when enumerated, so the
            // context must still be alive then.
            return
                (
                    from r in dc.Torritix_OOBBIOSAttributes
                    where r.Fk_bios_config_id == configID
                    select r
                );
        }

        #endregion

        #region BIOSConfigPassword Methods

        /// <summary>
        /// Create a BIOS password configuration record
        /// </summary>
        /// <param name="task">ConfigureBIOSPassword task instance</param>
        /// <returns>BIOS password configuration record</returns>
        private Torritix_OOBBIOSConfigPasswords createBIOSConfigPasswordRecord(Tasks.ConfigureBIOSPassword task)
        {
            return new Torritix_OOBBIOSConfigPasswords
            {
                Admin_password_set = Convert.ToByte(task.AdminPasswordSet),
                Admin_password = task.AdminPasswordEncrypted,
                Admin_password_length_set = Convert.ToByte(task.AdminPasswordLengthSet),
                Admin_password_min = (byte)task.AdminPasswordMin,
                Admin_password_max = (byte)task.AdminPasswordMax,
                Admin_password_clear = BooleanToByte(task.AdminPasswordClear),

                System_password_set = Convert.ToByte(task.SystemPasswordSet),
                System_password = task.SystemPasswordEncrypted,
                System_password_length_set = Convert.ToByte(task.SystemPasswordLengthSet),
                System_password_min = (byte)task.SystemPasswordMin,
                System_password_max = (byte)task.SystemPasswordMax,
                System_password_clear = BooleanToByte(task.SystemPasswordClear),

                Continue_on_error = Convert.ToByte(task.ContinueOnError),
                Reboot = Convert.ToByte(task.Reboot)
            };
        }

        /// <summary>
        /// Retrieve a BIOS password configuration record from the database
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="taskID">Task ID</param>
        /// <returns>BIOS password configuration record</returns>
        private Torritix_OOBBIOSConfigPasswords getBIOSConfigPasswordRecord(TorritixAMTPlugin dc, int taskID)
        {
            return
                (
                    from r in dc.Torritix_OOBBIOSConfigPasswords
                    where r.Fk_task_id == taskID
                    select r
                ).SingleOrDefault();
        }

        /// <summary>
        /// Remove a BIOS password configuration record from the database
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="taskID">Task ID</param>
        private void removeBIOSConfigPasswordRecord(TorritixAMTPlugin dc, int taskID)
        {
            Torritix_OOBBIOSConfigPasswords biosConfigPasswordRec = getBIOSConfigPasswordRecord(dc, taskID);
            // If there is no record, biosConfigPasswordRec is null here.
            dc.Torritix_OOBBIOSConfigPasswords.DeleteOnSubmit(biosConfigPasswordRec);
        }

        #endregion

        #region PowerCommand Methods

        /// <summary>
        /// Create a power command record
        /// </summary>
        /// <param name="task">ManagePower task instance</param>
        /// <returns>Power command record</returns>
        private Torritix_OOBPowerCommands createPowerCommandRecord(Tasks.ManagePower task)
        {
            return new Torritix_OOBPowerCommands
            {
                Power_command = (byte)task.PowerCommand
            };
        }

        /// <summary>
        /// Retrieve a power command record from the database
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="taskID">Task ID</param>
        /// <returns>Power command record</returns>
        private Torritix_OOBPowerCommands getPowerCommandRecord(TorritixAMTPlugin dc, int taskID)
        {
            return
                (
                    from r in dc.Torritix_OOBPowerCommands
                    where r.Fk_task_id == taskID
                    select r
                ).SingleOrDefault();
        }

        /// <summary>
        /// Remove a power command record from the database
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <param name="taskID">Task ID</param>
        private void removePowerCommandRecord(TorritixAMTPlugin dc, int taskID)
        {
            Torritix_OOBPowerCommands powerCommandRec = getPowerCommandRecord(dc, taskID);
            // If there is no record, powerCommandRec is null here.
            dc.Torritix_OOBPowerCommands.DeleteOnSubmit(powerCommandRec);
        }

        #endregion

        #region General Methods

        /// <summary>
        /// Commit data context changes to the Storage
        /// </summary>
        /// <param name="dc">Data context</param>
        /// <returns>true if successful, false otherwise</returns>
        private bool submitChanges(TorritixAMTPlugin dc)
        {
            try
            {
                try
                {
                    dc.SubmitChanges(ConflictMode.ContinueOnConflict);
                }
                catch (ChangeConflictException)
                {
                    // refresh the conflicting properties with the latest values in the
                    // database while keeping the local changes (i.e. hide concurrency violations)
                    dc.ChangeConflicts.ResolveAll(RefreshMode.KeepChanges, true);
                    dc.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.ERROR, ex, "STORG-SCS1: ");
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Convert boolean to byte
        /// </summary>
        /// <param name="convertToByte">Value to convert to byte</param>
        /// <returns>Converted value</returns>
        private static Byte BooleanToByte(Boolean convertToByte)
        {
            // Booleans are stored as the bytes 1 and 0.
            return (Byte)(convertToByte ? 1 : 0);
        }

        /// <summary>
        /// Quote a value so that it is passed as a single command line argument
        /// </summary>
        /// <param name="value">Value to quote</param>
        /// <returns>Quoted argument</returns>
        private static string QuoteArgument(object value)
        {
            // Null and the empty string both become empty here. Empty text always takes the quoted
            // path below, so it is passed as "" and still counts as one argument.
            string text = Convert.ToString(value) ?? String.Empty;

            // Text with no whitespace and no double quote is returned unchanged, including any
            // backslashes, because backslashes only need escaping when they come before a quote.
            if (text.Length > 0 && text.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
            {
                return text;
            }

            var quoted = new StringBuilder("\"");
            int backslashes = 0;

            foreach (char c in text)
            {
                // Backslashes are only counted at first. Whether they are doubled depends on the
                // character that follows them.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    // A run of backslashes before a quote is doubled, and one more backslash
                    // escapes the quote itself. For example, a\" becomes a\\\".
                    quoted.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Backslashes before an ordinary character are copied unchanged. For example,
                    // C:\x stays C:\x inside the quotes.
                    quoted.Append('\\', backslashes);
                }

                quoted.Append(c);
                backslashes = 0;
            }

            // Trailing backslashes are doubled so the closing quote added next is not escaped. For
            // example, C:\dir\ becomes "C:\dir\\".
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');

            return quoted.ToString();
        }

        #endregion

        #endregion

        #region Public Uninherited Members
        #region Public Uninherited Methods
        #region Public Uninherited KVM Methods

        /// <summary>
        /// Establish a KVM session with the provided host.
        /// </summary>
        /// <param name="client">Client connection information</param>
        /// <returns>true if successfuly, false otherwise</returns>
        public bool EstablishKVMSession(Tasks.Client client)
        {
            Log.write(LogLevel.DEBUG_XVERBOSE, "STORG-EKS1: Entering ...");

            var result = false;

            // get the connection info...
            Connection connection = GetConnection();

            if (connection != null)
            {
                // get the KVM settings
                KVMSettings kvmSettings = GetKVMSettings();

                if (kvmSettings != null)
                {
                    // create a new data context...
                    TorritixAMTPlugin dc = CreateDataContext();

                    if (dc != null)
                    {
                        var runner = new CmdRunner();

                        // The viewer is looked for in the plugin's execution directory.
                        var pathToExe = Path.Combine(Utils.SettingsIO.SettingsHelper.GetExecutionPath(), KVM_VIEWER);

                        var args = new StringBuilder();
                        // The session timeout and the screen are formatted as plain numbers, so
                        // they need no quoting. The text values are quoted so that spaces or
                        // quotes inside them stay within one argument.
                        args.Append(String.Format("-host {0} -user {1} -pass {2} -winusername {3} -winpassword {4} -sessiontimeout {5} -defaultscreen {6}", QuoteArgument(client.NetworkAddress), QuoteArgument(connection.Username), QuoteArgument(connection.Password), QuoteArgument(connection.WinUsername), QuoteArgument(connection.WinPassword), kvmSettings.SessionTimeout, (int)kvmSettings.DefaultVideoScreen));

                        if (connection.Tls)
                        {
                            args.Append(" -tls");
                        }

                        if (connection.Kerberos)
                        {
                            args.Append(" -kerberos");
                        }

                        // Switching user consent off sends -noptn. Otherwise the consent timeout
                        // is sent instead, so the two options are never combined.
                        if (!kvmSettings.UserConsent)
                        {
                            args.Append(" -noptn");
                        }
                        else
                        {
                            args.Append(String.Format(" -optintimeout {0}", kvmSettings.UserConsentTimeout));
                        }

                        // The viewer is started asynchronously. The result reports only whether
                        // the start succeeded, not whether the session did.
                        result = runner.RunAsync(pathToExe, args.ToString());
                    }
                }
            }
            else
            {
                // A missing connection is logged. Missing KVM settings or a missing data context
                // return false without logging.
                Log.write(LogLevel.ERROR, "STORG-EKS2: Error encountered while attempting to access connection information");
            }

            Log.write(LogLevel.DEBUG_XVERBOSE, "STORG-EKS3: Exiting with result : " + result);

            return result;
        }

        /// <summary>
        /// Retrieve the current KVM settings.
        /// </summary>
        /// <returns>Current KVM settings</returns>
        public KVMSettings GetKVMSettings()
        {
            Log.write(LogLevel.DEBUG_XVERBOSE, "STORG-GKS1: Entering (no parameters)");

            KVMSettings kvmSettings = null;

            // create a new data context...
            TorritixAMTPlugin dc = CreateDataContext();

            if (dc == null) {
		return null;
	    }

            // The settings table is treated as a single-row table. More than one row makes
            // SingleOrDefault throw.
            Torritix_OOBKvmSettings kvmSettingsRecord =
	        (
                from r in dc.Torritix_OOBKvmSettings
                select r
            ).SingleOrDefault();

            if (kvmSettingsRecord != null)
            {
                kvmSettings = new KVMSettings();
                // Enum.ToObject accepts any stored byte, even one that has no named VideoScreen
                // value.
                kvmSettings.DefaultVideoScreen = (VideoScreen)Enum.ToObject(typeof(VideoScreen), kvmSettingsRecord.Default_video_screen);
                kvmSettings.UserConsent = kvmSettingsRecord.User_consent == 1;
                kvmSettings.UserConsentTimeout = kvmSettingsRecord.User_consent_timeout;
                kvmSettings.SessionTimeout = kvmSettingsRecord.Session_timeout;
            }
            else
            {
                // With no stored row, these defaults are returned but never written to the
                // database.
                kvmSettings = new KVMSettings();
                kvmSettings.DefaultVideoScreen = VideoScreen.Primary;
                kvmSettings.UserConsent = true;
                kvmSettings.UserConsentTimeout = 120;
                kvmSettings.SessionTimeout = 15;
            }

            Log.write(LogLevel.DEBUG_XVERBOSE, "STORG-GKS2: Exiting with kvmSettings: {0}", kvmSettings.ToString());

            return kvmSettings;
        }

        /// <summary>
        /// Update the KVM settings.
        /// </summary>
        /// <param name="kvmSettings">Desired KVM settings</param>
        /// <returns>true if successful, false otherwise</returns>
        public bool SetKVMSettings(KVMSettings kvmSettings)
        {
            Log.write(LogLevel.DEBUG_XVERBOSE, "STORG-SKS1: Entering with kvmSettings: {0}", kvmSettings.ToString());

            var result = false;

            // create a new data context...
            TorritixAMTPlugin dc = CreateDataContext();

            if (dc == null)
            {
                return false;
            }

            // get the current settings record from the database
            Torritix_OOBKvmSettings kvmSettingsRecord =
                (
                    from r in dc.Torritix_OOBKvmSettings
                    select r
                ).SingleOrDefault();

            // the record isn't in the database, create a new one
            if (kvmSettingsRecord == null)
            {
                // The first save inserts the single settings row. Later saves update that same
                // row.
                kvmSettingsRecord = new Torritix_OOBKvmSettings();
                dc.Torritix_OOBKvmSettings.InsertOnSubmit(kvmSettingsRecord);
            }

            // set the values on the record object
            kvmSettingsRecord.Default_video_screen = (byte)kvmSettings.DefaultVideoScreen;
            kvmSettingsRecord.User_consent = (byte)(kvmSettings.UserConsent ? 1 : 0);
            // Unchecked casts to short: values above 32767 wrap.
            kvmSettingsRecord.User_consent_timeout = (short)kvmSettings.UserConsentTimeout;
            kvmSettingsRecord.Session_timeout = (short)kvmSettings.SessionTimeout;

            // attempt to submit the changes
            result = submitChanges(dc);

            Log.write(LogLevel.DEBUG_XVERBOSE, "STORG-SKS2: Exiting with result: {0}", result);

            return result;
        }

        #endregion
        #region Public Uninherited Provisioning Methods
        /// <summary>
        /// Export the security configuration in the form of a setup.bin file to the specified USB device.
        /// </summary>
        /// <param name="currentPassword">Current password for the target MEBx</param>
        /// <param name="newPassword">New password for the target MEBx</param>
        /// <param name="usbDrive">Destination USB drive</param>
        /// <param name="setupVersion">Version of setup.bin to create</param> 
        /// <param name="formatUSBDrive">Format the USB drive prior to export operation?</param>
        /// <param name="startOOBProv">Immediately start out-of-box provisioning?</param>
        /// <param name="maxSystems">Maximum number of systems to apply export</param>
        /// <param name="enableUCPolicyConfig">Enable user consent policy configuration if supported?</param>
        /// <param name="certificates">Collection of certificate settings</param>
        /// <param name="fileSystem">File system to format the drive with prior to export</param>
        /// <returns>true if successful, false otherwise</returns>
        public bool ExportCertificateHash(String currentPassword, String newPassword, String usbDrive, String setupVersion, Boolean formatUSBDrive, FileSystem fileSystem, Boolean startOOBProv, int maxSystems, Boolean enableUCPolicyConfig, ICollection<Certificate> certificates)
        {
            // concatenate all certificate arguments to certificates for logging purposes
            string certList = string.Empty;
            foreach (Certificate cert in certificates)
            {
                certList = certList + cert.ToString() + " ";
            }

            Log.write(LogLevel.DEBUG_XVERBOSE,
                  "STORG-ECH1: Entering with \r\nusbDrive: {0}\r\nsetupVersion: {1}\r\nformatUSBDrive: {2}\r\nfileSystem: {3}\r\nstartOOBProv: {4}\r\nmaxSystems: {5}\r\ncertificates: {6}",
                  usbDrive,
                  setupVersion,
                  formatUSBDrive,
                  fileSystem,
                  startOOBProv,
                  maxSystems,
                  certList);

            // When no format is requested, the export goes ahead with the drive string exactly as
            // given.
            var result = true;
            // if we're supposed to format the drive, format it now
            if (formatUSBDrive)
            {
                // strip the backslash if necessary
                if (usbDrive.EndsWith("\\"))
                {
                    // The trailing backslash is removed so the drive letter can be matched in the
                    // WQL filter, for example F:\ becomes F:. The shortened value is also what the
                    // export script receives.
                    usbDrive = usbDrive.Substring(0, usbDrive.Length - 1);
                }

                result = FormatDrive(usbDrive, fileSystem);
            }

            if (result)
            {
                ICollection<object> param = new List<object>();
                string exeDir = Utils.SettingsIO.SettingsHelper.GetExecutionPath();
                param.Add(exeDir);
                param.Add(QuoteArgument(currentPassword));
                param.Add(QuoteArgument(newPassword));
                param.Add(usbDrive);
                param.Add(setupVersion);
                param.Add(startOOBProv ? "1" : "0");
                param.Add(maxSystems.ToString());
                param.Add(enableUCPolicyConfig ? "1" : "0");
                // Each certificate adds three arguments, starting at index 8. The script reads
                // only the first three certificates, that is indexes 8 to 16, so any further
                // certificates are ignored.
                foreach (Certificate cert in certificates)
                    {
                        // Each value is wrapped in quotes so that a path or name with spaces stays
                        // within a single -hash entry.
                        param.Add("\"" + cert.CertificatePath + "\"");
                        param.Add("\"" + cert.FriendlyName + "\"");
                        param.Add(cert.HashAlgorithmStrings[(int)cert.HashAlgorithm]);
                    }

            // The result is true only when USBFile has finished and reported exit code 0.
            ICollection<PSObject> exportResults = PSScriptManager.runScript(@"
        # directory where USBFile.exe is located
        $exeDir = $args[0]

        # current MEBx password
        $curPwd = $args[1]

        # new MEBx (strong) password
        $newPwd = $args[2]

        # USB drive (e.g., ""F:"")
        $usbDrive = $args[3]

        # setup.bin version (2, 2.1, 3, or 4)
        $setupVer = $args[4]

        # start OOB provisioning immediately (0=false, 1=true)
        $prov = $args[5]

        # maximum number of systems to apply export
        $nrec = $args[6]

        # remote configuration of user consent policy (0=disable, 1=enable)
        $ucPolicy = $args[7]

        # 1st certificate
        $cf1 = $args[8]
        $cn1 = $args[9]
        $ha1 = $args[10]

        # 2nd certificate
        $cf2 = $args[11]
        $cn2 = $args[12]
        $ha2 = $args[13]

        # 3rd certificate
        $cf3 = $args[14]
        $cn3 = $args[15]
        $ha3 = $args[16]

        # path to the USBFile executable
        $exePath = $exeDir + ""\USBFile.exe""

        # create the list of arguments
        $arglist = @((""-create "" + $usbDrive + ""\setup.bin "" + $curPwd + "" "" + $newPwd),
                     (""-v "" + $setupVer), 
                      ""-amt"",
                      ""-ztc 1"",
                     (""-prov "" + $prov))

        if ($nrec -ne ""0"")
        {
            $arglist += (""-consume 1"")
            $arglist += (""-nrec "" + $nrec)
        }

        $arglist += ""-userConsentPolicy "" + $ucPolicy

        if ($cf1)
        {
	        # 1st certificate
	        $arglist += (""-hash "" + $cf1 + "" "" + $cn1 + "" "" + $ha1)
        }

        if ($cf2)
        {
	        # 2nd certificate
	        $arglist += (""-hash "" + $cf2 + "" "" + $cn2 + "" "" + $ha2)
        }

        if ($cf3)
        {
	        # 3rd certificate
	        $arglist += (""-hash "" + $cf3 + "" "" + $cn3 + "" "" + $ha3)
        }

        # create the setup.bin file and write it to the USB key
        $proc = Start-Process -FilePath $exePath -ArgumentList $arglist -WindowStyle Hidden -WorkingDirectory $exeDir -Wait -PassThru
        return $proc.ExitCode
        ", param);
                PSObject exitCode = exportResults == null ? null : exportResults.LastOrDefault();
                result = exitCode != null && exitCode.ToString() == "0";
            }
            Log.write(LogLevel.DEBUG_XVERBOSE, "STORG-ECH2: Exiting with result: {0}", result);
            return result;
        }

        /// <summary>
        /// Format the USB drive.
        /// </summary>
        /// <param name="usbDrive">USB drive to format</param>
        /// <param name="fileSystem">File system to format the drive with</param>
        /// <returns>true if successful, false otherwise</returns>
        private bool FormatDrive(String usbDrive, FileSystem fileSystem)
        {
            Log.write(LogLevel.DEBUG_XVERBOSE, "STORG-FTD1: Entering with usbDrive: " + usbDrive + Log.STR_DELIM + "fileSystem: " + fileSystem);
            var result = false;
            var status = -1;

            //used by the script
            ICollection<object> param = new List<object>();
            // escape the drive for use in the WQL filter
            param.Add(usbDrive.Replace("\\", "\\\\").Replace("'", "\\'"));
            // Every value other than Fat16 formats as FAT32.
            param.Add(fileSystem == FileSystem.Fat16 ? "fat" : "fat32");

            // get the result
            ICollection<PSObject> results = PSScriptManager.runScript(@"
        $result = -1
        $usbDrive = $args[0]
        $fileSystem = $args[1]

        $currentUser = [Security.Principal.WindowsIdentity]::GetCurrent()

        # test for administrator rights
        if ((New-Object Security.Principal.WindowsPrincipal $currentUser).IsInRole([Security.Principal.WindowsBuiltinRole]::Administrator))
        {
	        # drive object
	        $drive = Get-WmiObject -Class win32_volume -Filter ""DriveLetter = '$usbDrive'""

	        # format the drive
	        $result = $drive.Format($fileSystem, $true, 0, ""AMT"", $false)
        }
        else
        {
	        # access denied
	        $result = 3
        }

        return $result        
        ", param);

            // SingleOrDefault throws if the script writes more than one object to the pipeline.
            PSObject psObject = results == null ? null : results.SingleOrDefault();

            if (psObject != null)
            {
                // A successful WMI Format call returns an object with ReturnValue. The script's
                // own code 3, or -1 when no format happened, comes back as a plain number, which is
                // parsed in the branch below.
                object statusValue = PSScriptManager.getPSObjectProperty(psObject, "ReturnValue");
                if (statusValue != null)
                {
                    if (Int32.TryParse(statusValue.ToString(), out status))
                    {
                        result = status == 0 ? true : false;
                    }
                }
                else if (Int32.TryParse(psObject.ToString(), out status))
                {
                    result = status == 0 ? true : false;
                }
            }

            if (!result)
            {
                // 3 is the value the script sets itself when the process lacks administrator
                // rights. -1 means no status could be read or no format was attempted.
                if (status == 3)
                {
                    Log.write(LogLevel.ERROR, "STORG-FTD2: Administrator rights required to format USB drive {0}", usbDrive);
                }
                else if (status != -1)
                {
                    Log.write(LogLevel.ERROR, "STORG-FTD3: Error {0} encountered formatting USB drive {1}", status, usbDrive);
                }
                else
                {
                    Log.write(LogLevel.ERROR, "STORG-FTD4: Unknown error encountered formatting USB drive {0}", usbDrive);
                }
            }

            Log.write(LogLevel.DEBUG_XVERBOSE, "STORG-FTD5: Exiting FormatDrive with result: " + result);
            return result;
        }
        #endregion
        #endregion
        #endregion

    }
	#endregion
}
