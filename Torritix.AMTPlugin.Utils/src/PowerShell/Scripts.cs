/*
 * Holds PowerShell script texts for PSScriptManager.runScript. Each script reads its inputs from
 * $args in a fixed positional order and returns its result as pipeline output. The drive and
 * setup.bin scripts act on the local machine. The shutdown, reboot and enumeration scripts reach a
 * remote address with a credential built from a plain-text password. Callers must pass arguments
 * in exactly the order each script indexes them.
 */
namespace Torritix.AMTPlugin.Utils.PowerShell
{
   public class Scripts
   {
      /// <summary>
      /// Takes two arguments: the drive letter in the form Win32_Volume stores it (for example
      /// "F:") and the file system name. Returns the Format method's code, or 3 when the caller
      /// lacks administrator rights. The format is quick, with the default cluster size, the label
      /// AMT and no compression.
      /// </summary>
      public const string FORMAT_DRIVE_SCRIPT = @"
        $result = 0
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
        ";

      /// <summary>
      /// Takes 17 positional arguments, indexes 0 through 16, with three certificate triples at
      /// 8-10, 11-13 and 14-16. A triple is added only when its first value is non-empty. -consume
      /// and -nrec are added only when the record count is not "0". Start-Process does not wait, so
      /// the script returns before USBFile.exe finishes and its outcome never reaches the caller.
      /// </summary>
      public const string EXPORT_CERTIFICATE_HASH_SCRIPT = @"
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
        Start-Process -FilePath $exePath -ArgumentList $arglist -WindowStyle Hidden -WorkingDirectory $exeDir
        ";

      /// <summary>
      /// Takes four arguments: address, user name, plain-text password and a Kerberos flag. A
      /// truthy flag selects Kerberos, otherwise default authentication is used. The OS counts as
      /// responsive when a remote process list for names starting with "win" returns anything. In
      /// that case a forced shutdown is sent and 0 is returned without confirming it; otherwise the
      /// script returns -1.
      /// </summary>
      public const string SHUTDOWN_SCRIPT = @"
        $address = $args[0]
        $username = $args[1]
        $password = convertto-securestring -String $args[2] -AsPlainText -Force
        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password
        $kerberos = $args[3]

        if ($kerberos)
        {
            $authentication = 'kerberos'
        }
        else
        {
            $authentication = 'default'
        }

        # return codes
        $success = 0
        $unresponsive = -1

        # check to see if OS is responsive
        $result = invoke-command -scriptblock { get-process -name 'win*' } -computername $address -authentication $authentication -credential $credential

        if ($result.Length -gt 0)
        {
	        # shutdown the operating system
            invoke-command -scriptblock { stop-computer -force } -computername $address -authentication $authentication -credential $credential
        	
	        # assume graceful shutdown was successful
	        return $success
        }
        else
        {
	        # operating system is unresponsive
	        return $unresponsive
        }
        ";

      /// <summary>
      /// Uses the same arguments, probe and return codes as SHUTDOWN_SCRIPT. Only the remote
      /// command differs: a forced restart.
      /// </summary>
      public const string REBOOT_SCRIPT = @"
        $address = $args[0]
        $username = $args[1]
        $password = convertto-securestring -String $args[2] -AsPlainText -Force
        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password
        $kerberos = $args[3]

        if ($kerberos)
        {
            $authentication = 'kerberos'
        }
        else
        {
            $authentication = 'default'
        }

        # return codes
        $success = 0
        $unresponsive = -1

        # check to see if OS is responsive
        $result = invoke-command -scriptblock { get-process -name 'win*' } -computername $address -authentication $authentication -credential $credential

        if ($result.Length -gt 0)
        {
            # restart the operating system
            invoke-command -scriptblock { restart-computer -force } -computername $address -authentication $authentication -credential $credential
        	
	        # assume graceful restart was successful
	        return $success
        }
        else
        {
	        # operating system is unresponsive
	        return $unresponsive
        }
        ";

      /// <summary>
      /// Takes five arguments: address, user name, password, TLS flag and Kerberos flag. TLS picks
      /// https on port 16993, otherwise http on 16992. Kerberos replaces digest authentication and
      /// adds an SPN session option for the same port. The @() wrapper returns an array even when
      /// there are zero or one batteries.
      /// </summary>
      public const string ENUMERATE_BATTERY_SCRIPT = @"
        $address = $args[0]
        $username = $args[1]
        $password = convertto-securestring -String $args[2] -AsPlainText -Force
        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password
        $tls = $args[3]
        $kerberos = $args[4]

        if ($kerberos)
        {
            $authentication = 'kerberos'
        }
        else
        {
            $authentication = 'digest'
        }

        if ($tls)
        {
            $connectionuri = 'https://' + $address + ':16993/wsman'
            $spnPort = New-WSManSessionOption -SPNPort 16993
        } 
        else
        {
            $connectionuri = 'http://' + $address + ':16992/wsman'
            $spnPort = New-WSManSessionOption -SPNPort 16992
        } 

        $remoteParams = @{
            ConnectionURI = $connectionuri
            Authentication = $authentication
            Credential = $credential
        }

        if ($kerberos)
        {
            $remoteParams['SessionOption'] = $spnPort
        }

        # execute command to enumerate batteries
        return @(Get-WSManInstance @remoteParams -Enumerate http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Battery)
        ";

      /// <summary>
      /// Uses only the first three arguments, and always connects over https on 16993 with
      /// Kerberos, unlike the battery script, which lets the caller choose.
      /// </summary>
      public const string ENUMERATE_BIOS_SCRIPT = @"
        $address = $args[0]
        $username = $args[1]
        $password = convertto-securestring -String $args[2] -AsPlainText -Force
        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password
        $connectionuri = 'https://' + $address + ':16993/wsman'
        $spnPort = New-WSManSessionOption -SPNPort 16993
        $remoteParams = @{
            ConnectionURI = $connectionuri
            Authentication = 'kerberos'
            Credential = $credential
            SessionOption = $spnPort
        }
        return @(Get-WSManInstance @remoteParams -Enumerate -ResourceURI cimv2/CIM_BIOSAttribute)                      `
        ";
   }
}
