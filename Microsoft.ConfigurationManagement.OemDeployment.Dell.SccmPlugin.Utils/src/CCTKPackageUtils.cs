/*
 * Turns a self-extracting configuration archive into a Configuration Manager package with a
 * launcher program, then optionally sends it to distribution points. CreateCCTKPackage unpacks the
 * archive into a temp folder and picks the command line. isInvalidSCE checks the archive, and
 * PopulateInformation sets the name and version from package.xml; both must run before Work, which
 * reads PackageName and VersionInfo. Work copies the content under the console install directory,
 * deletes the old package, creates the new one and its program, and assigns distribution points.
 * Every create or delete step fills an XML template, writes it to a temporary .xml file and passes
 * it to ProcessCCTKPackage.
 */
using System;
using System.Collections.Generic;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System.IO;
using System.Xml;
using System.Collections;
using Ionic.Zip;


namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    /// <summary>
    /// Each instance is tied to one Configuration Manager connection, and every package query and
    /// installer call below uses it.
    /// </summary>
    public class CCTKPackageUtils
    {
        /// <summary>
        /// Stores the ConfigMgr connection.
        /// </summary>
        public WqlConnectionManager Connection;

        /// <summary>
        /// This path is relative to the console install directory. Work copies content to this
        /// folder plus a PackageName subfolder, then stores the relative part as PkgSourcePath,
        /// which the create template resolves against the site UNC share.
        /// </summary>
        private const string OSDCCTKPackageFolderPath = @"OSD\lib\Packages\Deployment\Dell\Client";

        /// <summary>
        /// ProcessCCTKPackageXML fills the %CCTKPACKAGENAME%, %DESCRIPTION%, %VERSION% and
        /// %SOURCEPATH% tokens by plain string replacement. Besides the package, it creates the
        /// folder object the package is placed in.
        /// </summary>
        private const string _CCTKCreatePackageTemplate =
             @"<?xml version=""1.0"" encoding=""utf-8"" ?>
                <InstallConfiguration xmlns:xs=""http://www.w3.org/2001/XMLSchema"" SchemaVersion=""1.0"" Created=""2007-10-23T12:00:00.000Z"">
                  <InstallActions>
                    <Folders>     
                      <Folder Action=""Create"" ID=""DELL_CLIENT_FOLDER"">
                        <Name>Dell Client Packages</Name>
                        <ObjectType>Package</ObjectType>
                      </Folder>
                    </Folders>
                   
                    <Packages>
                      <SWDPackage Action=""Create"" ID=""CCTK_PACKAGE"">
                        <Name>%CCTKPACKAGENAME%</Name>
                        <Description>%DESCRIPTION%
                        </Description>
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
        /// This is the same package entry with Action Delete. Its description is fixed text, not a
        /// token. ProcessCCTKPackageXML (create false) and DeleteCCTKPackageXML both use it.
        /// </summary>
        private const string _CCTKDeletePackageTemplate =
          @"<?xml version=""1.0"" encoding=""utf-8"" ?>
            <InstallConfiguration xmlns:xs=""http://www.w3.org/2001/XMLSchema"" SchemaVersion=""1.0"" Deleted=""2007-10-23T12:00:00.000Z"">
              <StatusText>Removing Dell Client Configuration Toolkit package</StatusText>
              <InstallActions>
                <Packages>
                  <SWDPackage Action=""Delete"" ID=""CCTK_PACKAGE"">
                    <Name>%CCTKPACKAGENAME%</Name>
                    <Description>Dell Client Configuration Toolkit provides system configuration abilities for Dell Client Systems</Description>
                    <Version>%VERSION%</Version>
                    <Manufacturer>Dell</Manufacturer>
                    <PackageType>PACKAGE</PackageType>
                    <PkgSourcePath IsRelative=""true"" RelativeTo=""SiteUncShare"">%SOURCEPATH%</PkgSourcePath>
                  </SWDPackage>
                </Packages>
              </InstallActions>
             </InstallConfiguration>";

        /// <summary>
        /// The PackageID element ties the program to a package that must already exist.
        /// ProcessProgramForPackage looks that ID up by package name and version before filling the
        /// template.
        /// </summary>
        private const string _ProgramTemplate =
           @"<?xml version=""1.0"" encoding=""utf-8"" ?>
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

        private string LogDir = "";

        private SccmObjectInstaller sccmInstaller;

        public CCTKPackageUtils(ConnectionManagerBase Connection)
        {
            Log.Debug("SUTILS-CPU1: Entering");
            // The cast throws InvalidCastException if the caller passes any other
            // ConnectionManagerBase subtype.
            this.Connection = (WqlConnectionManager)Connection;
            sccmInstaller = new SccmObjectInstaller();
            LogDir = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.GetConfigMgrRegistryStringValue("Deployment\\Dell\\Client", "LogDir");
        }

        /// <summary>
        /// Unpacks the archive at pathtoSCE into a new temp folder and adds two files: a copy of
        /// the archive itself and a wrapper batch file. It returns a package whose PkgSourcePath is
        /// that folder and whose pathToExe is the copied archive. Name and version are left unset
        /// for PopulateInformation. Errors while reading or extracting the zip go back to the
        /// caller.
        /// </summary>
        public SoftwarePackage CreateCCTKPackage(string pathtoSCE)
        {
            Log.Debug("SUTILS-CCP1: Entering with " + pathtoSCE);

            //create the temp folder and copy the package to the folder
            string folder = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName());
            // GetRandomFileName returns a name like 'ab12cd34.xyz'. Dropping the extension leaves
            // 'ab12cd34', so each call gets its own folder under the temp path.
            string destination = System.IO.Path.Combine(System.IO.Path.GetTempPath(), folder);

            using (ZipFile zip = ZipFile.Read(pathtoSCE))
            {
                zip.ExtractAll(destination, ExtractExistingFileAction.OverwriteSilently); // overwrite existing folder if it exists
            }

            string sceFile = System.IO.Path.GetFileName(pathtoSCE);
            // File.Copy without the overwrite flag throws if the extracted content already holds a
            // file with the archive's own name.
            System.IO.File.Copy(pathtoSCE, System.IO.Path.Combine(destination, sceFile));

            SoftwarePackage objCCTKSoftwarePackage = new SoftwarePackage(destination);

            //apply the wrapper script only if CCTK applyconfig.bat is available
            if (System.IO.File.Exists(System.IO.Path.Combine(destination, "applyconfig.bat")))
            {
                // When applyconfig.bat was extracted, the program runs it through the wrapper,
                // which works from a copy in %TEMP%.
                objCCTKSoftwarePackage.CommandLineToLaunch = "CCTKSCEWrapper.bat";
            }
            else
            {
                // Otherwise the archive itself is launched with /s. The quotes keep names with
                // spaces together, e.g. "My Cfg.exe" /s.
                objCCTKSoftwarePackage.CommandLineToLaunch = "\"" + sceFile + "\" /s";
            }

            // The wrapper is written in both cases, so it is always in the package.
            // ProcessProgramForPackage falls back to it when no command line is set.
            AddCCTKSCEWrapper(destination);

            objCCTKSoftwarePackage.PkgSourcePath = destination;
            objCCTKSoftwarePackage.pathToExe = System.IO.Path.Combine(destination, sceFile);

            return objCCTKSoftwarePackage;
        }

        /// <summary>
        /// Writes CCTKSCEWrapper.bat. The script copies its own folder (%~dp0) to %TEMP%, runs
        /// applyconfig.bat there with a log file, and exits with applyconfig's ERRORLEVEL, so the
        /// program's exit code is that script's result.
        /// </summary>
        private void AddCCTKSCEWrapper(string destDir)
        {
            Log.Debug("SUTILS-ACW1: Entering with " + destDir);
            string[] stringLines = new string[]{ "rem @echo off",
                                                    "rem Copyright (c) 2011 Dell Inc.. All Rights Reserved.",
                                                    ":: CCTK wrapper to run CCTK BIOS Configuration Script",
                                                    "",
                                                    "xcopy %~dp0* %TEMP% /s/e/y",
                                                    "pushd %TEMP%",
                                                    "applyconfig.bat /log=sce.log",
                                                    "set RC=%ERRORLEVEL%",
                                                    "exit /b %RC%",
                                                    ":: end" };

            // The writer opens in append mode, so if the file already exists the lines are added
            // after its current content.
            using (StreamWriter file = new StreamWriter(System.IO.Path.Combine(destDir, "CCTKSCEWrapper.bat"), true))
            {
                foreach (string line in stringLines)
                {
                    file.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Returns true when DUP.IsValidCCTK_SCE rejects the archive at pathToExe. It also returns
        /// true when creating or checking DUP throws, so any error counts as invalid.
        /// </summary>
        public bool isInvalidSCE(SoftwarePackage objCCTKSoftwarePackage)
        {
            Log.Debug("SUTILS-IIS1: Entering");
            try
            {
                //dup.exe check here if it is valid cctk bios package
                DUP dup = new DUP(objCCTKSoftwarePackage.pathToExe);
                return !dup.IsValidCCTK_SCE();
            }
            catch (Exception er)
            {
                Log.Debug(er);
                return true;
            }
        }

        /// <summary>
        /// Reads package.xml from the extracted folder. The version comes from the
        /// SoftwareComponent vendorVersion attribute, and the name from the archive file name, e.g.
        /// CCTKSceFile 'Bios_Cfg.exe' gives 'CCTK-_Bios_Cfg'. If loading the XML or parsing the
        /// version fails, the method logs and returns before the names are set.
        /// </summary>
        public void PopulateInformation(SoftwarePackage objCCTKSoftwarePackage, string CCTKSceFile)
        {
            Log.Debug("SUTILS-PIN1: Entering");
            string packageFilesPath = "package.xml";
            string namePackage = "CCTK-%SCE-PackageName%";

            string name = namePackage;
            string vendorVersion = "";

            string pathToExe = objCCTKSoftwarePackage.pathToExe;

            try
            {
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, the loader does not fetch external DTDs or entities that
                // package.xml refers to.
                xDoc.XmlResolver = null;
                string fullpackageFilesPath = System.IO.Path.Combine(objCCTKSoftwarePackage.PkgSourcePath, packageFilesPath);
                xDoc.Load(fullpackageFilesPath);

                string dellVersion = "";

                if (xDoc.SelectSingleNode(@"//SoftwareComponent") != null && xDoc.SelectSingleNode(@"//SoftwareComponent").Attributes["dellVersion"] != null)
                {
                    dellVersion = xDoc.SelectSingleNode(@"//SoftwareComponent").Attributes["dellVersion"].Value;
                }

                if (xDoc.SelectSingleNode(@"//SoftwareComponent") != null && xDoc.SelectSingleNode(@"//SoftwareComponent").Attributes["vendorVersion"] != null)
                {
                    vendorVersion = xDoc.SelectSingleNode(@"//SoftwareComponent").Attributes["vendorVersion"].Value;
                }

                name = name.Replace("%DELLVERSION%", dellVersion);
                name = name.Replace("%SCE-PackageName%", "_" + Path.GetFileNameWithoutExtension(CCTKSceFile));
                // System.Version needs two to four numeric parts, such as '1.2.3'. A missing
                // attribute leaves an empty string, which throws and sends control to the catch.
                objCCTKSoftwarePackage.VersionInfo = new System.Version(vendorVersion);
            }
            catch (Exception den)
            {
                Log.Debug("SUTILS-PIN2:" + den.ToString());
                return;
            }
            // Both names get the same value. This line runs only when the try block completed.
            objCCTKSoftwarePackage.PackageName = objCCTKSoftwarePackage.UniquePackageName = name;
        }

        /// <summary>
        /// Returns the string form of Msi.VersionInfo appended to a fixed product prefix with one
        /// space between.
        /// </summary>
        public string GeneratePackageName(MsiInfo Msi)
        {
            Log.Debug("SUTILS-GPN1: Entering");
            return ("Dell Client Configuration ToolKit " + Msi.VersionInfo.ToString());
        }

        /// <summary>
        /// Lists every CCM-type package whose name starts with 'CCTK-', the prefix
        /// PopulateInformation gives. Each entry is built from the package's Version and
        /// PkgSourcePath. The prefix match is case-sensitive.
        /// </summary>
        public List<SoftwarePackage> GetCCTKPackages()
        {
            Log.Debug("SUTILS-GCP1: Entering");
            List<SoftwarePackage> CCTKPackageList = new List<SoftwarePackage>();
            System.Collections.Generic.IList<IResultObject> packages = IntegrationKitUtilities.GetAllPackagesByType(Connection, IntegrationKitUtilities.PackageType.CCM);

            SoftwarePackage objCCTKSoftwarePackage;

            foreach (IResultObject package in packages)
            {
                if (package["Name"].StringValue.StartsWith("CCTK-"))
                {
                    objCCTKSoftwarePackage = new SoftwarePackage(package["Version"].StringValue, package["PkgSourcePath"].StringValue);
                    objCCTKSoftwarePackage.PackageName = objCCTKSoftwarePackage.UniquePackageName = package["Name"].StringValue;
                    CCTKPackageList.Add(objCCTKSoftwarePackage);
                }
            }

            return CCTKPackageList;
        }
        
        public bool IsPackagePresent(string PackageName, List<SoftwarePackage> objCCTKSoftwarePackageList)
        {
            Log.Debug("SUTILS-IPP1: Entering");
            // Compares PackageName by exact string equality. An empty list gives false, and a null
            // list throws.
            return objCCTKSoftwarePackageList.Find(foundPackage => foundPackage.PackageName == PackageName) != null;
        }

        /// <summary>
        /// Fills the create or delete template with the package's name, version and source path. It
        /// writes the result to a new temporary .xml file and returns that path; callers delete the
        /// file after ProcessCCTKPackage. VersionInfo must be set, or ToString throws on null.
        /// </summary>
        public string ProcessCCTKPackageXML(SoftwarePackage objCCTKSoftwarePackage, bool create)
        {
            Log.Debug("SUTILS-PCX1: Entering");
            string cctkDescription = "Dell Client Configuration Toolkit provides system configuration abilities for Dell Client Systems";
            string CCTKPackageWithPath = "";

            if (create)
            {
                CCTKPackageWithPath = _CCTKCreatePackageTemplate;
            }
            else
            {
                CCTKPackageWithPath = _CCTKDeletePackageTemplate;
            }

            CCTKPackageWithPath = CCTKPackageWithPath.Replace("%CCTKPACKAGENAME%", objCCTKSoftwarePackage.PackageName)
                                                     .Replace("%VERSION%", objCCTKSoftwarePackage.VersionInfo.ToString())
                                                     .Replace("%SOURCEPATH%", objCCTKSoftwarePackage.PkgSourcePath)
                                                     .Replace("%DESCRIPTION%", cctkDescription);



            FileInfo fi = new FileInfo(System.IO.Path.GetTempFileName());
            // GetTempFileName creates an empty file such as tmpA1B2.tmp. MoveTo renames it to
            // tmpA1B2.xml, so the installer gets an .xml file name.
            fi.MoveTo(fi.FullName.Replace(".tmp", ".xml"));
            // The renamed file is empty, so after appending it holds only the filled template.
            File.AppendAllText(fi.FullName, CCTKPackageWithPath);
            return fi.FullName;
        }

        /// <summary>
        /// Creates or deletes the package based on the XML.
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns>true or false, depending upon if the package was successfully created or not</returns>
        public bool ProcessCCTKPackage(string FileName)
        {
            Log.Debug("SUTILS-PCP1: Entering");
            string FailureStateMessage;
            SccmObjectInstallerDellExtensions obj = new SccmObjectInstallerDellExtensions(this.Connection);
            // InstallComponentsFromXmlFile returns 0 on success; any other value makes this method
            // return false.
            if (obj.InstallComponentsFromXmlFile(FileName, obj.LogDir, out FailureStateMessage) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the package deletion XML to a temporary file
        /// </summary>
        /// <param name="cctkPackage"> package information</param>
        /// <returns>
        /// Path of the XML file
        /// </returns>
        public string DeleteCCTKPackageXML(CCTKPackage cctkPackage)
        {
            Log.Debug("SUTILS-DPX1: Entering");

            string CCTKPackageWithPath = _CCTKDeletePackageTemplate;

            // Works like ProcessCCTKPackageXML with create false, but reads from a CCTKPackage.
            // The delete template has no description token, so nothing else is replaced.
            CCTKPackageWithPath = CCTKPackageWithPath.Replace("%CCTKPACKAGENAME%", cctkPackage.PackageName.ToString())
                                                        .Replace("%VERSION%", cctkPackage.VersionInfo.ToString())
                                                        .Replace("%SOURCEPATH%", cctkPackage.PkgSourcePath);

            FileInfo fi = new FileInfo(System.IO.Path.GetTempFileName());
            fi.MoveTo(fi.FullName.Replace(".tmp", ".xml"));
            File.AppendAllText(fi.FullName, CCTKPackageWithPath);
            return fi.FullName;
        }

        /// <summary>
        /// Finds the just-created package by name, version and CCM type. It then builds a program
        /// entry pointing at that package's PackageID, installs it through ProcessCCTKPackage and
        /// deletes the temporary XML.
        /// </summary>
        public bool ProcessProgramForPackage(SoftwarePackage objCCTKSoftwarePackage)
        {
            Log.Debug("SUTILS-PPP1: Entering");
            string ProgramToPackageWithPath = _ProgramTemplate;
            IResultObject package = IntegrationKitUtilities.GetPackageByName(Connection, objCCTKSoftwarePackage.PackageName, IntegrationKitUtilities.PackageType.CCM, objCCTKSoftwarePackage.VersionInfo.ToString());

            // Array.Find returns null when no property name equals 'PackageID'. In that case the
            // method returns false before any file is written.
            if (Array.Find(package.PropertyNames, delegate(string s)
                                                  {
                                                      return s.Equals("PackageID");
                                                  }) == null)
            {
                return false;
            }
            string PackageID = package["PackageID"].StringValue;

            // The program uses the command CreateCCTKPackage chose, and the wrapper when none was
            // chosen.
            if (string.IsNullOrEmpty(objCCTKSoftwarePackage.CommandLineToLaunch))
            {
                objCCTKSoftwarePackage.CommandLineToLaunch = "CCTKSCEWrapper.bat";
            }
         
            ProgramToPackageWithPath = ProgramToPackageWithPath.Replace("%EXISTINGPACKAGEID%", PackageID)
                                                               .Replace("%PROGRAMNAME%", "CCTK-SCE Launcher")
                                                               .Replace("%COMMAND%", objCCTKSoftwarePackage.CommandLineToLaunch)
                                                               .Replace("%DESCRIPTION%", "CCTK program launcher");
                                                              
          
            FileInfo fi = new FileInfo(System.IO.Path.GetTempFileName());
            fi.MoveTo(fi.FullName.Replace(".tmp", ".xml"));
            File.AppendAllText(fi.FullName, ProgramToPackageWithPath);

            bool processed = ProcessCCTKPackage(fi.FullName);
            // The temp file is deleted whether or not the install succeeded, but not if
            // ProcessCCTKPackage throws.
            fi.Delete();
            return processed;
        }

        /// <summary>
        /// Copies every file of source into target, overwriting existing files, then recurses into
        /// each subdirectory. CreateSubdirectory returns a folder that already exists, so existing
        /// target folders are merged.
        /// </summary>
        private void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            Log.Debug("SUTILS-CAL1: Entering");
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(System.IO.Path.Combine(target.ToString(), file.Name), true);
            }

            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                DirectoryInfo dirInfo = target.CreateSubdirectory(dir.Name);
                CopyAll(dir, dirInfo);
            }
        }

        /// <summary>
        /// Runs the publish sequence for a package prepared by CreateCCTKPackage and
        /// PopulateInformation. The steps are: copy content, delete the temp folder, optionally
        /// delete the old package, create the package and its program, and assign distribution
        /// points. Any exception, including the program failure thrown below, is caught and logged
        /// at the end, so it never reaches the caller and the final 100 report is not sent.
        /// </summary>
        public void Work(SoftwarePackage objCCTKSoftwarePackage, bool toDelete, List<string> distributionPoints, System.ComponentModel.BackgroundWorker backgroundWorker)
        {
            Log.Debug("SUTILS-WOR: Entering");
            try
            {
                string pathtoCCTK = objCCTKSoftwarePackage.pathToExe;

                //get the install dir from the SCCM Console
                string consoleDir = IntegrationKitUtilities.GetConfigMgrRegistryStringValue("Identification", "Installation Directory");

                //if empty, get it from the Adm Console installation perferences
                if (string.IsNullOrEmpty(consoleDir))
                {
                    // This value ends in a subfolder; cutting at the last backslash keeps its
                    // parent, e.g. 'C:\A\B' becomes 'C:\A'. A value with no backslash makes
                    // Substring throw, which the catch below logs.
                    consoleDir = IntegrationKitUtilities.GetConfigMgrRegistryStringValue("Setup", "UI Installation Directory");
                    //remove the last portion of the path
                    consoleDir = consoleDir.Substring(0, consoleDir.LastIndexOf('\\'));
                }

                backgroundWorker.ReportProgress(20, new ProgressInformation("Copying Contents to Package Directory...", "", 20));
                
                string destination = System.IO.Path.Combine(consoleDir, OSDCCTKPackageFolderPath);
                // Each package gets its own subfolder, named after PackageName, under the
                // console's OSD package folder.
                destination = System.IO.Path.Combine(destination, objCCTKSoftwarePackage.PackageName);

                // Any earlier copy of this package's content is removed, so files left out of the
                // new archive do not stay in the package.
                if (Directory.Exists(destination))
                {
                    Directory.Delete(destination, true);
                }

                DirectoryInfo sourceDir = new DirectoryInfo(objCCTKSoftwarePackage.PkgSourcePath);
                DirectoryInfo destDir = new DirectoryInfo(destination);

                CopyAll(sourceDir, destDir);

                //delete the temp dir
                Directory.Delete(objCCTKSoftwarePackage.PkgSourcePath, true);

                // From here PkgSourcePath is the relative path that the create template resolves
                // against the site UNC share. The temp folder no longer exists.
                objCCTKSoftwarePackage.PkgSourcePath = System.IO.Path.Combine(OSDCCTKPackageFolderPath, objCCTKSoftwarePackage.PackageName);


                //if toUpdate delete the existing one first
                backgroundWorker.ReportProgress(35, new ProgressInformation("Deleting old Package", "", 35));
                // toDelete removes the existing package with this name and version first. The
                // result only decides the progress message; creation is tried either way, and the
                // temp XML is deleted in both cases.
                if (toDelete)
                {
                    string deleteXml = ProcessCCTKPackageXML(objCCTKSoftwarePackage, false);
                    if (ProcessCCTKPackage(deleteXml))
                    {
                        backgroundWorker.ReportProgress(50, new ProgressInformation("Successfully Deleted the Old Package", "", 50));
                    }
                    File.Delete(deleteXml);
                }

                //create the package
                backgroundWorker.ReportProgress(65, new ProgressInformation("Creating the  New Package", "", 65));
                string createXml = ProcessCCTKPackageXML(objCCTKSoftwarePackage, true);
                // A failed creation only skips the success message. The program step below depends
                // on the package existing.
                if (ProcessCCTKPackage(createXml))
                {
                    backgroundWorker.ReportProgress(65, new ProgressInformation("Created the New Package", "", 65));
                }
                File.Delete(createXml);

                //create the program for the package
                backgroundWorker.ReportProgress(65, new ProgressInformation("Creating an associated program for the CCTK package", "", 75));
                if (!ProcessProgramForPackage(objCCTKSoftwarePackage))
                {
                    // The catch at the end of Work catches and logs this exception.
                    throw new System.Exception("Error in creating the program for the package");
                }
                backgroundWorker.ReportProgress(75, new ProgressInformation("Created the program for the package", "", 75));


                // details feeds only the final 100 report. ManageAndUpdatePackage reports
                // distribution results separately.
                List<DetailsSection> details = new List<DetailsSection>();
                DetailsSection detailsSection = new DetailsSection();
                detailsSection.SectionTitle = "Created CCTK Package: " + objCCTKSoftwarePackage.UniquePackageName;
                detailsSection.SectionContent = "\n\n\nPackage Source :   " + objCCTKSoftwarePackage.PkgSourcePath +
                                                "\n\tVersion :    " + objCCTKSoftwarePackage.VersionInfo.ToString() +
                                                "\n";
                details.Add(detailsSection);

                backgroundWorker.ReportProgress(90, new ProgressInformation("Running Action: Distribute Package Content to Distribution Points", "", 90));

                //code to assign to distribution point package
                if (distributionPoints.Count > 0)
                {

                    // The package is looked up again here because Work keeps no ID from
                    // ProcessProgramForPackage. An empty distributionPoints list skips this block
                    // entirely.
                    IResultObject package = IntegrationKitUtilities.GetPackageByName(Connection, objCCTKSoftwarePackage.PackageName, IntegrationKitUtilities.PackageType.CCM, objCCTKSoftwarePackage.VersionInfo.ToString());
                    if (Array.Find(package.PropertyNames, delegate(string s)
                                                          {
                                                              return s.Equals("PackageID");
                                                          }) == null)
                    {
                        Log.Debug("SUTILS-WOR2: Error in retriving package ID");
                    }
                    string PackageID = package["PackageID"].StringValue;

                    ManageAndUpdatePackage(backgroundWorker, PackageID, objCCTKSoftwarePackage.UniquePackageName, distributionPoints);
                }

                backgroundWorker.ReportProgress(100, new ProgressInformation("CCTK Package successfully created in ConfigMgr.", "See Details for more information", details, 100));
            }
            catch (Exception er)
            {
                Log.Debug("SUTILS-WOR3" + er.ToString());
            }
        }

        /// <summary>
        /// Assigns the package to the named distribution points and then requests a content update.
        /// AssignPackageToDistributionPoints returns a map from point name to success, and a null
        /// result from UpdateTheDP marks a failed update. Exceptions are rethrown to Work, which
        /// logs them.
        /// </summary>
        private void ManageAndUpdatePackage(System.ComponentModel.BackgroundWorker backgroundWorker, string PkgID, string uniquePackageName, List<string> distributionPoints)
        {
            Log.Debug("SUTILS-MUK1: Entering");
            try
            {
                DistributionPoint distributionPoint = new DistributionPoint(Connection);

                Dictionary<string, bool> updateDP = distributionPoint.AssignPackageToDistributionPoints(PkgID, distributionPoints);
                IResultObject resObject = IntegrationKitUtilities.UpdateTheDP(Connection, PkgID, IntegrationKitUtilities.PackageType.CCM);
                int count = 1;
                List<DetailsSection> additionaldetails = new List<DetailsSection>();
                DetailsSection detailsSection = new DetailsSection();
                detailsSection.SectionTitle = "Distributed Package Content to below Distribution Points:" + uniquePackageName;
                additionaldetails.Add(detailsSection);
                backgroundWorker.ReportProgress(100, new ProgressInformation("Task Sequence", string.Empty, additionaldetails, 100));

                // Example: results A true, B false, C true give the lines '(1)A' and '(3)C'.
                foreach (System.Collections.Generic.KeyValuePair<string, bool> item in updateDP)
                {
                    if (item.Value)
                    {
                        // Each successful point adds a line; count still advances for failures.
                        detailsSection.SectionContent += "(" + count.ToString() + ")" + item.Key + "\n";
                    }
                    count = count + 1;
                }

                // A null update result only changes the section title.
                if (resObject == null)
                {
                    detailsSection.SectionTitle = "Update content to Distributed point failled" + uniquePackageName;
                }
            }
            catch (Exception er)
            {
                throw er;
            }
        }
    }
}
