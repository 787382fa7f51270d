/*
 * Turns an OMCI installer executable into a ConfigMgr software package with a program, then
 * optionally pushes its content to distribution points. PopulateInformation opens the executable
 * as a zip, reads the embedded package.xml and sets the package name, version and launch command
 * on a SoftwarePackage. Work copies the executable into the site's OSD package folder, optionally
 * deletes the old package, then creates the package and its program. Each of those steps fills an
 * XML template, writes it to a temp file and feeds it to the installer. Work reports progress
 * through a BackgroundWorker. The SoftwarePackage instance carries all state between these steps,
 * so PopulateInformation must succeed before Work is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Diagnostics;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System.ComponentModel;
using Microsoft.ConfigurationManagement.AdminConsole.AdminService;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    /// <summary>
    /// Mutable carrier for one package's fields. Clone is a shallow MemberwiseClone, so a copy
    /// shares the same string and Version references.
    /// </summary>
    public class SoftwarePackage : ICloneable
    {
        /// <summary> Used for passing the path to the dup executable </summary>
        public string pathToExe;

        /// <summary>
        /// path of the source directory for the package.
        /// </summary>
        public string PkgSourcePath
        {
            get { return _PkgSourcePath; }
            set { _PkgSourcePath = value; }
        }
        
        /// <summary>
        /// version of the dell package.
        /// </summary>
        public System.Version VersionInfo
        {
            get { return _VersionInfo; }
            set { _VersionInfo = value; }
        }
        
        /// <summary>
        /// Unique ID of the Software Package
        /// </summary>
        public virtual string UniquePackageName { get; set; }
        
        /// <summary>
        /// Readable List View name for Software Package
        /// </summary>
        public virtual string PackageName { get; set; }
        
        /// <summary>
        /// Dell Vendor name for SoftwarePackage
        /// </summary>
        public const string Manufacturer = "Dell";
        
        /// <summary>
        /// Software Update Package Type as Per ConfigMgr.
        /// </summary>
        public const int PackageType = 0;

        protected string _PkgSourcePath = string.Empty;
        
        protected System.Version _VersionInfo;
        
        protected string OSDPackageFolderPath = @"OSD\lib\Packages\Deployment\Dell\Client";
        
        /// <summary>
        /// Set by PopulateInformation to the executable's file name plus " /s" and substituted into
        /// the program template as its command line.
        /// </summary>
        public string CommandLineToLaunch = "";

        /// <summary>
        /// System.Version throws on a null, empty or malformed string. For example, "10.5.2"
        /// parses, but "" throws. GetOMCIPacakges relies on this constructor for every matching
        /// package.
        /// </summary>
        public SoftwarePackage(string PVersion, string PacakgeSourcePath)
        {
            PkgSourcePath = PacakgeSourcePath;
            _VersionInfo = new System.Version(PVersion);
        }

        /// <summary>
        /// VersionInfo stays null, so the XML-building methods throw on VersionInfo.ToString()
        /// until PopulateInformation has set it.
        /// </summary>
        public SoftwarePackage()
        {
            PkgSourcePath = "";
            _VersionInfo = null;
        }


        /// <summary>
        /// Used when importing a new executable; only pathToExe is known until PopulateInformation
        /// fills in the rest.
        /// </summary>
        public SoftwarePackage(string Path)
        {
            PkgSourcePath = "";
            _VersionInfo = null;
            pathToExe = Path; 
        }

        /// <summary>
        /// Lets list controls display the package by its readable name; this is null until
        /// PackageName is set.
        /// </summary>
        public override string ToString()
        {
            return PackageName;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }


    public class OMCIPackageUtils
    {
        #region Const and Variables
        /// <summary>
        /// Relative to the ConfigMgr installation directory. Work joins it with the package name to
        /// build PkgSourcePath, which the templates mark as relative to the site UNC share.
        /// </summary>
        private const string OSDSoftwarePackageFolderPath = @"OSD\lib\Packages\Deployment\Dell\Client";
        /// <summary>
        /// ProcessSoftwarePackageXML replaces %OMCIPACAKGENAME%, %VERSION% and %SOURCEPATH%. The
        /// package is also placed into a package folder that the same document creates.
        /// </summary>
        private const string _OMCICreatePackageTemplate = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
                <InstallConfiguration xmlns:xs=""http://www.w3.org/2001/XMLSchema"" SchemaVersion=""1.0"" Created=""2007-10-23T12:00:00.000Z"">
                  <InstallActions>
                    <Folders>     
                      <Folder Action=""Create"" ID=""DELL_CLIENT_FOLDER"">
                        <Name>Dell Client Packages</Name>
                        <ObjectType>Package</ObjectType>
                      </Folder>
                    </Folders>
                   
                    <Packages>
                      <SWDPackage Action=""Create"" ID=""OMCI_PACKAGE"">
                        <Name>%OMCIPACAKGENAME%</Name>
                        <Description>Dell Open Manage Client Instrumentation provides system management for Dell Client Systems </Description>
                        <Version>%VERSION%</Version>
                        <Manufacturer>Dell</Manufacturer>
                        <PackageType>PACKAGE</PackageType>
                        <PkgSourcePath IsRelative=""true"" RelativeTo=""SiteUncShare"">%SOURCEPATH%</PkgSourcePath>
                        <Folder Action=""Create"" FolderName=""DELL_CLIENT_FOLDER"" />
                      </SWDPackage>
                    </Packages>
                  </InstallActions>
                </InstallConfiguration>";

        /// <summary>
        /// Uses the same placeholders as the create template. The installer finds the package to
        /// delete by the name, version and source path written here.
        /// </summary>
        private const string _OMCIDeletePackageTemplate = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
            <InstallConfiguration xmlns:xs=""http://www.w3.org/2001/XMLSchema"" SchemaVersion=""1.0"" Deleted=""2007-10-23T12:00:00.000Z"">
              <StatusText>Removing Dell Open Manage Client Instrumentation package</StatusText>
              <InstallActions>
                <Packages>
                  <SWDPackage Action=""Delete"" ID=""OMCI_PACKAGE"">
                    <Name>%OMCIPACAKGENAME%</Name>
                    <Description>Dell Open Manage Client Instrumentation provides system management for Dell Client Systems</Description>
                    <Version>%VERSION%</Version>
                    <Manufacturer>Dell</Manufacturer>
                    <PackageType>PACKAGE</PackageType>
                    <PkgSourcePath IsRelative=""true"" RelativeTo=""SiteUncShare"">%SOURCEPATH%</PkgSourcePath>
                  </SWDPackage>
                </Packages>
              </InstallActions>
             </InstallConfiguration>";


        /// <summary>
        /// ProcessProgramForPackage fills the package ID, program name, command and description.
        /// The program is attached to an already existing package through its PackageID.
        /// </summary>
        private const string _ProgramTemplate = @"<?xml version=""1.0"" encoding=""utf-8"" ?>
            <InstallConfiguration xmlns:xs=""http://www.w3.org/2001/XMLSchema"" SchemaVersion=""1.0"" Deleted=""2007-10-23T12:00:00.000Z"">
              <StatusText>Adding programs to packages</StatusText>
              <InstallActions>
                <Programs>
                            <Program>
                                <ProgramName>%PROGRAMNAME%</ProgramName>
                                <CommandLine>%COMMAND%</CommandLine>
                                <PackageID>%EXISTINGPACKAGEID%</PackageID>
                                <Description>%DESCRIPTION%</Description>
                                <WorkingDirectory>%WORKINGDIRECTORY%</WorkingDirectory>
                            </Program>
                </Programs>
            </InstallActions>
         </InstallConfiguration>";



        SccmObjectInstaller sccmInstaller;
        /// <summary>
        /// Set by casting the constructor argument, so any other ConnectionManagerBase type throws
        /// InvalidCastException there.
        /// </summary>
        public WqlConnectionManager Connection;
        private string LogDir = "";
        #endregion

        #region Constructor
        public OMCIPackageUtils(ConnectionManagerBase Connection)
        {
            Log.Debug("SUTILS-OPU1: Entering");
            this.Connection = (WqlConnectionManager)Connection;
            sccmInstaller = new SccmObjectInstaller();
            LogDir = IntegrationKitUtilities.GetConfigMgrRegistryStringValue(@"Deployment\Dell\Client", "LogDir");
        }
        #endregion

        /// <summary>
        /// Treats every exception from opening or checking the executable the same as a failed
        /// check, returning true (invalid).
        /// </summary>
        public bool isInvalidOMCIDUP(SoftwarePackage objOMCISoftwarePackage)
        
        
        {
            Log.Debug("SUTILS-IIO: Entering");
            try
            {
                DUP dell = new DUP(objOMCISoftwarePackage.pathToExe);
                return !dell.IsValidOMCIDup();
            }
            catch (Exception e)
            {
                Log.Debug(e);
                return true;
            }
        }

        /// <summary>
        /// Example: with osArch values x86 and x64 and dellVersion A05, the name
        /// "OMCI%ARCHITECTURE%%DELLVERSION%" becomes "OMCI_x86%ARCHITECTURE%…", then
        /// "OMCI_x86_x64%ARCHITECTURE%…", then "OMCI_x86_x64_%DELLVERSION%", and finally
        /// "OMCI_x86_x64_A05".
        /// </summary>
        public void PopulateInformation(SoftwarePackage objOMCISoftwarePackage)
        {
            Log.Debug("SUTILS-PIF1: Entering");
            string tempFolder = Path.GetTempPath();
            string packageXMLTempFile = "package.xml";
            string pacakgeName = "OMCI%ARCHITECTURE%%DELLVERSION%";
            string packageNameUnreplaced = pacakgeName;
            string packageVersion = "";
            
            string dupFPP = objOMCISoftwarePackage.pathToExe;

            try
            {
                // Reads the executable as a zip archive and extracts only the package.xml entry
                // into the temp folder, overwriting any copy left there by an earlier run.
                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(dupFPP))
                {
                    zip.ExtractSelectedEntries("name = " + packageXMLTempFile, null, tempFolder, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                }

                // A null XmlResolver stops the loader from fetching external DTDs or entities
                // referenced by the extracted file.
                XmlDocument doc = new XmlDocument() { XmlResolver = null };
                string XmlFilePackXml = Path.Combine(tempFolder, packageXMLTempFile);
                doc.Load(XmlFilePackXml);

                //find all the children
                XmlNodeList nodes = doc.SelectNodes("//OperatingSystem");

                // Sized by the count of all OperatingSystem nodes. Nodes without osArch leave null
                // slots, which the HashSet keeps as one null and the loop below skips. Repeated
                // architectures collapse to one entry.
                string[] osArch = new string[nodes.Count];
                int i = 0;

                foreach (XmlNode n in nodes)
                {
                    if (n.Attributes["osArch"] != null)
                    {
                        osArch[i++] = n.Attributes["osArch"].Value;
                    }
                }

                // remove all dupes from your array by creating a HashSet
                HashSet<string> set = new HashSet<string>(osArch);

                // if you want it in array form, get the array back out:
                osArch = new string[set.Count];
                // The order of architectures in the name follows the HashSet's enumeration order.
                set.CopyTo(osArch);
                
                // Each pass inserts "_arch" before the marker and keeps the marker after it, so
                // later architectures append behind earlier ones.
                for (int j = 0; j < osArch.Length; j++)
                {
                    if (osArch[j] != null && osArch[j] != string.Empty)
                    {
                        packageNameUnreplaced = packageNameUnreplaced.Replace("%ARCHITECTURE%", "_" + osArch[j] + "%ARCHITECTURE%");
                    }
                }
                // Closes the architecture list with an underscore. With no architectures, the name
                // starts "OMCI_".
                packageNameUnreplaced = packageNameUnreplaced.Replace("%ARCHITECTURE%", "_");

                string dellVersion = "";

                // Without a dellVersion attribute the name ends at the trailing underscore, for
                // example "OMCI_x64_".
                if (doc.SelectSingleNode("//SoftwareComponent") != null && doc.SelectSingleNode("//SoftwareComponent").Attributes["dellVersion"] != null)
                {
                    dellVersion = doc.SelectSingleNode("//SoftwareComponent").Attributes["dellVersion"].Value;
                }

                // If vendorVersion is missing, packageVersion stays "", and new Version("") below
                // throws into the catch.
                if (doc.SelectSingleNode("//SoftwareComponent") != null && doc.SelectSingleNode("//SoftwareComponent").Attributes["vendorVersion"] != null)
                {
                    packageVersion = doc.SelectSingleNode("//SoftwareComponent").Attributes["vendorVersion"].Value;
                }

                packageNameUnreplaced = packageNameUnreplaced.Replace("%DELLVERSION%", dellVersion); 
                //delete the uncompresssed package.xml
                
                File.Delete(XmlFilePackXml);
                // Runs after package.xml is deleted. A parse failure here leaves the names and
                // command line unset.
                objOMCISoftwarePackage.VersionInfo = new Version(packageVersion);
                

            }
            catch (Exception e)
            {
                  // Returns without setting PackageName, UniquePackageName or CommandLineToLaunch.
                  // The caller only notices the failure through those values staying unset.
                  Log.Debug(e);
                return;
            }

            // Both names get the derived value. The command line is the bare file name because
            // Work copies the executable into the package's own source folder.
            objOMCISoftwarePackage.PackageName = objOMCISoftwarePackage.UniquePackageName = packageNameUnreplaced;
            objOMCISoftwarePackage.CommandLineToLaunch = Path.GetFileName(objOMCISoftwarePackage.pathToExe) + " /s";
        }

        /// <summary>
        /// Matches by a case-sensitive "OMCI" substring anywhere in the package name. Exceptions,
        /// including a Version property that cannot be parsed, are not caught here.
        /// </summary>
        public List<SoftwarePackage> GetOMCIPacakges()
        {
            Log.Debug("SUTILS-GOP1: Entering");
            List<SoftwarePackage> omciPackageList = new List<SoftwarePackage>();
            List<IResultObject> allList = IntegrationKitUtilities.GetAllPackagesByType(Connection, IntegrationKitUtilities.PackageType.Software);
            foreach (IResultObject obj in allList)
            {
                
                if (obj["Name"].StringValue.Contains("OMCI"))
                {
                    SoftwarePackage local = new SoftwarePackage(obj["Version"].StringValue, obj["PkgSourcePath"].StringValue);
                    local.PackageName= local.UniquePackageName = obj["Name"].StringValue;
                    omciPackageList.Add(local);
                }
            }
            return omciPackageList;
        }

        /// <summary>
        /// Exact, case-sensitive comparison on PackageName; UniquePackageName is not consulted.
        /// </summary>
        public bool IsPackagePresent(string PackageName, List<SoftwarePackage> objOMCISoftwarePackageList)
        {
            Log.Debug("SUTILS-IPK1: Entering with " + PackageName);
            return objOMCISoftwarePackageList.Find(delegate (SoftwarePackage foundPackage)
            {
                return foundPackage.PackageName == PackageName;
            }) != null;
        }
        
        /// <summary>
        /// Chooses the create or delete template, fills it and returns the path of a temp .xml
        /// file. The caller owns that file and must delete it, as Work does in finally blocks.
        /// </summary>
        public string ProcessSoftwarePackageXML(SoftwarePackage objOMCISoftwarePackage, bool create)
        {
            Log.Debug("SUTILS-PSX1: Entering");
            string packageXML = "";

            // create Software Package
            if (create)
            {
                packageXML = _OMCICreatePackageTemplate;
            }
            // We just need to delete the packcage as there are no program yet
            else
            {
                packageXML = _OMCIDeletePackageTemplate;
            }


            packageXML = packageXML.Replace("%OMCIPACAKGENAME%", objOMCISoftwarePackage.PackageName).
                                    Replace("%VERSION%", objOMCISoftwarePackage.VersionInfo.ToString()).Replace("%SOURCEPATH%", objOMCISoftwarePackage.PkgSourcePath);

            // GetTempFileName creates an empty, uniquely named .tmp file. The rename gives the
            // installer an .xml file, and AppendAllText writes into that still empty file.
            FileInfo temp = new FileInfo(Path.GetTempFileName());

            temp.MoveTo(temp.FullName.Replace(".tmp", ".xml"));

            File.AppendAllText(temp.FullName, packageXML);

            return temp.FullName;

        }

        /// <summary>
        /// Uses a new installer extension per call with its own log directory. Only an error code
        /// of 0 counts as success, and the returned information text is discarded.
        /// </summary>
        public bool ProcessSoftwarePackage(string FileName)
        {
            Log.Debug("SUTILS-PSW1: Entering");
            string returnInformation;

            SccmObjectInstallerDellExtensions objsccmInstaller = new SccmObjectInstallerDellExtensions(Connection);
            int errCode = objsccmInstaller.InstallComponentsFromXmlFile(FileName, objsccmInstaller.LogDir, out returnInformation);

            if (0 == errCode)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Produces the same file as ProcessSoftwarePackageXML with create set to false. Deleting
        /// the returned file is left to the caller.
        /// </summary>
        public string DeleteSoftwarePackageXML(SoftwarePackage SoftwarePackage)
        {
            Log.Debug("SUTILS-DSP1: Entering");
            string packageXML = _OMCIDeletePackageTemplate;
            
            packageXML = packageXML.Replace("%OMCIPACAKGENAME%", SoftwarePackage.PackageName).
                                    Replace("%VERSION%", SoftwarePackage.VersionInfo.ToString()).Replace("%SOURCEPATH%", SoftwarePackage.PkgSourcePath);

            FileInfo temp = new FileInfo(Path.GetTempFileName());

            temp.MoveTo(temp.FullName.Replace(".tmp", ".xml"));

            File.AppendAllText(temp.FullName, packageXML);

            return temp.FullName;

        }



        /// <summary>
        /// Needs the package to exist already under this exact name and version. Returns false when
        /// the lookup finds nothing or the result has no PackageID property.
        /// </summary>
        public bool ProcessProgramForPackage(SoftwarePackage objOMCISoftwarePackage)
        {
            Log.Debug("SUTILS-PPQ1: Entering");
            // the object has been populaed at this point - we need to create the Program for the above created package.
            // before that, we need to get the PacakgeId

            string program = _ProgramTemplate;
            IResultObject package = IntegrationKitUtilities.GetPackageByName(Connection, objOMCISoftwarePackage.PackageName, IntegrationKitUtilities.PackageType.Software, objOMCISoftwarePackage.VersionInfo.ToString());

            string[] props = package == null ? new string[0] : package.PropertyNames;

            if (!props.Contains("PackageID"))
            {
                return false;
            }

            string packageID = package["PackageID"].StringValue;

            program = program.Replace("%EXISTINGPACKAGEID%", packageID).
                                    Replace("%PROGRAMNAME%", "OMCI Launcher").
                                    Replace("%COMMAND%", objOMCISoftwarePackage.CommandLineToLaunch).
                                    Replace("%DESCRIPTION%", "Omci program launcher");


            // Same temp-file scheme as the package XML. Here the file is removed in finally even
            // if the installer throws.
            FileInfo temp = new FileInfo(Path.GetTempFileName());

            temp.MoveTo(temp.FullName.Replace(".tmp", ".xml"));

            File.AppendAllText(temp.FullName, program);
            try
            {
                return ProcessSoftwarePackage(temp.FullName);
            }
            finally
            {
                File.Delete(temp.FullName);
            }
        }

        
        /// <summary>
        /// The steps run in a fixed order: copy the content, optionally delete the old package,
        /// create the package, create the program, then distribute. The program step looks up the
        /// package created just before it. A failed step throws, which stops the later steps and
        /// leaves the earlier ones in place.
        /// </summary>
        public void Work(SoftwarePackage objOMCISoftwarePackage, bool toDelete, List<string> distributionPoints, BackgroundWorker backgroundWorker)
        {
            Log.Debug("SUTILS-WOK1: Entering");

            string packageFilePath = objOMCISoftwarePackage.pathToExe;

            string SMSPath = IntegrationKitUtilities.GetConfigMgrRegistryStringValue(@"Identification", "Installation Directory");

            if (string.IsNullOrEmpty(SMSPath))
            {
                // Fallback drops the last path segment of the console install path. For example,
                // "D:\CM\AdminConsole" becomes "D:\CM".
                SMSPath = IntegrationKitUtilities.GetConfigMgrRegistryStringValue(@"Setup", "UI Installation Directory");
                SMSPath = SMSPath.Substring(0, SMSPath.LastIndexOf('\\'));
            }

            backgroundWorker.ReportProgress(20, new ProgressInformation("Copying Contents to Package Directory", "", 20));

            //the new location

            string packageFolderPath = Path.Combine(SMSPath, OSDSoftwarePackageFolderPath);
            packageFolderPath = Path.Combine(packageFolderPath, objOMCISoftwarePackage.PackageName);
            // PkgSourcePath stays relative, without SMSPath, to match the template's
            // IsRelative="true" setting. The absolute folder above is used only for copying.
            objOMCISoftwarePackage.PkgSourcePath = Path.Combine(OSDSoftwarePackageFolderPath, objOMCISoftwarePackage.PackageName);

            // Recreates the folder so no files from an earlier import of the same package name
            // remain. This also keeps File.Copy, which does not overwrite, from failing on an
            // existing file.
            if (Directory.Exists(packageFolderPath))
            {
                Directory.Delete(packageFolderPath, true);
            }
            Directory.CreateDirectory(packageFolderPath);
            File.Copy(packageFilePath, Path.Combine(packageFolderPath, Path.GetFileName(packageFilePath)));

            // check the import mode , batch mode requires us to delelte the previous entry

            backgroundWorker.ReportProgress(35, new ProgressInformation("Deleting old Package", "", 35));
            // Deletes the old package through the delete template built from the current name,
            // version and source path. A failure throws before any new package is created.
            if (toDelete)
            {
                string deleteXml = ProcessSoftwarePackageXML(objOMCISoftwarePackage, false);
                bool deleted;
                try
                {
                    deleted = ProcessSoftwarePackage(deleteXml);
                }
                finally
                {
                    File.Delete(deleteXml);
                }
                if (!deleted)
                {
                    throw new Exception("Error in deleting the old package");
                }
                backgroundWorker.ReportProgress(50, new ProgressInformation("Successfully Deleted the Old Package", "", 50));
            }

            //create a new software pacakge for the new uploaded version
            backgroundWorker.ReportProgress(65, new ProgressInformation("Creating the  New Package", "", 65));
            // The temp XML is removed whether or not the installer call throws. A failed creation
            // throws before the program step runs.
            string createXml = ProcessSoftwarePackageXML(objOMCISoftwarePackage, true);
            bool created;
            try
            {
                created = ProcessSoftwarePackage(createXml);
            }
            finally
            {
                File.Delete(createXml);
            }
            if (!created)
            {
                throw new Exception("Error in creating the package");
            }
            backgroundWorker.ReportProgress(65, new ProgressInformation("Created the New Package", "", 65));



            ///create corresponding  program for the created software package
            backgroundWorker.ReportProgress(65, new ProgressInformation("Creating an associated program for the OMCI package", "", 75));
            // Must follow package creation, because the program step looks up the new PackageID by
            // name and version.
            if (!ProcessProgramForPackage(objOMCISoftwarePackage))
            {
                throw new Exception("Error in creating the program for the package");
            }

            backgroundWorker.ReportProgress(75, new ProgressInformation("Created the program for the package", "", 75));

            backgroundWorker.ReportProgress(80, new ProgressInformation("UnInstalling the MSI", "", 80));

            // Collects the summary shown with the final progress report.
            List<DetailsSection> sectionDependentTasks = new List<DetailsSection>();
            DetailsSection d = new DetailsSection();
            d.SectionTitle = "Created OMCI Package: " + objOMCISoftwarePackage.UniquePackageName;
            d.SectionContent = "\n\n\nPackage Source :   " + objOMCISoftwarePackage.PkgSourcePath + "\n\tVersion :    " + objOMCISoftwarePackage.VersionInfo.ToString() + "\n";
            sectionDependentTasks.Add(d);

            backgroundWorker.ReportProgress(90, new ProgressInformation("Running Action: Distribute Package Content to Distribution Points", "", 90));
            //Update the DPs only if there are any valid entries

            if (distributionPoints.Count > 0)
            {

                // Looks up the PackageID again by name and version, because creating the package
                // through XML does not return it.
                IResultObject package = IntegrationKitUtilities.GetPackageByName(Connection, objOMCISoftwarePackage.PackageName, IntegrationKitUtilities.PackageType.Software, objOMCISoftwarePackage.VersionInfo.ToString());

                string[] props = package == null ? new string[0] : package.PropertyNames;

                if (!props.Contains("PackageID"))
                {
                    Log.Debug("Error in retriving package ID");
                    throw new Exception("Error in retriving package ID");
                }

                string packageID = package["PackageID"].StringValue;

                ManageAndUpdatePackage(backgroundWorker, packageID, objOMCISoftwarePackage.UniquePackageName, distributionPoints);
                

            }

            // The final report carries the details section built above. This is reached only when
            // every earlier step succeeded.
            backgroundWorker.ReportProgress(100, new ProgressInformation("OMCI Package successfully created in ConfigMgr.", "See Details for more information", sectionDependentTasks, 100));
        }

        /// <summary>
        /// Assigns the package to the chosen points by name, then asks for a content update of the
        /// package. The 100 percent report is sent with the section object before its content is
        /// filled in.
        /// </summary>
        private void ManageAndUpdatePackage(BackgroundWorker backgroundWorker, string PkgID, string uniquePackageName, List<string> distributionPoints)
        {
            Log.Debug("SUTILS-MUR1: Entering");
            try
            {
                DistributionPoint objDistributionPoint = new DistributionPoint(Connection);
                //Assign Package Contents to chosen DPs
                Dictionary<string,bool> assignmentDictionary = objDistributionPoint.AssignPackageToDistributionPoints(PkgID, distributionPoints);

                IResultObject result = IntegrationKitUtilities.UpdateTheDP(Connection, PkgID, IntegrationKitUtilities.PackageType.Software);


                // Counts every assignment, including failed ones, so numbers in the list skip
                // failures. For example, A true, B false and C true gives "(1)A" and "(3)C".
                int packageCount = 1;
                List<DetailsSection> sectionDependentPackages = new List<DetailsSection>();
                DetailsSection distributedPackageSection = new DetailsSection();
                distributedPackageSection.SectionTitle = "Distributed Package Content to below Distribution Points:" + uniquePackageName;

                sectionDependentPackages.Add(distributedPackageSection);
                backgroundWorker.ReportProgress(100, new ProgressInformation("Task Sequence", String.Empty, sectionDependentPackages, 100));

                foreach (KeyValuePair<string,bool> assignment in assignmentDictionary)
                {
                    if(assignment.Value == true)
                        distributedPackageSection.SectionContent += "(" + packageCount.ToString() + ")" + assignment.Key + "\n";
                    packageCount++;
                }

                // A null update result changes only the section title; the method does not throw
                // for it.
                if (result == null)
                {
                    distributedPackageSection.SectionTitle = "Update content to Distributed point failled" + uniquePackageName;
                }

            }


            catch (Exception e)
            {
                throw e;
            }

        }



    }
}
