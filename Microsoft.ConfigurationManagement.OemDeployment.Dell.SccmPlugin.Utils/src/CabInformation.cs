/*
 * Holds what is known about one driver cab file: its identity strings, its parsed manifest and its
 * per-OS driver entries. It answers which boot images and OS families the cab covers. The
 * constructor creates neither list, so CabDriverInformationList must be assigned before the entry
 * checks run, and ManifestXmlDocument before GetInfFileInformation. The WinPE 3.x and 4.x checks
 * look only at Model.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;

namespace Microsoft.ConfigurationManagement.OemDeployment.Dell.SccmPlugin.Utils
{
    public class CabInformation
	{
		/// <summary>
		/// Every string property except Name starts empty. Name, the manifest and both lists start
		/// as null.
		/// </summary>
		public CabInformation(string cabFileName)
		{
			FileName = cabFileName;
			ExtractedPath = string.Empty;
			Platform = string.Empty;
			Version = string.Empty;
			ReleaseID = string.Empty;
			Model = string.Empty;
		}

		public string ExtractedPath { get; set; }
		public string FileName { get; set; }
		public string Name { get; set; }
		public string Platform { get; set; }
		public string Version { get; set; }
		public string ReleaseID { get; set; }
		public string Model { get; set; }

		public XmlDocument ManifestXmlDocument { get; set; }
		public List<CabDriverInformation> CabDriverInformationList { get; set; }

		public List<string> DriverCategories { get; set; }

		/// <summary>
		/// Returns the first entry with the boot image's architecture and the same OS major
		/// version, or null.
		/// </summary>
		public CabDriverInformation GetCabDriverInformation(BootImage bootImage)
		{
			foreach (CabDriverInformation cabDriverInformation in this.CabDriverInformationList)
			{
				// Architecture is matched ignoring case, but only the OS major version is
				// compared, so entries for 6.1 and 6.3 both match a 6.x boot image.
				if (bootImage.Architecture.Equals(cabDriverInformation.Architecture, StringComparison.InvariantCultureIgnoreCase) && bootImage.OSVersion.Major == cabDriverInformation.OSVersion.Major)
				{
					return cabDriverInformation;
				}
			}
			return null;
		}

		public bool IsBootImageSupported(BootImage bootImage)
		{
			return GetCabDriverInformation(bootImage) != null;
		}

		public List<string[]> GetInfFileInformation(BootImage bootImage)
		{
			List<string[]> hardwareDependentInfOSComponents = new List<string[]>();

			// Now get a list of all of the inf files for the boot image architecture
			var infIncludeClause = "[contains(@SrcPath,\".inf\")  or contains(@SrcPath,\".INF\")]";
			
			// XPath contains is case-sensitive, so '.inf' and '.INF' are tested separately. A
			// mixed case such as '.Inf' is not matched.
			var xpathEndClause = "\"]/Release/Package" + infIncludeClause;
			var paths = this.ManifestXmlDocument.SelectNodes("/Catalog/System/OS[@Arch=\"" + bootImage.Architecture + xpathEndClause);

			XmlNode drivernode = null;
			foreach (XmlNode node in paths)
			{
				drivernode = node.ParentNode;
				hardwareDependentInfOSComponents.Add(new string[] {
					// WinPeDrvEx driver ID, Driver Name, File Name, Vendor Version
					drivernode.Attributes["ReleaseID"].Value,
					drivernode.Attributes["DeviceDescription"].Value,
					Path.GetFileName(node.Attributes["SrcPath"].Value),
					drivernode.Attributes["VendorVersion"].Value
				});
			}
			return hardwareDependentInfOSComponents;
		}

		public bool ContainsWinXPDrivers()
		{
			foreach (CabDriverInformation cabDriverInformation in this.CabDriverInformationList)
			{
				// True as soon as any entry has OS major version 5.
				if (cabDriverInformation.OSVersion.Major == 5)
				{
					return true;
				}
			}
			return false;
		}

		public bool ContainsWinPE3xDrivers()
		{
            Log.Debug("SUTILS-CW31: Entering");
			if (Model.Equals("win7", StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
			return false;
		}

        public bool ContainsWinPE4xDrivers()
        {
            Log.Debug("SUTILS-CW41: Entering");
            if (Model.Equals("win8", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

		public bool ContainsWinPEDrivers()
		{
            Log.Debug("SUTILS-CWP1: Entering");
			foreach (CabDriverInformation cabDriverInformation in this.CabDriverInformationList)
			{
				// OSType is compared with 'WinPE' ignoring case under the current culture.
				if (String.Equals(cabDriverInformation.OSType, "WinPE", StringComparison.CurrentCultureIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}
	}
}
