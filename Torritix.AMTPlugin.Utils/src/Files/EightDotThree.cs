/*
 * Asks kernel32 for the 8.3 short form of an existing path, so callers can pass it where spaces
 * would split arguments.
 */
namespace Torritix.AMTPlugin.Utils.Files
{
   using System.Runtime.InteropServices;
   using System.Text;
   using Torritix.AMTPlugin.Utils.Logging;

   public class EightDotThree
   {
      [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
      private static extern int GetShortPathName(string pathName, StringBuilder shortName, int cbShortName);

      public string ConvertToShortPathName(string filePath)
      {
         Log.write(LogLevel.DEBUG, "UFILES-CSP1: Entering ");
         StringBuilder sb = new StringBuilder(512);
         int returnValue = EightDotThree.GetShortPathName(filePath, sb, 512);

         // A zero return means the call failed, for example because the path does not exist, and
         // the caller then gets null.
         return returnValue != 0 ? sb.ToString() : null;
      }
   }
}
