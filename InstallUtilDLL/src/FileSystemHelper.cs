using System;
using System.IO;

namespace InstallUtilDLL
{
    class FileSystemHelper
    {
        public static void CreateDirectory(string destinationFileName)
        {
            if (Environment.Is64BitOperatingSystem)
            {
                if (IntPtr.Size == 8)
                {
                    // 64 bit active code : no special wow64 handling is needed.
                    Directory.CreateDirectory(destinationFileName);
                }
                else if (IntPtr.Size == 4)
                {
                    //32 bit active code : should respect wow64.
                    IntPtr oldValue = IntPtr.Zero;
                    bool isDisabled = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                    if (isDisabled)
                    {
                        Directory.CreateDirectory(destinationFileName);
                    }
                    if (!WOW64Helper.Wow64RevertWow64FsRedirection(oldValue))
                    {
                    }

                }
            }
            else
            {
                Directory.CreateDirectory(destinationFileName);

            }
        }
    }
}
