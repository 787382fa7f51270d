/*
 * Builds new WinPE boot image packages on the connected site from existing boot image packages and
 * a driver cab, and reports every stage to a BackgroundWorker as ProgressInformation carrying
 * DetailsSection lists. GetBootImages turns the site's boot image packages into BootImage objects
 * and reads earlier driver versions out of each description. CreateBootImage then extracts the cab
 * and copies its drivers into a package folder on the site share. For each image it fills the XML
 * templates, has the installer build the WIM on a worker thread while polling its log, injects
 * every .inf file, and finally distributes the packages. CreateBootImagePackageXml must run before
 * _CreateBootImage and CreateInjectChangesNode, because it sets bootImage.Name and PkgPath and
 * produces the XML both of them read.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils.Properties;
using System.Xml;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.ComponentModel;
using System.Security;
using Ionic.Zip;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public class BootImageUtils
    {
        /// <summary>
        /// Every site query in this class runs on this connection, and so does each
        /// SccmObjectInstallerDellExtensions, CabUtils and DistributionPoint it creates.
        /// CreateBootImage also reads the site code and server name from its NamedValueDictionary.
        /// </summary>
        public WqlConnectionManager Connection;

        /// <summary>
        /// The %TOKEN% placeholders are filled by plain string Replace in
        /// CreateBootImagePackageXml, which replaces every occurrence, so %ARCHITECTURE% is set in
        /// the attribute, the ID and the element alike. The filled text is parsed with LoadXml, so
        /// each inserted value must leave the markup well formed.
        /// </summary>
        private const string _BootImageXmlTemplate = @"<WinPEImage>
                <DriverCab Architecture=""%ARCHITECTURE%"" version=""%DRIVER_VERSION%"" PackageSourcePath=""%DRIVER_PACKAGE_SOURCE_PATH%""></DriverCab> 
                <BootImagePackage Action=""CreateFromExistingWim"" ID=""OEM_BOOT_IMAGE%ARCHITECTURE%"">
                    <Name>%NAME%</Name>
                    <Description>%DESCRIPTION%</Description>
                    <Version>%BOOT_IMAGE_VERSION%</Version>
                    <Architecture>%ARCHITECTURE%</Architecture>
                    <PackageType>BOOT_IMAGE</PackageType>
                    <PkgSourcePath IsRelative=""false"">%BOOT_IMAGE_PACKAGE_SOURCE_PATH%</PkgSourcePath> 
                    <EnableLabShell>true</EnableLabShell>
                    <MinOsVersion>%MIN_OS_VERSION%</MinOsVersion>
                    <ImageImportPath>%NEW_BOOT_IMAGE_PATH%</ImageImportPath> 
                    <ImportFromWaikOptions><AddPackage>WinPE-HTA-Package</AddPackage></ImportFromWaikOptions> 
                </BootImagePackage>
              </WinPEImage>";

        /// <summary>
        /// %IMPORT_DRIVERS% receives the concatenated ImportDriver elements built in
        /// CreateInjectChangesNode. When no .inf files are found it is replaced by an empty string,
        /// which leaves an empty ImportDrivers element.
        /// </summary>
        private const string _BootImagePackageInjectChangesXmlTemplate = @"<BootImagePackage_InjectChanges ID=""OEM_BOOT_IMAGE_CHANGES"">
                  <PackageToModify>%NAME%</PackageToModify>
                  <ImportDrivers>%IMPORT_DRIVERS%</ImportDrivers>
              </BootImagePackage_InjectChanges>";

        /// <summary>
        /// CreateInjectChangesNode produces one copy of this element for each .inf file, with
        /// %DRIVER_SOURCE_PATH% set to that file's full path.
        /// </summary>
        private const string _ImportDriverXmlTemplate = @"<ImportDriver>
                  <DriverSourcePath IsRelative=""false"">%DRIVER_SOURCE_PATH%</DriverSourcePath>
                  <CopyToWimPath>Windows</CopyToWimPath>
              </ImportDriver>";

        public BootImageUtils(WqlConnectionManager Connection)
        {
            this.Connection = Connection;
        }

        /// <summary>
        /// Adds cabVersion to the driver-version line of a description, or appends such a line when
        /// none exists. For example, "Base\r\nContains X Drivers Version: A01" with cabVersion
        /// "A02" becomes "Base\r\nContains X Drivers Version: A01,A02". _GetDellDriverVersionList
        /// later reads that same line back as a comma-separated list. A null description throws at
        /// Split.
        /// </summary>
        public string GetBootImageDescription(string currentDescription, string cabVersion)
        {
            Log.Debug("SUTILS-GBD1: Entering. " + currentDescription + " " + cabVersion);
            string[] delimiterArray = { Environment.NewLine };
            // The split is on the whole Environment.NewLine sequence. RemoveEmptyEntries drops
            // blank lines, so the rebuilt description never contains empty lines even if the input
            // did.
            string[] lines = currentDescription.Split(delimiterArray, StringSplitOptions.RemoveEmptyEntries);

            var hasFoundVersion = false;
            var newBootImageDescription = new StringBuilder(String.Empty);

            foreach (var line in lines)
            {
                Log.Debug("SUTILS-GBD2: Checking for version {0}", line);
                var tempLine = line;
                // Only the first line that matches is extended, which matches
                // _GetDellDriverVersionList, since that method also stops at the first matching
                // line.
                if (!hasFoundVersion)
                {
                    // Match searches anywhere in the line, so any line that contains " Version:"
                    // (with the leading space) matches. The named group is not used here; the
                    // whole line is kept and ",cabVersion" is appended after it.
                    var regex = new Regex(".* Version:(?<version>.*)$", RegexOptions.Compiled);
                    var match = regex.Match(tempLine);
                    if (match.Success)
                    {
                        hasFoundVersion = true;
                        tempLine = tempLine + "," + cabVersion;
                        Log.Debug("SUTILS-GBD3: Match found: {0}", tempLine);
                    }
                }
                // The newline goes in front of every line except the first, so the result has
                // neither a leading nor a trailing separator.
                newBootImageDescription.Append(((newBootImageDescription.Length > 0) ? Environment.NewLine : "") + tempLine);
            }

            // When no line matched, a new version line is added. An empty description produces
            // only this line, with no newline in front of it.
            if (!hasFoundVersion)
            {
                newBootImageDescription.Append(((newBootImageDescription.Length > 0) ? Environment.NewLine : "") + "Contains Dell Drivers Version: " + cabVersion);
                Log.Debug("SUTILS-GBD4: No match found: {0}", cabVersion);
            }

            return newBootImageDescription.ToString();
        }

        /// <summary>
        /// Convenience overload: packages that fail to load are left out of bootImages and their
        /// names are returned instead.
        /// </summary>
        public List<string> GetBootImages(List<BootImage> bootImages)
        {
            Log.Debug("SUTILS-GBI1: Entering without includeAll");
            return GetBootImages(bootImages, false);
        }

        /// <summary>
        /// Appends one BootImage for each boot image package on the site to the caller's list and
        /// returns the names of packages that could not be read. With includeAll true, failures are
        /// still added to the list, so the returned list stays empty.
        /// </summary>
        public List<string> GetBootImages(List<BootImage> bootImages, Boolean includeAll)
        {
            Log.Debug("SUTILS-GBI2: Entering with includeAll " + includeAll);
            SccmObjectInstallerDellExtensions sccmObjectInstaller = new SccmObjectInstallerDellExtensions(Connection);

            List<IResultObject> pckList = IntegrationKitUtilities.GetAllPackagesByType(sccmObjectInstaller.Connection, IntegrationKitUtilities.PackageType.BootImage);
            BootImage currentBootImage = null;
            string packageName = String.Empty;
            List<string> failedBootImages = new List<string>();
            foreach (var pck in pckList)
            {
                try
                {
                    // Clearing the name first means that a failure while reading "Name" records an
                    // empty string rather than the previous package's name.
                    packageName = String.Empty;
                    packageName = pck["Name"].StringValue;
                    currentBootImage = new BootImage(packageName, pck.Properties["Architecture"].StringValue);
                    currentBootImage.PackageID = pck["PackageID"].StringValue;
                    currentBootImage.PkgSourcePath = pck["PkgSourcePath"].StringValue;
                    currentBootImage.SourcePkgSourcePath = currentBootImage.PkgSourcePath;
                    currentBootImage.SourceOSVersion = pck["Version"].StringValue;
                    currentBootImage.Description = pck["Description"].StringValue;

                    // Extracts the driver versions already recorded in the description.
                    // AreDriversAllowedInBootImage later compares these with the cab's version.
                    currentBootImage.DellDriverVersionList = _GetDellDriverVersionList(currentBootImage.Description);
                    // The Version constructor throws for any string that is not in dotted numeric
                    // form, which sends the package to the catch below.
                    currentBootImage.OSVersion = new Version(pck["Version"].StringValue);

                    bootImages.Add(currentBootImage);
                    Log.Debug("SUTILS-GBI3: Boot image added : \n Name : {0} \n Architecture : {1} \n Description : {2}", packageName, pck.Properties["Architecture"].StringValue, currentBootImage.Description);
                }
                catch (Exception e)
                {
                    // With includeAll the object is added even though some of its properties may
                    // not have been set before the exception.
                    if (includeAll)
                    {
                        bootImages.Add(currentBootImage);
                        Log.Debug("SUTILS-GBI4: Adding all boot images");
                    }
                    else
                    {
                        failedBootImages.Add(packageName);
                        Log.Debug(e);
                    }
                }
            }

            return failedBootImages;
        }

        /// <summary>
        /// Picks the site's boot images whose names match the names this cab would give the
        /// requested images, so those packages can be rebuilt. All site images are loaded with
        /// includeAll, so packages with unreadable fields still take part in the comparison.
        /// </summary>
        public List<BootImage> GetBootImagesToRecreate(List<BootImage> bootImageList, CabInformation cabInformation)
        {
            List<BootImage> sourceBootImages = new List<BootImage>();
            GetBootImages(sourceBootImages, true);

            List<BootImage> recreateBootImages = new List<BootImage>();

            String createdBootImageName;
            Hashtable allocationTable = new Hashtable();
            Log.Debug("SUTILS-GBR1: Recreating boot images");
            foreach (BootImage bootImage in bootImageList)
            {
                createdBootImageName = this.GenerateBootImageName(bootImage, cabInformation);
                foreach (BootImage sourceBootImage in sourceBootImages)
                {
                    // The comparison ignores case. allocationTable keeps at most one match per
                    // generated name: if two site images share that name, only the first in query
                    // order is returned.
                    if (sourceBootImage.SourceName.Equals(createdBootImageName, StringComparison.InvariantCultureIgnoreCase)
                        && !allocationTable.ContainsKey(createdBootImageName))
                    {
                        Log.Debug("SUTILS-GBR2: Recreating boot image {0}", createdBootImageName);
                        recreateBootImages.Add(sourceBootImage);
                        allocationTable.Add(createdBootImageName,createdBootImageName);
                    }
                }
            }
            return recreateBootImages;
        }

        /// <summary>
        /// Returns "&lt;prefix&gt; (&lt;cab version&gt;) &lt;architecture&gt;", where the prefix
        /// comes from Resources.DellWinPEPrefix with "WinPE" replaced according to the image's OS
        /// version. For example, OSVersion 6.1 with cab version "A05" and "x86" gives the prefix
        /// with "Win7PE" followed by " (A05) x86".
        /// </summary>
        public string GenerateBootImageName(BootImage bootImage, CabInformation cabInformation)
        {
            Log.Debug("SUTILS-GBR1: Entering");
            if (bootImage.OSVersion.Major == 6 && bootImage.OSVersion.Minor == 1)
                return Resources.DellWinPEPrefix.Replace("WinPE", "Win7PE") + " (" + cabInformation.Version + ") " + bootImage.Architecture;
            // OS version 6.0 uses "VistaPE".
            if (bootImage.OSVersion.Major == 6 && bootImage.OSVersion.Minor == 0)
                return Resources.DellWinPEPrefix.Replace("WinPE", "VistaPE") + " (" + cabInformation.Version + ") " + bootImage.Architecture;
            // Every other OS version keeps the prefix unchanged, since "WinPE" is replaced by
            // itself.
            return Resources.DellWinPEPrefix.Replace("WinPE", "WinPE") + " (" + cabInformation.Version + ") " + bootImage.Architecture;
        }

        /// <summary>
        /// Deletes each image's package, looked up by SourceName and SourceOSVersion. The first
        /// failure throws, so images later in the list are left untouched.
        /// </summary>
        public void DeleteBootImages(SccmObjectInstallerDellExtensions sccmObjectInstaller, List<BootImage> bootImageList)
        {
            Log.Debug("SUTILS-DBI1: Entering");
            IntegrationKitUtilities integrationDevelopmentKitUtilities = new IntegrationKitUtilities();
            foreach (BootImage bootImage in bootImageList)
            {
                if (!integrationDevelopmentKitUtilities.DeletePackage(sccmObjectInstaller.Connection, bootImage.SourceName,
                    IntegrationKitUtilities.PackageType.BootImage,
                    (bootImage.SourceOSVersion)))
                {
                    Log.Debug("SUTILS-DBI2: Failed to delete boot image {0}", bootImage.SourceName);
                    // The message includes the PackageID so the caller can tell apart packages
                    // that share the same name.
                    throw new Exception("Failed to delete Boot Image: " + bootImage.SourceName + "[" + bootImage.PackageID + "].");
                }
                Log.Debug("SUTILS-DBI3: Successfully deleted boot image {0}", bootImage.SourceName);
            }
        }

        /// <summary>
        /// Reloads a boot image's package, looked up by its current Name and OSVersion, and
        /// overwrites the object's ID, paths, description, driver versions and version.
        /// CreateBootImage calls it after the WIM is built so the object reflects the newly created
        /// package.
        /// </summary>
        public void RefreshBootImage(BootImage bootImage)
        {
            Log.Debug("SUTILS-RBI1: Entering");
            SccmObjectInstallerDellExtensions sccmObjectInstaller = new SccmObjectInstallerDellExtensions(Connection);
            IResultObject refreshedPackage = IntegrationKitUtilities.GetPackageByName(sccmObjectInstaller.Connection, bootImage.Name,
                                                        IntegrationKitUtilities.PackageType.BootImage,
                                                        bootImage.OSVersion.ToString());
            // When no package matches, the object is returned unchanged and no error is raised.
            if (null == refreshedPackage) return;
            // Unlike GetBootImages, which passes the raw Architecture value to the constructor,
            // this path sets the architecture through SetArchitectureUsingCode.
            bootImage.SetArchitectureUsingCode(refreshedPackage.Properties["Architecture"].StringValue);
            bootImage.PackageID = refreshedPackage["PackageID"].StringValue;
            bootImage.PkgSourcePath = refreshedPackage["PkgSourcePath"].StringValue;
            bootImage.SourceOSVersion = refreshedPackage["Version"].StringValue;
            bootImage.Description = refreshedPackage["Description"].StringValue;

            bootImage.DellDriverVersionList = _GetDellDriverVersionList(bootImage.Description);
            // This throws if the package's Version is not a dotted numeric string.
            bootImage.OSVersion = new Version(refreshedPackage["Version"].StringValue);
        }

        //Returns whether this is running inside the Admin UI; always false here.
        public Boolean isAdminUI() { return false; }

        /// <summary>
        /// Fills _BootImageXmlTemplate for one image and parses it. As side effects it sets
        /// bootImage.Name to the generated name and bootImage.PkgPath to the new WIM path. Later
        /// steps rely on both: RefreshBootImage and the distribution loop look the package up by
        /// Name, and the mount in _CreateBootImage opens PkgPath.
        /// </summary>
        public XmlDocument CreateBootImagePackageXml(BootImage bootImage, CabInformation cabInformation, String NewImageParentDirectory)
        {
            Log.Debug("SUTILS-CBP1: Entering");
            string BootImageXmlContents = _BootImageXmlTemplate;

            string relativePath = this.isAdminUI() ? "AdminUILocalInstallDir" : "SiteUncShare";

            CabDriverInformation cabDriverInformation = cabInformation.GetCabDriverInformation(bootImage);
            // The description is derived from the source image's description before Name is
            // overwritten, so earlier driver versions are kept and the cab's version is added to
            // them.
            String description = GetBootImageDescription(bootImage.Description, cabInformation.Version);

            bootImage.Name = GenerateBootImageName(bootImage, cabInformation);

            Log.Debug("SUTILS-CBP2: Creating boot image package xml");
            BootImageXmlContents = BootImageXmlContents.Replace("%NAME%", bootImage.Name);
            // SecurityElement.Escape turns characters such as < and & into entities so the
            // description cannot break the markup.
            BootImageXmlContents = BootImageXmlContents.Replace("%DESCRIPTION%", SecurityElement.Escape(description));
            BootImageXmlContents = BootImageXmlContents.Replace("%DRIVER_VERSION%", cabInformation.Version);
            BootImageXmlContents = BootImageXmlContents.Replace("%ARCHITECTURE%", bootImage.Architecture);
            // Sets a relative source path "OSName\Architecture". CreateInjectChangesNode later
            // joins it onto the cab's ExtractedPath to find the .inf files.
            BootImageXmlContents = BootImageXmlContents.Replace("%DRIVER_PACKAGE_SOURCE_PATH%", cabDriverInformation.OSName + Path.DirectorySeparatorChar + cabDriverInformation.Architecture).Replace("%RELATIVETO%", relativePath);
            // For example, NewImageParentDirectory "D:\Images" and architecture "x64" give
            // "D:\Images\x64\OEM_BOOT_IMAGE_x64.wim".
            bootImage.PkgPath = Path.Combine(NewImageParentDirectory, bootImage.Architecture) + Path.DirectorySeparatorChar + "OEM_BOOT_IMAGE_" + bootImage.Architecture + ".wim";
            BootImageXmlContents = BootImageXmlContents.Replace("%BOOT_IMAGE_VERSION%", bootImage.OSVersion.ToString());
            // The major version is raised by four and the minor version is kept. For example, a
            // cab OS version of 6.1 writes "10.1".
            BootImageXmlContents = BootImageXmlContents.Replace("%MIN_OS_VERSION%", new Version(cabDriverInformation.OSVersion.Major + 4, cabDriverInformation.OSVersion.Minor).ToString());

            BootImageXmlContents = BootImageXmlContents.Replace("%NEW_BOOT_IMAGE_PATH%", SecurityElement.Escape(bootImage.PkgPath));
            // PkgSourcePath is still the source image's path at this point, because
            // RefreshBootImage has not yet run for the new package.
            BootImageXmlContents = BootImageXmlContents.Replace("%BOOT_IMAGE_PACKAGE_SOURCE_PATH%", SecurityElement.Escape(bootImage.PkgSourcePath));

            Log.Debug("SUTILS-CBP3: Boot image package xml information");
            Log.Debug("SUTILS-CBP4: Boot image name {0}", bootImage.Name);
            Log.Debug("SUTILS-CBP5: Boot image description {0}", description);
            Log.Debug("SUTILS-CBP6: Boot image driver version {0}", cabInformation.Version);
            Log.Debug("SUTILS-CBP7: Boot image architecture {0}", bootImage.Architecture);
            Log.Debug("SUTILS-CBP8: Boot image package path {0}", bootImage.PkgPath);

            XmlDocument bootImageXml = new XmlDocument();
            // LoadXml throws XmlException if the filled text is not well formed. In
            // CreateBootImage this lands in the per-image catch, and that image is skipped.
            bootImageXml.LoadXml(BootImageXmlContents);
            Log.Debug("SUTILS-CBP9: Xml loaded");

            return bootImageXml;
        }

        /// <summary>
        /// Builds the BootImagePackage_InjectChanges element that lists every .inf file for the
        /// image's DriverCab entries, and names the package to modify after the generated Name in
        /// the package XML. The node is created inside bootImagePackageXml, so it belongs to that
        /// document.
        /// </summary>
        public XmlNode CreateInjectChangesNode(XmlDocument bootImagePackageXml, BootImage bootImage, CabInformation cabInformation)
        {
            Log.Debug("SUTILS-CIN1: Entering");
            StringBuilder stringBuilder = new StringBuilder("");
            foreach (XmlNode node in bootImagePackageXml.SelectNodes("/WinPEImage/DriverCab"))
            {
                // PackageSourcePath holds the relative "OSName\Architecture" path written by
                // CreateBootImagePackageXml, so this resolves to a folder under the extracted cab.
                String driverPath = Path.Combine(cabInformation.ExtractedPath,
                                                IntegrationKitUtilities.GetXmlAttribute(node, "PackageSourcePath"));
                String[] getAllINFInDriver;
                // The search includes every subfolder. Directory.GetFiles throws
                // DirectoryNotFoundException if the folder does not exist, and that fails this
                // image in CreateBootImage.
                getAllINFInDriver = Directory.GetFiles(driverPath, "*.inf", SearchOption.AllDirectories);
                for (int i = 0; i < getAllINFInDriver.Length; i++)
                {
                    stringBuilder.Append((_ImportDriverXmlTemplate.Replace("%DRIVER_SOURCE_PATH%", (getAllINFInDriver[i]))));
                }
            }
            // The Name element holds the generated name, which links the injection to the package
            // that was just created.
            string bootImageInjectTemplate = bootImagePackageXml.SelectSingleNode("/WinPEImage/BootImagePackage" +
                                            "/Name").InnerText;
            string bootImageInjectXmlContents = _BootImagePackageInjectChangesXmlTemplate.Replace("%NAME%", bootImageInjectTemplate);
            bootImageInjectXmlContents = bootImageInjectXmlContents.Replace("%IMPORT_DRIVERS%", stringBuilder.ToString());

            // Building the fragment from bootImagePackageXml gives the resulting node that
            // document as its owner. FirstChild is the BootImagePackage_InjectChanges element
            // itself.
            XmlDocumentFragment xmlFragment = bootImagePackageXml.CreateDocumentFragment();
            xmlFragment.InnerXml = bootImageInjectXmlContents;

            XmlDocument injectNewDriverXml = new XmlDocument();
            injectNewDriverXml.LoadXml(bootImageInjectXmlContents);
            return xmlFragment.FirstChild;

        }

        /// <summary>
        /// Runs the whole creation job and reports through backgroundWorker. It extracts the cab,
        /// copies its drivers to a package folder on the site share, creates and injects each boot
        /// image, distributes the packages when distribution points are given, and finally deletes
        /// the package folder. An exception in one image is reported and the loop moves on to the
        /// next image.
        /// </summary>
        public void CreateBootImage(List<BootImage> bootImageList, CabInformation cabInformation, String NewImageParentDirectory,
                                    List<string> distributionPoints,ZipFile winPEZip, BackgroundWorker backgroundWorker)
        {
            backgroundWorker.ReportProgress(0, new ProgressInformation("Gathering Boot Image Information...", "", 0));
            Log.Debug("SUTILS-CBI1: Gathering Boot Image Information...");

            int progress = 0;
            List<DetailsSection> workSummary = null;
            DetailsSection detailsSection = null;

            int extractProgress = 20;
            int bootImageInjectAndWimProgress = 30;
            // extractEndValue is the progress value at which the per-image work begins. With 1
            // image it is max(20, 100 - 50) = 50, and with 2 or more it is held at 20. An empty
            // bootImageList makes the division below throw DivideByZeroException after the first
            // report.
            int extractEndValue = Math.Max(20, 100 - (bootImageList.Count * (extractProgress + bootImageInjectAndWimProgress)));
            // Splits each image's share of the remaining progress in a 20:30 ratio using integer
            // arithmetic. With 1 image: 50 / 1 * 20 / 50 = 20.
            extractProgress = (100 - extractEndValue) / bootImageList.Count * extractProgress / (extractProgress + bootImageInjectAndWimProgress);
            // The denominator uses the already rescaled extractProgress. With 1 image: 50 / 1 * 30
            // / (20 + 30) = 30. With 2 images: extractProgress = 40 * 20 / 50 = 16, then 40 * 30 /
            // (16 + 30) = 26.
            bootImageInjectAndWimProgress = (100 - extractEndValue) / bootImageList.Count * bootImageInjectAndWimProgress / (extractProgress + bootImageInjectAndWimProgress);

            string siteCode = (string)Connection.NamedValueDictionary["ConnectedSiteCode"];
            string serverName = (string)Connection.NamedValueDictionary["ServerName"];

            // Both values are needed to form the UNC path of the site share. Without them, one
            // final progress report with a failure summary is sent and nothing is created.
            if( string.IsNullOrEmpty(siteCode) || string.IsNullOrEmpty(serverName))
            {
                Log.Debug("SUTILS-CBI2: Unable to create boot image as either the site code or the server name is not available");
                progress = 100;
                workSummary = new List<DetailsSection>();
                detailsSection = new DetailsSection();
                detailsSection.SectionTitle = "Unable to create boot image: ";
                detailsSection.SectionContent = "Failed to create boot image as the site code or server name information is not available.";
                workSummary.Add(detailsSection);
                backgroundWorker.ReportProgress(progress, new ProgressInformation("Failed to create boot image.", string.Empty, workSummary, progress));
                return;
            }

            // For example, server "srv01" and site code "ABC" give "\\srv01\SMS_ABC\".
            string connectedSiteServerPath = "\\\\" + serverName + "\\SMS_" + siteCode + "\\";
            //Define the package name with relative path
            String osDriverPackagePath = Path.Combine(Path.Combine(connectedSiteServerPath, Resources.OSDriverPackageFolderPath), Path.GetFileNameWithoutExtension(cabInformation.FileName));

            Log.Debug("SUTILS-CBI3: Extracting to folder {0}", osDriverPackagePath);
            backgroundWorker.ReportProgress(10, new ProgressInformation("Extracting to folder", "Extracting to folder..." + osDriverPackagePath, 10));

            CabUtils cabUtils = new CabUtils(Connection);
            String tempDirectory = cabUtils.CreateTempDirectory();
            backgroundWorker.ReportProgress(15, new ProgressInformation("Extracting all files from the cab ", cabInformation.FileName, 15));

            string fileExtractionMessage = string.Empty;
            // extractEndValue is passed on as a progress figure for the extraction.
            // fileExtractionMessage is passed by value, so this method never sees any change made
            // to it.
            cabUtils.ExtractAllFromCab(cabInformation.FileName, tempDirectory, extractEndValue, backgroundWorker, fileExtractionMessage);

            backgroundWorker.ReportProgress(20, new ProgressInformation("Extraction completed", "Extraction completed", 20));
            backgroundWorker.ReportProgress(25, new ProgressInformation("Copying relevant drivers to package folder", osDriverPackagePath, 25));
            // Copies the drivers from the temporary extraction into the package folder on the
            // share. The temporary folder is deleted right afterwards.
            cabUtils.CopyRelevantDriversToPackageFolder(null, osDriverPackagePath, tempDirectory);
            backgroundWorker.ReportProgress(30, new ProgressInformation("Copied drivers to package folder successfully",string.Empty, 30));

            //Delete the extracted temp folder
            if (Directory.Exists(tempDirectory))
            {
                cabUtils.RecursiveDeleteDirectory(tempDirectory);
            }

            SccmObjectInstallerDellExtensions sccmObjectInstaller = new SccmObjectInstallerDellExtensions(Connection);

            // The per-image progress starts where the extraction range ends and grows by
            // extractProgress and then bootImageInjectAndWimProgress for each image.
            progress = extractEndValue;
            int loopCount = 0;
            int successfulBootImages = 0;
            foreach (BootImage bootImage in bootImageList)
            {
                try
                {
                    // loopCount is incremented inside the message, so images are numbered from 1,
                    // for example "Boot Image 1 of 3 ...".
                    String processMessage = "Boot Image " + (++loopCount) + " of " + bootImageList.Count + " ...";
                    Log.Debug(processMessage);
                    backgroundWorker.ReportProgress(progress, new ProgressInformation("Preparing to Create " + processMessage, bootImage.Name, progress));
                    Log.Debug("SUTILS-CBI4: Preparing to create {0} {1} {2}", processMessage, bootImage.Name, progress);

                    // This must come first: it sets Name and PkgPath, which the three calls below
                    // depend on.
                    XmlDocument bootImagePackageXml = CreateBootImagePackageXml(bootImage, cabInformation, NewImageParentDirectory);

                    backgroundWorker.ReportProgress(progress, new ProgressInformation("Creating " + processMessage, bootImage.Name, progress));
                    Log.Debug("SUTILS-CBI5: Creating {0} {1} {2}", processMessage, bootImage.Name, progress);
                    _CreateBootImage(sccmObjectInstaller, bootImagePackageXml, bootImage, cabInformation, winPEZip, backgroundWorker);
                    // Reloads the new package by its generated Name so PackageID, PkgSourcePath
                    // and Description describe the created image before the drivers are injected
                    // and the summary is built.
                    RefreshBootImage(bootImage);
                    progress += extractProgress;

                    backgroundWorker.ReportProgress(progress, new ProgressInformation("Injecting Drivers into " + processMessage, bootImage.Name, progress));
                    Log.Debug("SUTILS-CBI6: Injecting drivers into {0} {1} {2}", processMessage, bootImage.Name, progress);
                    // Adds every .inf file from the extracted cab for this image's OS and
                    // architecture to the new package.
                    _InjectDriversIntoBootImage(sccmObjectInstaller, bootImagePackageXml, bootImage, cabInformation);
                    workSummary = new List<DetailsSection>();
                    detailsSection = new DetailsSection();
                    detailsSection.SectionTitle = "Injected drivers into boot image successfully.";
                    detailsSection.SectionContent = "Injected drivers into boot image successfully.";
                    workSummary.Add(detailsSection);
                    backgroundWorker.ReportProgress(progress, new ProgressInformation("Injected drivers into boot image successfully.", String.Empty, workSummary, progress));
                    progress += bootImageInjectAndWimProgress;

                    backgroundWorker.ReportProgress(progress, new ProgressInformation("Completed " + processMessage, bootImage.Name,
                                     _CreateWorkSummary(bootImage, cabInformation), progress));
                    Log.Debug("SUTILS-CBI7: Completed {0} {1}", processMessage, bootImage.Name);
                    successfulBootImages++;
                }
                catch (Exception ex)
                {
                    // Any failure in the steps above lands here. The message is reported with
                    // progress 0, the success counter is not incremented, and the loop continues
                    // with the next image.
                    backgroundWorker.ReportProgress(0, new ProgressInformation("Process Exception.", "Exception found  " + ex.Message + " EOM.", 0));
                    Log.Debug("SUTILS-CBI5:" + ex.ToString());
                }
            }

            backgroundWorker.ReportProgress(90, new ProgressInformation("Running Action: Distribute Package Content to Distribution Points", "", 90));
            //Distribute content for Boot images
            IResultObject bootImagePack;
            string packageID = null;
            foreach (BootImage bImage in bootImageList)
            {
                // An image whose creation failed in the loop above has no package and is skipped.
                if (distributionPoints.Count > 0)
                {
                    // Looks the package up by the generated Name and OSVersion set during
                    // creation. The lookup runs for each image in the list, whether or not its
                    // creation succeeded.
                    bootImagePack = IntegrationKitUtilities.GetPackageByName(sccmObjectInstaller.Connection, bImage.Name, IntegrationKitUtilities.PackageType.BootImage, bImage.OSVersion.ToString());
                    if (null == bootImagePack)
                    {
                        Log.Debug("SUTILS-CBI6: Package not found for boot image {0}", bImage.Name);
                        continue;
                    }

                    // Guards the indexer below against a result object that does not carry a
                    // PackageID property.
                    if (Array.IndexOf(bootImagePack.PropertyNames, "PackageID") < 0)
                    {
                        Log.Debug("SUTILS-CBI6: Error in retriving package ID");
                        continue;
                    }

                    packageID = bootImagePack["PackageID"].StringValue;
                    // Assigns the package to the given points and updates their content; any
                    // exception from it propagates out of CreateBootImage.
                    this.ManageAndUpdatePackage(backgroundWorker, packageID, bImage.Name, distributionPoints);
                }
            }

            //Delete the Extracted files
            Log.Debug("SUTILS-CBI7: Deleting extracted driver cabs");
            // Deletes the driver package folder on the share once creation and distribution are
            // finished.
            cabUtils.RecursiveDeleteDirectory(osDriverPackagePath);

            // successfulBootImages counts only images that completed every step of the loop,
            // including driver injection.
            backgroundWorker.ReportProgress(100, new ProgressInformation("Process Complete.", "Created " + successfulBootImages + " boot images(s). See Details below for more information. ", 100));
        }

        /// <summary>
        /// Returns a non-empty refusal message when the cab's driver version equals or is lower
        /// than a version already recorded in the image's description, and an empty string when the
        /// drivers are allowed. An image with no recorded versions is always allowed.
        /// </summary>
        public String AreDriversAllowedInBootImage(BootImage bootImage, CabInformation cabInformation)
        {
            Log.Debug("SUTILS-ADA1: Entering ");
            if (bootImage.DellDriverVersionList == null || bootImage.DellDriverVersionList.Count < 1)
            {
                return string.Empty;
            }

            try
            {
                Log.Debug("SUTILS-ADA2: Checking driver version");
                // The first character is dropped and the rest is parsed as an integer. For
                // example, " A05 " is trimmed to "A05" and parsed as 5.
                int cabVersion = int.Parse(cabInformation.Version.Trim().Substring(1));
                Log.Debug("SUTILS-ADA3: Cab version {0}", cabVersion);
                bool sameVersionExists = false;
                bool olderVersionExists = false;
                foreach (string driverVersion in bootImage.DellDriverVersionList)
                {
                    // Recorded versions go through the same parse, so "A03" gives 3 and "A07"
                    // gives 7. With cab 5, the list A03, A07 sets only olderVersionExists and
                    // yields the "lower" message.
                    int currentVersion = int.Parse(driverVersion.Substring(1));
                    Log.Debug("SUTILS-ADA4: Dell driver version {0}", currentVersion);
                    if (cabVersion == currentVersion)
                    {
                        sameVersionExists = true;
                    }
                    else if (cabVersion < currentVersion)
                    {
                        olderVersionExists = true;
                    }
                }

                // A matching version takes precedence over a higher one when both are present.
                if (sameVersionExists)
                {
                    Log.Debug("SUTILS-ADA5: Cannot add drivers from cab file as the driver version is the same as the drivers in the boot image");
                    return "Cannot add Drivers from Cab file because Driver version is same as those in the Boot Image: " + Environment.NewLine + bootImage.SourceName;
                }
                else if (olderVersionExists)
                {
                    Log.Debug("SUTILS-ADA6: Cannot add drivers from cab file as the driver version is lower than the drivers in the boot image");
                    return "Cannot add Drivers from Cab file because Driver version is lower than those in the Boot Image: " + Environment.NewLine + bootImage.SourceName;
                }
            }
            catch (Exception e)
            {
                // A version that cannot be parsed, such as an empty string or a non-numeric tail,
                // ends the check here and the method falls through to an empty string, which means
                // allowed.
                Log.Debug(e);
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the comma-separated versions after "Version:" from the first description line that
        /// contains " Version:". For example, "Contains X Drivers Version: A01, A03" gives ["A01",
        /// "A03"]. A null description throws at Split.
        /// </summary>
        List<String> _GetDellDriverVersionList(String description)
        {
            Log.Debug("SUTILS-GDV1: Entering ");
            string[] delimiterArray = { Environment.NewLine };
            string[] lines = description.Split(delimiterArray, StringSplitOptions.RemoveEmptyEntries);

            List<String> driverVersionList = new List<String>();
            String driverVersionString = string.Empty;
            foreach (string line in lines)
            {
                Log.Debug("SUTILS-GDV2: Attempting to extract driver version information");
                Regex regex = new Regex(".* Version:(?<version>.*)$", RegexOptions.Compiled);
                Match match = regex.Match(line);
                if (match.Success)
                {
                    driverVersionString = match.Result("${version}").Trim();
                    if (string.IsNullOrEmpty(driverVersionString))
                    {
                        // A matching line with nothing after the marker stops the search and
                        // returns an empty list; later lines are not examined.
                        break;
                    }
                    Log.Debug("SUTILS-GDV3: Successfully extracted version information.");
                    string[] versions = driverVersionString.Split(',');
                    foreach (string version in versions)
                    {
                        Log.Debug("SUTILS-GDV4: Version {0}", version.Trim());
                        driverVersionList.Add(version.Trim());
                    }
                    // Only the first matching line is used, which matches how
                    // GetBootImageDescription adds new versions to that same line.
                    break;
                }
            }
            return driverVersionList;
        }

        /// <summary>
        /// Holds the position of the last "CreateBootWim:" entry already returned by
        /// GetRelevantInformation, so the same log entry is not reported twice. It is shared across
        /// every poll and every image handled by this instance.
        /// </summary>
        int CreateBootWimIndex = 0;

        /// <summary>
        /// Returns the text after the last "CreateBootWim:" marker in the installer log, up to the
        /// next '\n', but only when that marker is at a new position. Otherwise it returns an empty
        /// string.
        /// </summary>
        string GetRelevantInformation(string message)
        {
            Log.Debug("SUTILS-GRI1: Entering ");
            string creatingBootWimConstant = "CreateBootWim:";
            int createBootWimIndex = message.LastIndexOf(creatingBootWimConstant);

            string retValue = string.Empty;
            // A marker at index 0 is not reported. An unchanged index means no new entry has been
            // written since the previous poll.
            if (createBootWimIndex > 0 && CreateBootWimIndex != createBootWimIndex)
            {
                int startIndex = createBootWimIndex + creatingBootWimConstant.Length;
                // Despite its name, endIndex is the length of the text after the marker, so
                // Substring takes everything up to the end of the log.
                int endIndex = message.Length - (createBootWimIndex + creatingBootWimConstant.Length);
                // Split always returns at least one element, so content[0] is the remainder up to
                // the first newline, or all of it when there is none.
                var content = message.Substring(startIndex, endIndex).Split('\n');
                if (content.Length > 0)
                {
                    retValue = content[0];
                }
                CreateBootWimIndex = createBootWimIndex;
            }
            return retValue;
        }

        /// <summary>
        /// Lets CreateBootWim be started with BeginInvoke so _CreateBootImage can poll the
        /// installer log while the WIM is being built.
        /// </summary>
        private delegate Message SccmLoggerDelegate(SccmObjectInstallerDellExtensions s,
                                                          XmlNode bootImagePackageNode, FileInfo objFileInfo);

        /// <summary>
        /// Wraps the installer's CreateBootWim as a Message. IsSuccess is true only for
        /// InstallerReturnValue.Success, and an exception is logged with its text kept in Text, so
        /// EndInvoke never rethrows.
        /// </summary>
        Message CreateBootWim(SccmObjectInstallerDellExtensions sccmObjectInstaller, XmlNode bootImagePackageNode, FileInfo objFileInfo)
        {
            Log.Debug("SUTILS-CBW1: Entering ");
            Message retValue = new Message();
            try
            {
                if (sccmObjectInstaller.CreateBootWim(bootImagePackageNode, objFileInfo)
                    == SccmObjectInstaller.InstallerReturnValue.Success)
                {
                    retValue.IsSuccess = true;
                }
            }
            catch (Exception e)
            {
                Log.Debug(e);
                retValue.Text = e.Message;
            }

            return retValue;
        }

        /// <summary>
        /// Creates the WIM for one image on a thread-pool thread and relays new log lines at
        /// progress 60 while it runs. On success it optionally copies the zip contents into the
        /// mounted WIM at bootImage.PkgPath. On failure it throws, which CreateBootImage turns into
        /// a per-image error.
        /// </summary>
        void _CreateBootImage(SccmObjectInstallerDellExtensions sccmObjectInstaller, XmlDocument bootImagePackageXml,
                                              BootImage bootImage, CabInformation cabInformation, ZipFile winPEZip, BackgroundWorker backgroundWorker)
        {
            Log.Debug("SUTILS-CBJ1: Entering ");
            XmlNode bootImagePackageNode = bootImagePackageXml.SelectSingleNode("/WinPEImage/BootImagePackage");
            string bootImageName = IntegrationKitUtilities.GetXmlNodeValue(bootImagePackageNode, ".//" + "Name");

            List<DetailsSection> workSummary;

            SccmLoggerDelegate createBootWimDelegate = new SccmLoggerDelegate(CreateBootWim);

            backgroundWorker.ReportProgress(35, new ProgressInformation("Creating Wim", bootImageName, 35));
            // The installer locates the existing WIM from the package node before the asynchronous
            // build starts.
            Log.Debug("SUTILS-CBJ2: Creating Wim {0}", bootImageName); FileInfo fileInfo = sccmObjectInstaller.GetExistingBootWim(bootImagePackageNode);
            // BeginInvoke runs CreateBootWim on a thread-pool thread and returns immediately; the
            // IAsyncResult is used to poll for completion and then to collect the Message.
            IAsyncResult result = createBootWimDelegate.BeginInvoke(sccmObjectInstaller, bootImagePackageNode, fileInfo, null, null);
            //Create message object
            workSummary = new List<DetailsSection>();
            DetailsSection detailsSection = new DetailsSection();
            detailsSection.SectionTitle = "Creating Wim";
            detailsSection.SectionContent = String.Empty;
            workSummary.Add(detailsSection);

            backgroundWorker.ReportProgress(60, new ProgressInformation("Creating Wim...", String.Empty, workSummary, 60));
            // The log is polled about every 10 ms until the build finishes. Only a new
            // "CreateBootWim:" entry produces a progress report, so most polls report nothing.
            while (!result.IsCompleted)
            {
                String bootWimInfo = string.Empty;
                try
                {
                    // Because the log is read while the installer may still be writing to it, any
                    // exception from this read is only logged, and that poll reports nothing.
                    bootWimInfo = GetRelevantInformation(sccmObjectInstaller.LogString.ToString(0, sccmObjectInstaller.LogString.Length));
                }
                catch (Exception e)
                {
                    Log.Debug(e.Message);
                    if (e.InnerException != null)
                    {
                        Log.Debug(e.InnerException.Message);
                    }
                }
                if (!string.IsNullOrEmpty(bootWimInfo))
                {
                    workSummary = new List<DetailsSection>();
                    detailsSection = new DetailsSection();
                    detailsSection.SectionTitle = string.Empty;
                    detailsSection.SectionContent = bootWimInfo;
                    workSummary.Add(detailsSection);
                    backgroundWorker.ReportProgress(60, new ProgressInformation("Creating Wim...", String.Empty, workSummary, 60));
                }
                System.Threading.Thread.Sleep(10);
            }

            String lastBootWimInfo = string.Empty;
            try
            {
                // One more read after completion picks up an entry written between the last poll
                // and the end of the build.
                lastBootWimInfo = GetRelevantInformation(sccmObjectInstaller.LogString.ToString(0, sccmObjectInstaller.LogString.Length));
            }
            catch (Exception e)
            {
                Log.Debug(e.Message);
                if (e.InnerException != null)
                {
                    Log.Debug(e.InnerException.Message);
                }
            }
            if (!string.IsNullOrEmpty(lastBootWimInfo))
            {
                workSummary = new List<DetailsSection>();
                detailsSection = new DetailsSection();
                detailsSection.SectionTitle = string.Empty;
                detailsSection.SectionContent = lastBootWimInfo;
                workSummary.Add(detailsSection);
                backgroundWorker.ReportProgress(60, new ProgressInformation("Creating Wim...", String.Empty, workSummary, 60));
            }

            // EndInvoke returns the Message built by CreateBootWim; since that method catches
            // everything, failure is signalled only through IsSuccess and Text.
            Message retMessage = createBootWimDelegate.EndInvoke(result);
            if (retMessage.IsSuccess)
            {
                Log.Debug("SUTILS-CBJ2: Successfully created Wim {0}", bootImageName);
                //Create message object
                workSummary = new List<DetailsSection>();
                detailsSection = new DetailsSection();
                detailsSection.SectionTitle = "Wim created.";
                detailsSection.SectionContent = "Wim created: " + bootImageName;
                workSummary.Add(detailsSection);

                backgroundWorker.ReportProgress(60, new ProgressInformation("Wim created.", String.Empty, workSummary, 60));

                // A null winPEZip skips the mount step, and the WIM is left as the installer built
                // it.
                if (null != winPEZip)
                {
                    CabUtils cabUtils = new CabUtils(Connection);

                    String tempDirectory = cabUtils.CreateTempDirectory();

                    try
                    {
                        // The new WIM at PkgPath, set in CreateBootImagePackageXml, is mounted
                        // into a fresh temporary folder. If mounting fails, the step is only
                        // logged and the image is still treated as created.
                        if (sccmObjectInstaller.MountWim(bootImage.PkgPath, tempDirectory))
                        {
                            bool copied;
                            try
                            {
                                copied = sccmObjectInstaller.CopyFilesToMountedWim(tempDirectory, winPEZip);
                            }
                            catch
                            {
                                // If copying throws, the image is unmounted with changes discarded
                                // before the exception is rethrown, so the WIM is not left
                                // mounted.
                                sccmObjectInstaller.UnMountWim(tempDirectory, false);
                                throw;
                            }
                            if (copied)
                            {
                                Log.Debug("SUTILS-CBJ3: Successfully extracted contents to wim");
                                // Changes are committed only when the copy reports success;
                                // otherwise the image is unmounted and the changes are discarded.
                                sccmObjectInstaller.UnMountWim(tempDirectory, true);
                            }
                            else
                            {
                                Log.Debug("SUTILS-CBJ4: Unsucessful attempt to extract zip tools to wim. Unmount without changes. ");
                                sccmObjectInstaller.UnMountWim(tempDirectory, false);
                            }
                        }
                        else
                        {
                            Log.Debug("SUTILS-CBJ5: Unable to mount wim to copy zip tools");
                        }
                    }
                    finally
                    {
                        // The mount folder is deleted whether mounting or copying succeeded or
                        // not.
                        if (Directory.Exists(tempDirectory))
                        {
                            cabUtils.RecursiveDeleteDirectory(tempDirectory);
                        }
                    }
                }
            }
            else
            {
                Log.Debug("SUTILS-CBJ6: Wim not created successfully {0}", bootImageName);
                //Create message object
                workSummary = new List<DetailsSection>();
                detailsSection = new DetailsSection();
                detailsSection.SectionTitle = "Wim not created.";
                detailsSection.SectionContent = retMessage.Text;
                workSummary.Add(detailsSection);

                backgroundWorker.ReportProgress(60, new ProgressInformation("Wim not created.", retMessage.Text, workSummary, 60));
                // The exception carries the installer's message so the caller's catch can report
                // why this image failed.
                throw new Exception("Wim not created: " + bootImageName + ". " + retMessage.Text);
            }
        }

        /// <summary>
        /// Builds the injection node from this image's package XML and passes it to the installer.
        /// Any exception propagates to CreateBootImage's per-image catch.
        /// </summary>
        void _InjectDriversIntoBootImage(SccmObjectInstallerDellExtensions sccmObjectInstaller, XmlDocument bootImagePackageXml,
                                              BootImage bootImage, CabInformation cabInformation)
        {
            Log.Debug("SUTILS-IIB1: Entering");
            XmlNode injectChangesNode = CreateInjectChangesNode(bootImagePackageXml, bootImage, cabInformation);
            Log.Debug("SUTILS-IIB2: Injecting drivers into boot image");
            sccmObjectInstaller.ProcessBootImageInjection(injectChangesNode);
            Log.Debug("SUTILS-IIB3: Injected drivers into boot image successfully");
        }

        /// <summary>
        /// Builds three summary sections: the new image, its source image, and a table of the .inf
        /// files imported for it. The version shown for the source is bootImage.OSVersion, the same
        /// value shown for the new image.
        /// </summary>
        List<DetailsSection> _CreateWorkSummary(BootImage bootImage, CabInformation cabInformation)
        {
            Log.Debug("SUTILS-CWS1: Entering ");
            // Create Details section
            List<DetailsSection> workSummary = new List<DetailsSection>();
            DetailsSection detailsSection = new DetailsSection();
            Log.Debug("SUTILS-CWS2: Details of the newly created Dell Client WinPE Boot Image:");
            detailsSection.SectionTitle = "Details of created Dell Client WinPE Boot Image:";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Name:\t\t\t" + bootImage.Name);
            sb.AppendLine("Path:\t\t\t" + bootImage.PkgSourcePath);
            sb.AppendLine("Version:\t\t" + bootImage.OSVersion);
            sb.AppendLine("Driver Version:\t" + cabInformation.Version);

            detailsSection.SectionContent = sb.ToString();
            workSummary.Add(detailsSection);
            Log.Debug("SUTILS-CWS3: {0}", sb.ToString());

            // Create Details section
            detailsSection = new DetailsSection();
            Log.Debug("SUTILS-CWS4: Details of Source Boot Image:");
            detailsSection.SectionTitle = "Details of Source Boot Image:";
            sb = new StringBuilder();
            sb.AppendLine("Name:\t\t\t" + bootImage.SourceName);
            sb.AppendLine("Path:\t\t\t" + bootImage.SourcePkgSourcePath);
            sb.AppendLine("Version:\t\t" + bootImage.OSVersion);

            detailsSection.SectionContent = sb.ToString();
            workSummary.Add(detailsSection);
            Log.Debug("SUTILS-CWS5: {0}", sb.ToString());

            detailsSection = new DetailsSection();
            detailsSection.SectionTitle = "Drivers imported into Boot Image:";
            Log.Debug("SUTILS-CWS6: Drivers imported into Boot Image:");
            sb = new StringBuilder();
            List<String[]> infInformation = cabInformation.GetInfFileInformation(bootImage);
            if (null != infInformation && infInformation.Count > 0)
            {
                // The columns are left-aligned with widths 15, 50, 30 and 40. Each row is expected
                // to carry at least four fields in the order release ID, description, inf file,
                // version.
                sb.Append(String.Format("{0,-15}{1,-50}{2,-30}{3,-40}", "Release ID", "Device Description", "Inf File", "Version") + Environment.NewLine);
                sb.Append(String.Format("{0,-15}{1,-50}{2,-30}{3,-40}", "----------", "------------------", "--------", "-------") + Environment.NewLine);
                foreach (String[] infInfo in infInformation)
                {
                    sb.Append(String.Format("{0,-15}{1,-50}{2,-30}{3,-40}", infInfo[0],
                                            ((infInfo[1].Length) > 45) ? infInfo[1].Substring(0, 45) + "..." : infInfo[1],
                                            infInfo[2], infInfo[3]) + Environment.NewLine);
                }
            }
            else
            {
                // Shown when GetInfFileInformation returns null or an empty list.
                sb.Append("No Inf files imported!");
            }
            detailsSection.SectionContent = sb.ToString();
            Log.Debug("SUTILS-CWS7: {0}", sb.ToString());
            workSummary.Add(detailsSection);

            return workSummary;
        }

        /// <summary>
        /// Copies the package's PkgSourcePath into its ImagePath and saves the change, returning
        /// the previous ImagePath through originalImagePath so that _SetImagePath can restore it
        /// later. It returns false on any exception, including a package that is not found, and
        /// originalImagePath then stays unchanged unless the failure came after it was set.
        /// </summary>
        bool _SetImagePathToPkgSourcePath(SccmObjectInstallerDellExtensions sccmObjectInstaller, BootImage bootImage, ref String originalImagePath)
        {
            Log.Debug("SUTILS-SIP1: Entering. Setting image path to package source path");
            IResultObject refreshedPackage = IntegrationKitUtilities.GetPackageByName(sccmObjectInstaller.Connection, bootImage.Name,
                                                        IntegrationKitUtilities.PackageType.BootImage,
                                                        bootImage.OSVersion.ToString());
            try
            {
                Log.Debug("SUTILS-SIP2: Image Path {0}", refreshedPackage["ImagePath"].StringValue);
                Log.Debug("SUTILS-SIP3: Package Path {0}", refreshedPackage["PkgSourcePath"].StringValue);
                originalImagePath = refreshedPackage["ImagePath"].StringValue;
                refreshedPackage["ImagePath"].StringValue = refreshedPackage["PkgSourcePath"].StringValue;
                // Put writes the changed property back to the site; without it the change would
                // exist only in the local result object.
                refreshedPackage.Put();
                Log.Debug("SUTILS-SIP4: Successfully set image path to package source path");
            }
            catch (Exception e)
            {
                Log.Debug(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes imagePath into the package's ImagePath and saves it, for example the value
        /// returned by _SetImagePathToPkgSourcePath. It returns false when the lookup or the save
        /// throws.
        /// </summary>
        bool _SetImagePath(SccmObjectInstallerDellExtensions sccmObjectInstaller, BootImage bootImage, String imagePath)
        {
            Log.Debug("SUTILS-SIQ1: Entering ");
            IResultObject refreshedPackage = IntegrationKitUtilities.GetPackageByName(sccmObjectInstaller.Connection, bootImage.Name,
                                                        IntegrationKitUtilities.PackageType.BootImage,
                                                        bootImage.OSVersion.ToString());
            try
            {
                refreshedPackage["ImagePath"].StringValue = imagePath;
                refreshedPackage.Put();
            }
            catch (Exception e)
            {
                Log.Debug(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method is used to ManageAndUpdate package details with distribution point 
        /// </summary>
        /// <param name="backgroundWorker">Background worker</param>
        /// <param name="PkgID">Package ID </param>
        /// <param name="uniquePackageName">unique Package Name</param>
        /// <param name="distributionPoints">distribution Points</param>
        private void ManageAndUpdatePackage(BackgroundWorker backgroundWorker, string PkgID, string uniquePackageName, List<string> distributionPoints)
        {
            Log.Debug("SUTILS-MUP1: Entering ");
            try
            {
                DistributionPoint distributionPoint = new DistributionPoint(Connection);

                // The result pairs each distribution point with a success flag; the loop below
                // lists only the points whose flag is true.
                var assignPackageToDistributionPoints = distributionPoint.AssignPackageToDistributionPoints(PkgID, distributionPoints);

                //Call the updateTheDP function
                IResultObject updatedPkgID = IntegrationKitUtilities.UpdateTheDP(Connection, PkgID, IntegrationKitUtilities.PackageType.BootImage);

                // The counter advances for every point, whether it succeeded or not. With points
                // A, B, C where B fails, the content reads "(1)A" and "(3)C" on separate lines.
                int DpCount = 1;

                // Create Details section
                List<DetailsSection> workSummary = new List<DetailsSection>();
                DetailsSection detailsSection = new DetailsSection();
                detailsSection.SectionTitle = "Distributed Package Content to below Distribution Points:" + uniquePackageName;
                workSummary.Add(detailsSection);
                backgroundWorker.ReportProgress(100, new ProgressInformation("Task Sequence", String.Empty, workSummary, 100));

                // Each successful distribution point is appended on its own line, numbered by its
                // position among all the points tried.
                foreach (var dPoints in assignPackageToDistributionPoints)
                {
                    if (dPoints.Value)
                    {
                        detailsSection.SectionContent += (string.IsNullOrEmpty(detailsSection.SectionContent) ? "" : Environment.NewLine) + "(" + DpCount.ToString() + ")" + dPoints.Key;
                    }
                    DpCount++;
                }

                // A null result from UpdateTheDP changes only the section title; no exception is
                // raised.
                if (updatedPkgID == null)
                {
                    detailsSection.SectionTitle = "Update content to Distributed point failled" + uniquePackageName;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// This method is used for validate the existing boot image with the driver Cab
        /// </summary>
        /// <param name="containWin7Driver"> It will be true when driver contains Win7Package</param>
        /// <param name="containWin8Driver">It will be true when driver contains Win8Package</param>
        /// <returns> this will return true when driver is valid otherwise it will return false</returns>
        public bool ContainsCompatibleWinPEDrivers(bool containWin7Driver, bool containWin8Driver)
        {
            Log.Debug("SUTILS-CCW1: Entering");
            try
            {
                SccmObjectInstallerDellExtensions sccmObjectInstaller = new SccmObjectInstallerDellExtensions(Connection);

                //If the Configuration manager version is 2012 or higher
                bool isConfigMgr12 = sccmObjectInstaller.IsConfigMgr2012AndAbove();

                //If the Configuration manager version is 2012 SP1 or higher
                bool isConfigMgr12SP1 = sccmObjectInstaller.IsConfigMgr2012SP1AndAbove();

                // Once the SP1 check is true, the plain 2012 flag is cleared. Win7 drivers
                // therefore count only on a version that passes IsConfigMgr2012AndAbove but not
                // the SP1 check, and Win8 drivers count only on SP1 and above.
                if (isConfigMgr12SP1 == true)
                {
                    isConfigMgr12 = false;
                }

                // For example, Win7 drivers on a site that passes only the 2012 check give true,
                // Win7 drivers alone on an SP1 site give false, and Win8 drivers on an SP1 site
                // give true.
                if ((containWin7Driver && isConfigMgr12 != false) || (containWin8Driver && isConfigMgr12SP1 != false))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This method is used to check if the Win7Driver compatible with configMgr12 Sp1
        /// </summary>
        /// <param name="containWin7Driver"> It will be true when driver contains Win7Package</param>
        /// <returns> this will return true when Win7Driver compatible with configMgr12 SP1 otherwise it will return false</returns>
        public bool IsWin7DriverForSCCM2012SP1(bool containWin7Driver)
        {
            Log.Debug("SUTILS-IWS1: Entering");
            try
            {
                SccmObjectInstallerDellExtensions sccmObjectInstaller = new SccmObjectInstallerDellExtensions(Connection);
                //If the Configuration manager version is 2012 SP1 or higher
                bool isConfigMgr12SP1 = sccmObjectInstaller.IsConfigMgr2012SP1AndAbove();

                // True only when Win7 drivers are present and the site passes the SP1 check. This
                // is the case that ContainsCompatibleWinPEDrivers rejects for Win7 drivers on
                // their own.
                if (containWin7Driver)
                {
                    if (isConfigMgr12SP1)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
