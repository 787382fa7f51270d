using System.Text.RegularExpressions;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Utils.Matching
{
    public static class AMTStrongPassword
    {
        // AMT Password Validation is:
        // - at least 8 chars long
        // - at least one digit
        // - at least one lower case letter
        // - at least one upper case letter
        // - at least one character other than a letter, a digit, "_", ":", "," or '"'
        private const string StrongPWRegEx = @"^.*(?=.{8,})(?=.*[0-9])(?=.*[a-z])(?=.*[A-Z])(?=.*[^0-9A-Za-z_:,""]).*$";

        public static bool IsAMTStrongPassword(string match)
        {
            Log.write(LogLevel.DEBUG, "UMATCH-ISP1: Entering ");
            Regex r = new Regex(StrongPWRegEx);
            return r.IsMatch(match);
        }

    }
}
