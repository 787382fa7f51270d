/*
 * Wraps the Win32 GetShortPathName call to turn a long path into its 8.3 short form, with null
 * standing for failure.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Files
{
    public class EightDotThree
    {
        #region Native Functions

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int GetShortPathName(string pathName, StringBuilder shortName, int cbShortName);
        #endregion

        #region Constructors

        public EightDotThree()
        {
        }
        #endregion

        #region Public Methods

        public string ConvertToShortPathName(string filePath)
        {
            StringBuilder sb = new StringBuilder(512);
            int size = GetShortPathName(filePath, sb, 512);
            // The native call returns zero when it fails, for example on a path that does not
            // exist.
            if (size == 0)
            {
                return null;
            }
            return sb.ToString();
        }
        #endregion
    }
}
