using System.Text.RegularExpressions;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Matching
{
    /// <summary>
    /// Matches IP address style strings.
    /// </summary>
    public static class IPAddressMatch
    {
        /// <summary>
        /// Determines if string is an IP address.
        /// </summary>
        /// <param name="match">string to test</param>
        /// <returns><c>true</c> if string is an IP address; <c>false</c> otherwise</returns>
        public static bool IsIPAddress(string match)
        {
            Regex regex = new Regex(IPAddressRegEx);
            return regex.IsMatch(match);
        }

        /// <summary>
        /// The IP address regular expression string.
        /// </summary>
        private const string IPAddressRegEx = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";
    }
}
