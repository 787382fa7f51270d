using System;
using System.IO;
using System.Reflection;

namespace InstallUtilDLL
{
    class ResourceHelpers
    {
        /// <summary>
        /// return the full manifest name of a resource given the end of its name
        /// </summary>
        /// <param name="resName">the resource that we will search for</param>
        /// <returns></returns>
        /// 
        string GetResourceFullName(string resName)
        {
            string fullName = null;
            string[] resourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            foreach (var item in resourceNames)
            {
                if (item.EndsWith(resName))
                {
                    fullName = item;
                    break;
                }
            }
            return fullName;
        }


        // Extract the resource file and save it in the destination directory
        public void ExtractResourceToFile(string resourceFileName, string destinationFileName)
        {
            FileSystemHelper.CreateDirectory(Path.GetDirectoryName(destinationFileName));

            string fullName = GetResourceFullName(resourceFileName);
            if (fullName == null)
                throw new Exception("Can not find " + resourceFileName + " resource in container file");

            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullName);

            // Copy from the resource to the file, make SURE we're using a FileStream that is not
            // going to get redirected in the case of the 32-bit application on 64-bit windows
            if (Environment.Is64BitOperatingSystem)
            {
                if (IntPtr.Size == 8)
                {
                    // 64 bit active code : no special wow64 handling is needed.
                    FileStream fs = new FileStream(destinationFileName, FileMode.Create);
                    int bufferSizeBytes = 1024;
                    Byte[] buffer = new Byte[bufferSizeBytes];

                    for (int bytesRead = 0; (bytesRead = stream.Read(buffer, 0, bufferSizeBytes)) != 0; )
                    {
                        fs.Write(buffer, 0, bytesRead);
                    }

                    fs.Close();
                }
                else if (IntPtr.Size == 4)
                {
                    //32 bit active code : should respect wow64.
                    IntPtr oldValue = IntPtr.Zero;
                    bool isDisabled = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                    if (isDisabled)
                    {
                        FileStream fs = new FileStream(destinationFileName, FileMode.Create);
                        int bufferSizeBytes = 1024;
                        Byte[] buffer = new Byte[bufferSizeBytes];

                        for (int bytesRead = 0; (bytesRead = stream.Read(buffer, 0, bufferSizeBytes)) != 0; )
                        {
                            fs.Write(buffer, 0, bytesRead);
                        }

                        fs.Close();
                    }
                    if (!WOW64Helper.Wow64RevertWow64FsRedirection(oldValue))
                    {
                    }

                }
            }

            else
            {
                FileStream fs = new FileStream(destinationFileName, FileMode.Create);
                int bufferSizeBytes = 1024;
                Byte[] buffer = new Byte[bufferSizeBytes];

                for (int bytesRead = 0; (bytesRead = stream.Read(buffer, 0, bufferSizeBytes)) != 0; )
                {
                    fs.Write(buffer, 0, bytesRead);
                }

                fs.Close();

            }
        }
    }
}
