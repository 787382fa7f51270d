/*
 * Strips the characters that are invalid in file names from a string and keeps the rest in their
 * original order.
 */
using Torritix.AMTPlugin.Utils.Logging;
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace Torritix.AMTPlugin.Utils.Files
{
    public static class FileUtility
    {
        public static string ValidFile(string filename)
        {
            Log.write(LogLevel.DEBUG, "UFILES-VFE1: Entering ");
            var invalidCharacters = Path.GetInvalidFileNameChars();
            // Invalid characters are dropped, not replaced, so "a:b?.txt" becomes "ab.txt". A null
            // filename throws here.
            var validFileName = filename.ToCharArray()
                .Where(c => !invalidCharacters.Contains(c))
                .Select(s => s)
                .Aggregate(new StringBuilder(), (sb, n) => sb.Append(n));
            return validFileName.ToString();
        }
    }
}
