namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Enumeration class  for the File system for the HashExport.
    /// </summary>
    public enum FileSystem
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Fat16
        /// </summary>
        Fat16= 1,

        /// <summary>
        /// Fat32
        /// </summary>
        Fat32,

        // the name the certificate export screen checks for "no file system chosen"
        None = Unknown,
    }
}
