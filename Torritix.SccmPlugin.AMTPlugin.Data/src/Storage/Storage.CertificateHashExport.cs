/*
 * Writes a setup file to a USB drive, optionally formatting the drive first, by running the
 * external USBFile tool through PowerShell. ExportCertificateHash is the entry point: it logs its
 * inputs and calls FormatDrive when formatting is requested, stopping if that fails. It then packs
 * the passwords, drive, version, flags and certificate data into a positional argument list for
 * the script. Both methods take success from the object their script returns, counting zero as
 * success. The script reads its arguments by fixed index, so the order of the C# Add calls must
 * match the indices used in the script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Utils.PowerShell;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.KVM;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Storage
{
    public partial class Storage : IStorage
    {
        // constants for files
        public static String UNSUPPORTED_ATTRIBUTE_DELIMITER = "|";
        public static String KVM_VIEWER = "KVMView.exe";

        /// <summary>
        /// Returns true only when formatting, if requested, succeeded and the tool's exit code
        /// parses as 0.
        /// </summary>
        public bool ExportCertificateHash(string currentPassword, string newPassword, 
            string usbDrive, string setupVersion, bool formatUSBDrive, FileSystem fileSystem, 
            bool startOOBProv, int maxSystems, bool enableUCPolicyConfig, ICollection<Certificate> certificates)
        {
            // Built only for the trace message below, with a trailing space after each
            // certificate.
            string certificatesString = string.Empty;
            foreach (Certificate c in certificates)
            {
                certificatesString += c.ToString() + " ";
            }
            // The two passwords are not among the logged values.
            Log.write(LogLevel.TRACE, 
                "Entering exportCertificateHash with " + 
                "\r\nusbDrive: {0}" + 
                "\r\nsetupVersion: {1}" +
                "\r\nformatUSBDrive: {2}" +
                "\r\nfileSystem: {3}" +
                "\r\nstartOOBProv: {4}" +
                "\r\nmaxSystems: {5}" +
                "\r\ncertificates: {6}",
                usbDrive,
                setupVersion,
                formatUSBDrive,
                fileSystem,
                startOOBProv,
                maxSystems,
                certificatesString);

            bool result = true;
            if (formatUSBDrive)
            {
                // A trailing backslash is removed before formatting, so "F:\" becomes "F:". That
                // matches the DriveLetter filter that FormatDrive's script builds.
                if (usbDrive.EndsWith(@"\"))
                {
                    usbDrive = usbDrive.Substring(0, usbDrive.Length - 1);
                }
                result = FormatDrive(usbDrive, fileSystem);
            }

            // When no formatting was requested, result is still true here and the export always
            // runs.
            if (result)
            {
                ICollection<object> arguments = new List<object>();

                // Becomes $args[0], the directory the script expects to hold USBFile.exe. The tool
                // also runs with it as its working directory.
                string executionPath = SettingsHelper.GetExecutionPath();

                arguments.Add(executionPath);
                arguments.Add(QuoteArgument(currentPassword));
                arguments.Add(QuoteArgument(newPassword));
                arguments.Add(usbDrive);
                arguments.Add(setupVersion);
                // Flags travel as "1" or "0". The script compares $nrec with "0": maxSystems 0
                // adds no -consume or -nrec, while 5 adds "-consume 1" and "-nrec 5".
                arguments.Add(startOOBProv ? "1" : "0");
                arguments.Add(maxSystems.ToString());
                arguments.Add(enableUCPolicyConfig ? "1" : "0");

                // Each certificate fills three slots starting at index 8: path, friendly name and
                // hash algorithm. The script reads only indices 8 to 16, so a fourth certificate
                // and any after it are ignored. An empty slot leaves $cfN unset, and that -hash
                // switch is skipped.
                foreach (Certificate c in certificates)
                {
                    arguments.Add("\"" + c.CertificatePath + "\"");
                    arguments.Add("\"" + c.FriendlyName + "\"");
                    // The array is indexed by the enum's integer value, so the HashAlgorithm order
                    // must line up with HashAlgorithmStrings.
                    arguments.Add(c.HashAlgorithmStrings[(int)c.HashAlgorithm]);
                }

                // Start-Process with -Wait blocks until USBFile exits, and the script returns the
                // process exit code.
                ICollection<PSObject> exportOutput = PSScriptManager.runScript(@"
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
        ", arguments);
                // The exit code is the last value the script emits. Null output, an empty
                // collection or non-numeric text all give false.
                PSObject exitObject = exportOutput != null ? exportOutput.LastOrDefault() : null;
                int exitCode;
                result = exitObject != null && Int32.TryParse(exitObject.ToString(), out exitCode) && exitCode == 0;
            }
            Log.write(LogLevel.TRACE, "Exiting exportCertificateHash with result: {0}", result);
            return result;
        }

        

        /// <summary>
        /// Formats the volume with the label "AMT" and returns true only for a zero result code.
        /// The script reports 3 itself when the current user is not an administrator.
        /// </summary>
        private bool FormatDrive(string usbDrive, FileSystem fileSystem)
        {
            Log.write(LogLevel.TRACE, "Entering FormatDrive with usbDrive: " + usbDrive + Log.STR_DELIM + "fileSystem: " + fileSystem);

            bool result = false;
            int ret = -1;

            ICollection<object> arguments = new List<object>();
            arguments.Add(usbDrive);
            // Any FileSystem value other than Fat16 is formatted as fat32.
            arguments.Add(fileSystem == FileSystem.Fat16 ? "fat" : "fat32");

            ICollection<PSObject> psObjects = PSScriptManager.runScript(@"
        $result = -1
        $usbDrive = $args[0] -replace '\\', '\\' -replace ""'"", ""\'""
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
        ", arguments);

            // SingleOrDefault throws if the script emits more than one object.
            PSObject psObject = psObjects != null ? psObjects.SingleOrDefault() : null;
            if (psObject != null)
            {
                // A successful WMI Format call returns an object with a ReturnValue property. The
                // access-denied branch returns a plain number, which the else branch parses.
                object returnValue = PSScriptManager.getPSObjectProperty(psObject, "ReturnValue");
                if (returnValue != null)
                {
                    if (Int32.TryParse(returnValue.ToString(), out ret))
                    {
                        result = (ret == 0);
                    }
                }
                else
                {
                    if (Int32.TryParse(psObject.ToString(), out ret))
                    {
                        result = (ret == 0);
                    }
                }
            }

            // ret is still -1 when nothing came back or nothing parsed, which gives the
            // unknown-error message. A value of 3 matches the script's access-denied code.
            if (!result)
            {
                if (ret == 3)
                {
                    Log.write(LogLevel.ERROR, "Administrator rights required to format USB drive {0}", usbDrive);
                }
                else if (ret != -1)
                {
                    Log.write(LogLevel.ERROR, "Error {0} encountered formatting USB drive {1}", ret, usbDrive);
                }
                else
                {
                    Log.write(LogLevel.ERROR, "Unknown error encountered formatting USB drive {0}", usbDrive);
                }
            }

            Log.write(LogLevel.TRACE, "Exiting FormatDrive with result: " + result);
            return result;
        }


        private static string GetNetworkAddress(Client c) { return c.NetworkAddress; }
    }
}
