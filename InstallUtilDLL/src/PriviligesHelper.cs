using System.Security.Principal;

namespace InstallUtilDLL
{
    class PriviligesHelper
    {
        public static bool IsElevated()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
