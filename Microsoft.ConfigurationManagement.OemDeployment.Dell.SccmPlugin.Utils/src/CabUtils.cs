using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils.Properties;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    /// <summary>
    /// One operating system entry of a driver cab manifest (/Catalog/System/OS): its name, type
    /// (WinPE for boot image drivers), version and architecture.
    /// </summary>
    public class CabDriverInformation
    {
        public string OSName { get; set; }
        public string Architecture { get; set; }
        public Version OSVersion { get; set; }
        public string OSType { get; set; }
    }

    /// <summary>
    /// Reads driver cabs: their manifest, the driver packages they make and their files. A cab holds
    /// the manifest (Resources.ManifestFileName) and the drivers under OSName\Architecture. Cabs
    /// stored or compressed with MSZIP are read; LZX and Quantum compression are not supported.
    /// </summary>
    public class CabUtils
    {
        private WqlConnectionManager Connection;

        public CabUtils(WqlConnectionManager Connection)
        {
            Log.Debug("SUTILS-CBU1: Entering");
            this.Connection = Connection;
        }

        public string CreateTempDirectory()
        {
            string directory = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            Directory.CreateDirectory(directory);
            return directory;
        }

        public void RecursiveDeleteDirectory(string directory)
        {
            Log.Debug("SUTILS-RDD1: Deleting " + directory);
            if (Directory.Exists(directory))
            {
                foreach (string file in Directory.GetFiles(directory, "*", SearchOption.AllDirectories))
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                }
                Directory.Delete(directory, true);
            }
        }

        /// <summary>
        /// Extracts every file of the cab under the directory, reporting each file at endProgress.
        /// </summary>
        public void ExtractAllFromCab(string cabFile, string directory, int endProgress, BackgroundWorker backgroundWorker, string message)
        {
            Log.Debug("SUTILS-EAC1: Extracting " + cabFile + " to " + directory);
            foreach (KeyValuePair<string, byte[]> file in CabReader.Read(cabFile, null))
            {
                string target = Path.Combine(directory, file.Key.Replace('\\', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.WriteAllBytes(target, file.Value);
                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress(endProgress, new ProgressInformation(message, file.Key, endProgress));
                }
            }
        }

        /// <summary>
        /// Copies the extracted drivers to the package folder: those of the driver package's
        /// OSName\Architecture folder, or all of them when no package is given.
        /// </summary>
        public void CopyRelevantDriversToPackageFolder(object driverPackage, string packageFolder, string tempDirectory)
        {
            Log.Debug("SUTILS-CRD1: Copying to " + packageFolder);
            DriverPackage package = driverPackage as DriverPackage;
            string source = tempDirectory;
            if (package != null)
            {
                source = Path.Combine(Path.Combine(tempDirectory, package.OSName), package.Architecture);
            }
            CopyTree(new DirectoryInfo(source), new DirectoryInfo(packageFolder));
        }

        private static void CopyTree(DirectoryInfo source, DirectoryInfo target)
        {
            Directory.CreateDirectory(target.FullName);
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
            }
            foreach (DirectoryInfo directory in source.GetDirectories())
            {
                CopyTree(directory, new DirectoryInfo(Path.Combine(target.FullName, directory.Name)));
            }
        }

        private static XmlDocument ReadManifest(string cabFile)
        {
            string manifestName = Resources.ManifestFileName;
            foreach (KeyValuePair<string, byte[]> file in CabReader.Read(cabFile, name => string.Equals(Path.GetFileName(name), manifestName, StringComparison.OrdinalIgnoreCase)))
            {
                XmlDocument manifest = new XmlDocument { XmlResolver = null };
                using (MemoryStream stream = new MemoryStream(file.Value))
                {
                    manifest.Load(stream);
                }
                return manifest;
            }
            throw new InvalidDataException(cabFile + " holds no " + manifestName);
        }

        /// <summary>
        /// Reads the cab's manifest: /Catalog (Name, Version, ReleaseID), /Catalog/System (Platform,
        /// Model), each /Catalog/System/OS (Name, Type, Version, Arch) and the categories of its
        /// Release entries.
        /// </summary>
        public CabInformation GetCabInformation(string cabFile)
        {
            Log.Debug("SUTILS-GCI1: Entering with " + cabFile);
            XmlDocument manifest = ReadManifest(cabFile);
            XmlNode catalog = manifest.SelectSingleNode("/Catalog");
            XmlNode system = manifest.SelectSingleNode("/Catalog/System");
            CabInformation cabInformation = new CabInformation(cabFile);
            cabInformation.ManifestXmlDocument = manifest;
            cabInformation.Name = IntegrationKitUtilities.GetXmlAttribute(catalog, "Name");
            cabInformation.Version = IntegrationKitUtilities.GetXmlAttribute(catalog, "Version");
            cabInformation.ReleaseID = IntegrationKitUtilities.GetXmlAttribute(catalog, "ReleaseID");
            cabInformation.Platform = IntegrationKitUtilities.GetXmlAttribute(system, "Platform");
            cabInformation.Model = IntegrationKitUtilities.GetXmlAttribute(system, "Model");
            cabInformation.CabDriverInformationList = new List<CabDriverInformation>();
            foreach (XmlNode os in manifest.SelectNodes("/Catalog/System/OS"))
            {
                Version osVersion;
                if (!Version.TryParse(IntegrationKitUtilities.GetXmlAttribute(os, "Version"), out osVersion))
                {
                    osVersion = new Version(0, 0);
                }
                cabInformation.CabDriverInformationList.Add(new CabDriverInformation
                {
                    OSName = IntegrationKitUtilities.GetXmlAttribute(os, "Name"),
                    OSType = IntegrationKitUtilities.GetXmlAttribute(os, "Type"),
                    OSVersion = osVersion,
                    Architecture = IntegrationKitUtilities.GetXmlAttribute(os, "Arch")
                });
            }
            cabInformation.DriverCategories = manifest.SelectNodes("/Catalog/System/OS/Release/@Category").Cast<XmlNode>()
                .Select(n => n.Value).Where(c => c.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            return cabInformation;
        }

        /// <summary>A system cab carries drivers for installed systems; a WinPE cab only boot image drivers.</summary>
        public bool IsSystemCAB(string cabFile)
        {
            Log.Debug("SUTILS-ISC1: Entering with " + cabFile);
            return !GetCabInformation(cabFile).ContainsWinPEDrivers();
        }

        public List<string> GetSupportedArchitectures(CabInformation cabInformation)
        {
            return cabInformation.CabDriverInformationList.Select(c => c.Architecture).Where(a => a.Length > 0)
                .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// One driver package for each operating system of the selected architectures, with its
        /// .inf files; with storageDrivers, a storage driver package too where the OS has drivers of
        /// the storage category.
        /// </summary>
        public List<DriverPackage> GetDriverPackages(CabInformation cabInformation, List<string> architectures, bool storageDrivers)
        {
            Log.Debug("SUTILS-GDP1: Entering");
            List<DriverPackage> driverPackages = new List<DriverPackage>();
            foreach (XmlNode os in cabInformation.ManifestXmlDocument.SelectNodes("/Catalog/System/OS"))
            {
                string architecture = IntegrationKitUtilities.GetXmlAttribute(os, "Arch");
                if (!architectures.Contains(architecture, StringComparer.OrdinalIgnoreCase)
                    || string.Equals(IntegrationKitUtilities.GetXmlAttribute(os, "Type"), "WinPE", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                driverPackages.Add(NewDriverPackage(cabInformation, os, DriverPackage.PackageType.Driver, "Release/Package[contains(translate(@SrcPath,'INF','inf'),'.inf')]"));
                string storage = "Release[translate(@Category,'STORAGE','storage')='storage']/Package[contains(translate(@SrcPath,'INF','inf'),'.inf')]";
                if (storageDrivers && os.SelectNodes(storage).Count > 0)
                {
                    DriverPackage storagePackage = NewDriverPackage(cabInformation, os, DriverPackage.PackageType.StorageDriver, storage);
                    storagePackage.StorageCategory = "Storage";
                    driverPackages.Add(storagePackage);
                }
            }
            return driverPackages;
        }

        private static DriverPackage NewDriverPackage(CabInformation cabInformation, XmlNode os, DriverPackage.PackageType type, string infFiles)
        {
            DriverPackage driverPackage = new DriverPackage();
            driverPackage.DriverPackageType = type;
            driverPackage.Platform = cabInformation.Platform;
            driverPackage.Version = cabInformation.Version;
            driverPackage.CabReleaseID = cabInformation.ReleaseID;
            driverPackage.OSName = IntegrationKitUtilities.GetXmlAttribute(os, "Name");
            driverPackage.OSType = IntegrationKitUtilities.GetXmlAttribute(os, "Type");
            driverPackage.Architecture = IntegrationKitUtilities.GetXmlAttribute(os, "Arch");
            driverPackage.DriverInfFiles = os.SelectNodes(infFiles);
            driverPackage.PkgSourcePath = Path.Combine(Path.Combine(cabInformation.ExtractedPath ?? string.Empty, driverPackage.OSName), driverPackage.Architecture);
            return driverPackage;
        }

        /// <summary>The driver packages that already stand on the site under the same name.</summary>
        public List<DriverPackage> GetDriverPackagesToRecreate(List<DriverPackage> driverPackages)
        {
            Log.Debug("SUTILS-GDR1: Entering");
            return driverPackages.Where(p => FindDriverPackages(p.Name).Count > 0).ToList();
        }

        public void DeleteDriverPackages(List<DriverPackage> driverPackages)
        {
            Log.Debug("SUTILS-DDP1: Entering");
            foreach (DriverPackage driverPackage in driverPackages)
            {
                foreach (IResultObject package in FindDriverPackages(driverPackage.Name))
                {
                    package.Delete();
                }
            }
        }

        private List<IResultObject> FindDriverPackages(string name)
        {
            List<IResultObject> found = new List<IResultObject>();
            foreach (IResultObject package in Connection.QueryProcessor.ExecuteQuery(
                "SELECT * FROM SMS_DriverPackage WHERE Name = '" + name.Replace("\\", "\\\\").Replace("'", "\\'") + "'"))
            {
                found.Add(package);
            }
            return found;
        }

        /// <summary>
        /// Reads the files of a single-volume cabinet (stored or MSZIP folders).
        /// </summary>
        private static class CabReader
        {
            public static IEnumerable<KeyValuePair<string, byte[]>> Read(string cabFile, Func<string, bool> wanted)
            {
                byte[] cab = File.ReadAllBytes(cabFile);
                if (cab.Length < 36 || Encoding.ASCII.GetString(cab, 0, 4) != "MSCF")
                {
                    throw new InvalidDataException(cabFile + " is not a cabinet file");
                }
                int filesOffset = BitConverter.ToInt32(cab, 16);
                int folderCount = BitConverter.ToUInt16(cab, 26);
                int fileCount = BitConverter.ToUInt16(cab, 28);
                int flags = BitConverter.ToUInt16(cab, 30);
                if ((flags & 3) != 0)
                {
                    throw new NotSupportedException(cabFile + " is part of a cabinet set");
                }
                int pos = 36, folderReserve = 0, dataReserve = 0;
                if ((flags & 4) != 0)
                {
                    int headerReserve = BitConverter.ToUInt16(cab, 36);
                    folderReserve = cab[38];
                    dataReserve = cab[39];
                    pos = 40 + headerReserve;
                }
                int[] dataStart = new int[folderCount], blockCount = new int[folderCount], compression = new int[folderCount];
                for (int i = 0; i < folderCount; i++, pos += 8 + folderReserve)
                {
                    dataStart[i] = BitConverter.ToInt32(cab, pos);
                    blockCount[i] = BitConverter.ToUInt16(cab, pos + 4);
                    compression[i] = BitConverter.ToUInt16(cab, pos + 6) & 0x0F;
                }
                byte[][] folders = new byte[folderCount][];
                pos = filesOffset;
                for (int i = 0; i < fileCount; i++)
                {
                    int size = BitConverter.ToInt32(cab, pos);
                    int offset = BitConverter.ToInt32(cab, pos + 4);
                    int folder = BitConverter.ToUInt16(cab, pos + 8);
                    int attributes = BitConverter.ToUInt16(cab, pos + 14);
                    int nameEnd = Array.IndexOf(cab, (byte)0, pos + 16);
                    string name = ((attributes & 0x80) != 0 ? Encoding.UTF8 : Encoding.GetEncoding(28591)).GetString(cab, pos + 16, nameEnd - pos - 16);
                    pos = nameEnd + 1;
                    if (wanted != null && !wanted(name))
                    {
                        continue;
                    }
                    if (folders[folder] == null)
                    {
                        folders[folder] = ReadFolder(cab, dataStart[folder], blockCount[folder], compression[folder], dataReserve);
                    }
                    byte[] content = new byte[size];
                    Buffer.BlockCopy(folders[folder], offset, content, 0, size);
                    yield return new KeyValuePair<string, byte[]>(name, content);
                }
            }

            private static byte[] ReadFolder(byte[] cab, int pos, int blocks, int compression, int dataReserve)
            {
                if (compression > 1)
                {
                    throw new NotSupportedException("LZX and Quantum compressed cabinets are not supported");
                }
                MemoryStream output = new MemoryStream();
                for (int i = 0; i < blocks; i++)
                {
                    int compressedSize = BitConverter.ToUInt16(cab, pos + 4);
                    int start = pos + 8 + dataReserve;
                    if (compression == 0)
                    {
                        output.Write(cab, start, compressedSize);
                    }
                    else
                    {
                        if (cab[start] != 'C' || cab[start + 1] != 'K')
                        {
                            throw new InvalidDataException("Bad MSZIP block");
                        }
                        Inflate(output, cab, start + 2, compressedSize - 2);
                    }
                    pos = start + compressedSize;
                }
                return output.ToArray();
            }

            /// <summary>
            /// Inflates one MSZIP block onto the output. A block may refer back into the 32 KiB
            /// decoded before it, so those bytes go first, as a stored deflate block, and are
            /// dropped from what comes out.
            /// </summary>
            private static void Inflate(MemoryStream output, byte[] cab, int start, int length)
            {
                int window = (int)Math.Min(output.Length, 32768);
                MemoryStream input = new MemoryStream();
                input.WriteByte(0);
                input.Write(BitConverter.GetBytes((ushort)window), 0, 2);
                input.Write(BitConverter.GetBytes((ushort)~window), 0, 2);
                input.Write(output.GetBuffer(), (int)output.Length - window, window);
                input.Write(cab, start, length);
                input.Position = 0;
                MemoryStream inflated = new MemoryStream();
                using (DeflateStream deflate = new DeflateStream(input, CompressionMode.Decompress))
                {
                    deflate.CopyTo(inflated);
                }
                output.Write(inflated.GetBuffer(), window, (int)inflated.Length - window);
            }
        }
    }
}
