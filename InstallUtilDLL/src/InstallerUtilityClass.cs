using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Principal;

namespace InstallUtilDLL
{
    public class InstallerUtilityClass
    {
        Assembly asm;

        //Registry Key value to the location of  SCCM Installation
        Microsoft.Win32.RegistryKey BASEREGISTRYKEY = Microsoft.Win32.Registry.LocalMachine;
        string SUBKEY = @"SOFTWARE\Microsoft\SMS\Setup";

        //Look up string to retrieve the installation location
        string KEYNAME = @"Installation Directory";

        // PSSCCM software \OSD\lib\Packages\Deployment\Torritix\Client\CustomReboot
        string RELATIVEPATHTOPKGDIR = @"\OSD\lib\Packages\Deployment\Torritix\Client\CustomReboot";
        
        public InstallerUtilityClass()
        {
            //the current assembly in manifest
            asm = Assembly.GetExecutingAssembly();
        }

        public string ExtractAndSaveToFile()
        {
            // default error string
            string ret = "ERROR: ";

            try
            {
                RegistryHelper registryHelper = new RegistryHelper();
                string packageDir = registryHelper.ReadRegistry(KEYNAME, SUBKEY);

                if (string.IsNullOrEmpty(packageDir))
                {
                    ret += "Registry value for subkey: " + SUBKEY + " not found";
                    return ret;
                }

                // Compose the installation directory path
                string SCCMRebootdir = packageDir + RELATIVEPATHTOPKGDIR;
                FileSystemHelper.CreateDirectory(SCCMRebootdir);

                ResourceHelpers resourceHelpers = new ResourceHelpers();
               
                resourceHelpers.ExtractResourceToFile(@"InstallUtilDLL.Resources.CoreUtils.vbs", SCCMRebootdir + Path.DirectorySeparatorChar + "CoreUtils.vbs");
                resourceHelpers.ExtractResourceToFile(@"InstallUtilDLL.Resources.CustomReboot.vbs", SCCMRebootdir + Path.DirectorySeparatorChar + "CustomReboot.vbs");
                resourceHelpers.ExtractResourceToFile(@"InstallUtilDLL.Resources.diskpartclean.bat", SCCMRebootdir + Path.DirectorySeparatorChar + "diskpartclean.bat");
                ret = "SUCCESS";
            }
            catch (Exception e)
            {
                ret += e.Message;
                return ret;
            }
            return ret;
        }


    
    }
}
