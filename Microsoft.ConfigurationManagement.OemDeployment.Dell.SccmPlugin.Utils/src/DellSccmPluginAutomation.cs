/*
 * Supports building a configuration toolkit package and inspecting installer and update files.
 * MsiInfo is the hub: its static factories build an instance from an .msi file or from the Windows
 * Installer product registry, using the COM interfaces declared under WindowsInstaller. Its
 * instance methods run msiexec to install or remove the package and copy the installed tree.
 * CCTKPackage.PopulateFromMsiInfo turns an MsiInfo version into a package source path, and DUP
 * opens an update package as a zip archive to tell its kind from package.xml or from an executable
 * entry. ProgressInformation and BootImage only carry values, and RegSettingType defines two
 * numbers, the second under three names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Ionic.Zip;
using System.Xml;


namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    /// <summary>
    /// Plain status record; every constructor sets Status, StatusDetail and PercentCompleted, and
    /// each detail field is filled only by the constructor taking that form, so right after
    /// construction at most one of DetailsSectionList and DetailsSectionString is non-null.
    /// </summary>
    public class ProgressInformation
    {
        public String Status;

        public String StatusDetail;

        public List<DetailsSection> DetailsSectionList;

        public String DetailsSectionString;

        public Int32 PercentCompleted;

        public ProgressInformation(String status, String statusDetail, Int32 percentCompleted)
        {
            Status = status;
            StatusDetail = statusDetail;
            PercentCompleted = percentCompleted;
        }
        public ProgressInformation(String status, String statusDetail, List<DetailsSection> detailsSectionList, Int32 percentCompleted)
        {
            Status = status;
            StatusDetail = statusDetail;
            DetailsSectionList = detailsSectionList;
            PercentCompleted = percentCompleted;
        }

        public ProgressInformation(String status, String statusDetail, String detailsSectionString, Int32 percentCompleted)
        {
            Status = status;
            StatusDetail = statusDetail;
            PercentCompleted = percentCompleted;
            DetailsSectionString = detailsSectionString;
        }
    }

    public class CCTKPackage: SoftwarePackage, ICloneable
    {
        /// <summary>
        /// Appends the base field _VersionInfo so packages of different versions get distinct
        /// names; while that field is null the concatenation adds nothing after the trailing space.
        /// </summary>
        public override String UniquePackageName
        {
            get { return "Dell Client Configuration ToolKit " + _VersionInfo; }
        }

        public override String PackageName
        {
            get { return "Client Configuration ToolKit"; }
        }

        public CCTKPackage(String PVersion, String PacakgeSourcePath)
            : base(PVersion, PacakgeSourcePath)
        {
        }
        /// <summary>
        /// Leaves version and source path unset; PopulateFromMsiInfo can fill both later.
        /// </summary>
        public CCTKPackage()
        {
        }
        public void PopulateFromMsiInfo(MsiInfo Msi)
        {
            PkgSourcePath = Path.Combine(OSDPackageFolderPath, Msi.VersionInfo.ToString());
            PkgSourcePath = Path.Combine(PkgSourcePath, "CCTK");
            _VersionInfo = Msi.VersionInfo; 
         }
    }

    /// <summary>
    /// Reads an update package as a zip archive; each check reopens the file from DupFileName, so
    /// the file must stay in place between calls.
    /// </summary>
    internal class DUP
    {
        private const String PACKAGE_XML_NAME = "package.xml";
        private const String SCE_EXE_NAME = "cctk.exe";
        private String DupFileName { get; set; }

        public DUP(String dupFileName)
        {
            DupFileName = dupFileName;
        }

        /// <summary>
        /// Looks for an entry whose full name is package.xml in any letter case, so only one at the
        /// archive root matches. It extracts that entry to the user temp folder and returns the
        /// text of the first Name/Display element. Returns null when no such entry or element
        /// exists or when reading, extracting or parsing throws; the exception is only logged.
        /// </summary>
        private String GetDupPackageName()
        {
            Log.Debug("SUTILS-GDN: Entering");
            try
            {
                using (ZipFile zip = ZipFile.Read(DupFileName))
                {                        
                  
                    foreach (String fileName in zip.EntryFileNames)
                    {
                        if (fileName.Equals(PACKAGE_XML_NAME, StringComparison.OrdinalIgnoreCase))
                        {
                            String tempPath = Path.GetTempPath();
                            // Writes the entry into the temp folder so XmlDocument.Load can read
                            // it by path; an older package.xml there is replaced.
                            zip.ExtractSelectedEntries("name = package.xml", null, tempPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                          
                            // A null XmlResolver keeps the loader from fetching external DTDs or
                            // entities the file refers to.
                            XmlDocument doc = new XmlDocument { XmlResolver = null };
                            String fileToLoad = Path.Combine(tempPath,PACKAGE_XML_NAME);
                            doc.Load(fileToLoad);
                            // The loop returns on its first match, so only the first Display node
                            // in document order counts; with none, control falls through to the
                            // null result.
                            XmlNodeList nodes = doc.SelectNodes("//Name/Display");
                            foreach (XmlNode node in nodes)
                            {
                                return node.InnerText;
                            }
                        }
                    }
                }
            }
            catch (Exception exDUP)
            {
                Log.Debug(exDUP);
            }
            return null;
        }

        /// <summary>
        /// Entries are lower-cased and searched for fileName as a substring, so fileName must
        /// itself be lower case; cctk.exe then matches x64/CCTK.EXE. Unlike GetDupPackageName,
        /// errors opening the archive are not caught and reach the caller.
        /// </summary>
        private Boolean IsFilePresentInZip(String fileName)
        {
            Log.Debug("SUTILS-IFP1: Entering");
            using (ZipFile zip = ZipFile.Read(DupFileName))
            {
                foreach (String entry in zip.EntryFileNames)
                {                   
                    if (entry.ToLower().Contains(fileName))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when package.xml yields a display name containing the fixed product phrase,
        /// compared case-sensitively; a missing or unreadable package.xml gives false rather than
        /// an exception.
        /// </summary>
        public Boolean IsValidOMCIDup()
        {
            Log.Debug("DUP.IsValidOMCIDup: Entering");
            String packageName = GetDupPackageName();          
            if (packageName != null && packageName.Contains("OpenManage Client Instrumentation"))
            {
                 Log.Debug("DUP GetDupPackageName returning true");
               return true;
            }           
            Log.Debug("DUP GetDupPackageName returning false");
            return false;
        }

        /// <summary>
        /// Decided by any archive entry whose path contains cctk.exe; an exception from opening the
        /// archive propagates.
        /// </summary>
        public Boolean IsValidCCTK_SCE()
        {
            Log.Debug("DUP.IsValidCCTK_SCE: Entering"); 
            if (IsFilePresentInZip(SCE_EXE_NAME))
            {
                Log.Debug("DUP IsFilePresentInZip returning true");
                return true;
            }
            Log.Debug("DUP IsFilePresentInZip returning false");
            return false;
        }
    }

    public partial class MsiInfo
    {
        private String _Name;
        private String _FullName; // path to msi
        private String _InstallPath;
        private Version _VersionInfo;
        public String Name
        {
            get { return _Name; }
        }
        public String MsiPath
        {
            get { return _FullName; }
        }
        public String InstallPath
        {
            get { return _InstallPath; }
        }
        public Version VersionInfo
        {
            get { return _VersionInfo; }
        }
        /// <summary>
        /// Starts with empty strings and a null version; InstallMsi throws on such an instance
        /// because it formats VersionInfo.
        /// </summary>
        public MsiInfo()
        {
            _Name = _FullName = _InstallPath = "";
            _VersionInfo = null;
        }
        public MsiInfo(String PName, String PFullName, String PInstallPath, Version PVersion)
        {
            _Name = PName;
            _FullName = PFullName;
            _InstallPath = PInstallPath;
            _VersionInfo = PVersion;
        }
        public bool InstallMsi(String InstallPath)
        {
            Log.Debug("MsiInfo.InstallMsi: Entering");
            InstallPath = System.IO.Path.Combine(InstallPath, VersionInfo.ToString());
            // Set before msiexec runs, so after a failed install InstallPath still reports the
            // folder that was attempted.
            _InstallPath = InstallPath;
            // Paths are quoted so folders with spaces stay one argument.
            String arguments = " /qn /i " + "\"" + MsiPath + "\"" + " INSTALLDIR=\"" + InstallPath + "\"";
            int exitCode = ExecuteCommand("msiexec.exe", arguments);
            if ((exitCode == 0) || (exitCode==3010))
            {
                _InstallPath = InstallPath;
                Log.Debug("MsInfo MsInfo Succesfully Installed " + arguments);
                return true;
            }
            else
            {
                Log.Debug("MsInfo MsInfo Failed Install "+ arguments +"with lastError: " + exitCode.ToString());
                return false;
            }

        }
        /// <summary>
        /// Returns msiexec's raw exit code, or -1 if it could not start, for the caller to judge;
        /// InstallPath is cleared only on 0 or 3010, so a failed removal keeps the old location.
        /// </summary>
        public int UnInstallMsi()
        {
            Log.Debug("MsiInfo.UnInstallMsi: Entering");
            String arguments = " /qn /x " + "\"" + MsiPath + "\"";
            int exitCode = 1;
            exitCode = ExecuteCommand("msiexec.exe", arguments);
            if (exitCode == 0 || exitCode == 3010)
            {
                _InstallPath = "";
            }
            return exitCode;
        }

         /// <summary>
         /// Recursive copy that creates the target when absent and overwrites files of the same
         /// name; files in the target that the source lacks are left alone.
         /// </summary>
         private void CopyAll(DirectoryInfo source, DirectoryInfo target)
         {
            Log.Debug("MsiInfo.CopyAll: Entering");
            Log.Debug("MsInfo CopyAll starting" +source.ToString() + " " + target.ToString());
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }
            foreach (FileInfo fi in source.GetFiles())
            { 
                
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }
            foreach (DirectoryInfo subDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                   target.CreateSubdirectory(subDir.Name);
                CopyAll(subDir, nextTargetSubDir);
            }
        }

         /// <summary>
         /// Copies the tree at InstallPath into DestFolder, then points InstallPath at
         /// DestFolder\CCTK, the subfolder name PopulateFromMsiInfo also appends, so the copied
         /// tree needs a CCTK folder at its top for that path to exist. Any exception is logged and
         /// returns false; files copied before it stay, and InstallPath keeps its old value.
         /// </summary>
         public bool CopyContentsTo(string DestFolder)
         {
             Log.Debug("MsiInfo.CopyContentsTo: Entering");
             try
             {
                 DirectoryInfo diSource = new DirectoryInfo(InstallPath);
                 DirectoryInfo diTarget = new DirectoryInfo(DestFolder);

                 CopyAll(diSource, diTarget);
                 _InstallPath = System.IO.Path.Combine(DestFolder, "CCTK");

                 Log.Debug("MsInfo CopyContentsTo success at destination folder " + _InstallPath.ToString());
             }
             catch (Exception ie)
             {
                 Log.Debug(ie);
                 return false;
             }

             return true;
          }

        /// <summary>
        /// Runs the command without a shell, with standard output redirected, and returns its exit
        /// code, or -1 if anything throws, such as an executable that cannot start.
        /// </summary>
        private int ExecuteCommand(string strCommandName, string strCommandParameters)
        {
            Log.Debug("MsiInfo.ExecuteCommand: Entering");
            try
            {
                using (Process oProcess = new Process())
                {
                    oProcess.StartInfo.FileName = strCommandName;
                    oProcess.StartInfo.Arguments = strCommandParameters;
                    oProcess.StartInfo.UseShellExecute = false;
                    oProcess.StartInfo.RedirectStandardOutput = true;
                    oProcess.Start();

                    // Output is drained before WaitForExit; waiting first could stall if the child
                    // filled the redirected pipe and blocked writing to it.
                    String strOutput = oProcess.StandardOutput.ReadToEnd();
                    oProcess.WaitForExit();
                    int exitCode = oProcess.ExitCode;
                    Log.Debug("MsInfo ExecuteCommand success exitcode: " + exitCode.ToString());
                    return exitCode;
                }
            }
            catch (Exception err)
            {
                Log.Debug(err);
                return -1;
            }

        }


        /// <summary>
        /// Helper function to fill in details from the MSI
        /// </summary>
        public static MsiInfo GetMsiInfoFromMSI(String pMsiPath)
        {
            // Reads ProductVersion and ProductName through GetFromMsi on a read-only database and
            // returns an instance with an empty install path; a version text that Version cannot
            // parse, or any COM failure, is logged and yields null.
            Log.Debug("MsiInfo.GetMsiInfoFromMSI: Entering");
            try
            {
                // Creates the Windows Installer automation object by ProgID and casts it to the
                // dispatch interface declared under WindowsInstaller; both product lookups below
                // open the same way.
                Type type = Type.GetTypeFromProgID("WindowsInstaller.Installer");
                object Installer = Activator.CreateInstance(type);

                WindowsInstaller.Installer WinInstaller = (WindowsInstaller.Installer)Installer;

                WindowsInstaller.Database MsiDatabase = WinInstaller.OpenDatabase(pMsiPath, WindowsInstaller.MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly);
                String VersionInfo = GetFromMsi(MsiDatabase, "ProductVersion");
                String Name = GetFromMsi(MsiDatabase, "ProductName");

                Log.Debug("MsInfo GetMsiInfoFromMSI name {0} version {1}", Name.ToString(), VersionInfo.ToString());
                return new MsiInfo(Name, pMsiPath, "", new Version(VersionInfo));
            }
            catch (Exception err)
            {
                Log.Debug(err);
                return null;
            }
        }
        public static MsiInfo MsiInfoFromProductCode(String Name)
        {
            // Takes the installed product code equal to Name under an ordinal, case-sensitive
            // comparison, so braces and letter case must match exactly. The result carries the
            // installed product name, the cached local .msi as MsiPath and the install location.
            // Null when nothing matches or a lookup or version parse throws.
            Log.Debug("MsiInfo.MsiInfoFromProductCode: Entering with " + Name);
            try
            {
                Type type = Type.GetTypeFromProgID("WindowsInstaller.Installer");
                object Installer = Activator.CreateInstance(type);
                WindowsInstaller.Installer WinInstaller = (WindowsInstaller.Installer)Installer;

                foreach(String ProductCode in WinInstaller.Products)
                {
                    if( ProductCode == Name)
                    {
                        String InstalledProductName = WinInstaller[ProductCode, "InstalledProductName"];
                        String VersionInfo = WinInstaller[ProductCode, "VersionString"];
                        String MsiPath = WinInstaller[ProductCode, "LocalPackage"];
                        String InstallPath = WinInstaller[ProductCode, "InstallLocation"];
                        Log.Debug("MsInfo MsiInfoFromProductCode Name {0}, msiPath {1}, InstallPath {2}, version {3} success", Name.ToString(), MsiPath.ToString(), InstallPath.ToString(), VersionInfo);
                        return new MsiInfo(InstalledProductName, MsiPath, InstallPath, new Version(VersionInfo));
                    }
                }
            }
            catch (Exception err)
            {
                Log.Debug(err);
                return null;
            }

            return null;
       } 
        
        public static MsiInfo GetMsiInfoFromDatabase(String Name )
        {
            // Returns the first product, in Products enumeration order, whose installed name
            // contains Name as a case-sensitive substring; unlike MsiInfoFromProductCode it stores
            // the search text Name, not the full installed name. Null on no match or any
            // exception.
            Log.Debug("MsiInfo.GetMsiInfoFromDatabase: Entering with " + Name);
            try
            {
                Type type = Type.GetTypeFromProgID("WindowsInstaller.Installer");
                object Installer = Activator.CreateInstance(type);
                WindowsInstaller.Installer WinInstaller = (WindowsInstaller.Installer)Installer;

                foreach (String ProductCode in WinInstaller.Products)
                {
                    String InstalledProductName = WinInstaller[ProductCode, "InstalledProductName"];
                    if (InstalledProductName.Contains(Name))
                    {
                        
                        String VersionInfo = WinInstaller[ProductCode, "VersionString"];
                        String MsiPath = WinInstaller[ProductCode, "LocalPackage"];
                        String InstallPath = WinInstaller[ProductCode, "InstallLocation"]; 
                        Log.Debug("MsInfo GetMsiInfoFromDatabase Name {0}, msiPath {1}, InstallPath {2}, version {3} success", Name.ToString(), MsiPath.ToString(), InstallPath.ToString(), VersionInfo);
                        return new MsiInfo(Name, MsiPath, InstallPath, new Version(VersionInfo));
                    }
                }
            }
            catch (Exception err)
            {
                Log.Debug(err);
                return null;
            }

            return null;
        }        
        

        /// <summary>
        /// Orders instances by VersionInfo alone, e.g. 5.1 &gt; 5.0.1 because minor part 1 beats 0;
        /// names and paths play no part, and a null MsiInfo on either side throws.
        /// </summary>
        public static Boolean operator >(MsiInfo left, MsiInfo right)
        {
            return (left.VersionInfo > right.VersionInfo);
        }
        public static Boolean operator <(MsiInfo left, MsiInfo right)
        {
            return (left.VersionInfo < right.VersionInfo);
        }

    }//MsiInfo

    /// <summary>
    /// String fields start empty while PackageID, both version fields and the driver list start
    /// null; Architecture changes only through SetArchitectureUsingCode.
    /// </summary>
    public class BootImage
    {
        private String _PackageID;
        private Version _OSVersion;
        private String _SourceOSVersion;
        private List<String> _DellDriverVersionList;

        private String _SourceName = string.Empty;
        private String _Name = string.Empty;
        private String _OSType = string.Empty;
        private String _Architecture = string.Empty;
        private String _Description = string.Empty;
        private String _PkgSourcePath = string.Empty;
        private String _SourcePkgSourcePath = string.Empty;
        private String _PkgPath = string.Empty;

        public BootImage(String sourceName, String architecureCode)
        {
            SourceName = sourceName;
            SetArchitectureUsingCode(architecureCode);
        }


        /// <summary>
        /// Only the code "9" selects x64; any other text, including null or empty, gives x86.
        /// </summary>
        public void SetArchitectureUsingCode(String architecureCode)
        {
            if (String.Compare("9", architecureCode, true)==0)
            {
                _Architecture = "x64";
            }
            else
            {
                _Architecture = "x86";
            }
        }

        public String SourceName
        {
            get { return _SourceName; }
             set { _SourceName = value; }
        }

        public String Name
        {
            get {return _Name;}
            set { this._Name = value; }
        }

        public String PackageID
        {
            get { return _PackageID; }
            set { _PackageID = value; }
        }

        public String OSType
        {
            get { return this._OSType; }
             set { this._OSType = value; }
        }
        public String Architecture
        {
            get { return this._Architecture; }
        }
        public Version OSVersion
        {
            get { return this._OSVersion; }
            set { this._OSVersion = value; }
        }

        public String SourceOSVersion
        {
            get { return this._SourceOSVersion; }
            set { this._SourceOSVersion = value; }
        }

        public List<String> DellDriverVersionList
        {
            get { return this._DellDriverVersionList; }
            set { this._DellDriverVersionList = value; }
        }

        public String Description
        {
            get { return this._Description; }
            set { this._Description = value; }
        }

        public String PkgSourcePath
        {
            get { return this._PkgSourcePath; }
            set { this._PkgSourcePath = value; }
        }

        public String SourcePkgSourcePath
        {
            get { return this._SourcePkgSourcePath; }
            set { this._SourcePkgSourcePath = value; }
        }

        public String PkgPath
        {
            get { return this._PkgPath; }
            set { this._PkgPath = value; }
        }

        /// <summary>
        /// Lets a list or log show the image by its source name.
        /// </summary>
        public override string ToString()
        {
            return SourceName;
        }
    }

    /// <summary>
    /// Both aliases below equal UserSetting, so parsing any of the three names gives 1, while
    /// turning 1 back into text may yield any one of them.
    /// </summary>
    public enum RegSettingType
    {
        AppSetting=0,
        UserSetting=1,
        // names the per-user values go by in the dialogs (016 and 017)
        User = UserSetting,
        CurrentUser = UserSetting,
    }
}
