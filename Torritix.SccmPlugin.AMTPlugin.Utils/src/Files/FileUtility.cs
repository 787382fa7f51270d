using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Files
{
    public static class FileUtility
    {
        public static string ValidFile(string filename)
        {
            // get list of illegal file name charaters on any operating system
            char[] invalidCharacters = Path.GetInvalidFileNameChars() ;

            // select all charters except for the illegal charaters. this is
            // now a IEnumerable<char>.
            var safe = from c in filename.ToCharArray()
                       where !invalidCharacters.Contains(c)
                       select c;

            // traverse the modified IEnumerable, adding each charged to a stringbuilder. Convert to string at the end
            var newFile = safe.Select(s => s)
                .Aggregate(new StringBuilder(), (sb, n) => sb.Append(n));

            return newFile.ToString();
        }
    }
}
