using System.IO;
using System.Security.Cryptography;
using System.Text;

// OEM SDK
namespace Microsoft.ConfigurationManagement.OemDeployment
{
	/// <summary>
	/// Basic Checksum plugin class.
	/// Computes the MD5 file hashes used by the OSD OEM SDK catalog
	/// </summary> 
	public class Checksum
	{
		public const string UPDATEFILECOMMAND = @"UpdateCatalogChecksum";

		/// <summary>
		/// Catalog file information
		/// </summary>
		public struct CatalogFile
		{
			public string filename;		//full directory containing the mof or the package
			public string checksum;		//the md5 value
			public bool execute;		//is this file a mof?
			public string local;		//if its anything else (e.g. PACKAGE) 
			public string unc;			//install local and unc fully expanded
			public long size;			//file info (no empty files allowed)
		}

		/// <summary>
		/// Update the checksum of the specified file
		/// </summary>
		/// <param name="checksumTarget">File to refresh</param>
		/// <param name="timeStamp">(out) time stamp of the source file 'belonging to' the checksum validation</param>
		public static void UpdateChecksumValidation(string checksumTarget, out long timeStamp)
		{
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(checksumTarget);
			// The file is opened only to prove it can be read; no checksum is computed and a
			// missing file throws.
			using (Stream fileStream = fileInfo.OpenRead())
			{
				// Example result: the UTC write time as a 100-nanosecond FILETIME count.
				timeStamp = fileInfo.LastWriteTimeUtc.ToFileTimeUtc();
			}
		}

		public static string GetFileHash(string fileName)
		{
			StringBuilder returnValueBuilder = new StringBuilder();

			FileInfo fileInfo = new FileInfo(fileName);
			using (Stream fileStream = fileInfo.OpenRead())
			{
				using (MD5 hash = new MD5CryptoServiceProvider())
				{
					//using here ensures the hash type is discarded and not held in memory
					byte[] result = hash.ComputeHash(fileStream);

					foreach (byte piece in result)
					{
						// Two lowercase hex digits per byte, so an MD5 hash always gives 32
						// characters.
						returnValueBuilder.Append(piece.ToString("x2"));
					} // foreach(byte)
				}	//using
			}		//using

			return returnValueBuilder.ToString();
		} // GetFileHash

	}			//class Checksum
}
