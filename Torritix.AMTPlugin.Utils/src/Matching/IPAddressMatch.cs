/*
 * Checks whether a string is a dotted-decimal IPv4 address and logs each call at debug level.
 */
using System.Text.RegularExpressions;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Utils.Matching
{
    public static class IPAddressMatch
    {
        private const string IPAddressRegEx = @"^([1-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])(\.([0-9]|[1-9][0-9]|1[0-9][0-9]|2[0-4][0-9]|25[0-5])){3}$";

        public static bool IsIPAddress(string match)
        {
            Log.write(LogLevel.DEBUG, "UMATCH-IAS1: Entering ");
            Regex r = new Regex(IPAddressRegEx);
            return r.IsMatch(match);
        }

    }
}
