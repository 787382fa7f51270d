using System.Linq;
using NorveRia.com.torritix.xserv;

namespace NorveRia
{
    /// <summary>
    /// Defines a generic patter to write warranty information in several ways, e.g. For CSV, XML or database
    /// </summary>
    public interface IWarrantyInfoWriter
    {
        /// <summary>
        /// Once the asset information has been read from support.torritix.com web service, 
        /// the information and status of all the records in the csv file (whether the query was successful or if there were issues)
        /// will be written to the specified output file in the code using this function
        /// </summary>
        /// <returns>True if all the input records in the file,
        ///          False if one or more input records in file have issues</returns>
        bool WriteInfo(AssetHeaderData assetHeader, EntitlementData[] entitlements);

        /// <summary>
        /// Initializes the provider if necessary and any global info (e.g. file name)
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        bool Initialize(string fileName);

        /// <summary>
        /// Returns the filename where writing is done (may be empty string).
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Releases all global writing resources
        /// </summary>
        /// <returns></returns>
        bool Dispose();
    }
}
