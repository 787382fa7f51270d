using System;
using System.Text.RegularExpressions;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Matching
{
    public static class AMTStrongPassword
    {
        //AMT strong password requirements
        //at least 8 chars, 1 upper case, 1 lower case, 1 numeric, 1 non-alphanumeric that is not comma, colon, double quote, underscore
        private const String StrongPWRegEx = "^.*(?=.{8,})(?=.*[0-9])(?=.*[a-z])(?=.*[A-Z])(?=.*[^0-9A-Za-z_:,\"]).*$";
        public static bool IsAMTStrongPassword(String match)
        {
            var strongPWRegExPat = new Regex(StrongPWRegEx);
            return strongPWRegExPat.IsMatch(match);
        }
    }
}
