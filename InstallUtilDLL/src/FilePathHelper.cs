using System;
using System.IO;

namespace InstallUtilDLL
{
    class FilePathHelper
    {

        /// <summary>
        /// Returns the path the Default Program Files folder.
        /// </summary>
        private static string GetDefaultProgramFolderPath
        {
            get
            {
                string programFilesPath = String.Empty;

                //Get the system32 path
                string system32Directory = Environment.SystemDirectory;

                //Get the drive in which the windows is installed 
                //ex : d:\windows\system will return d:\
                string windowsDrive = String.Empty;
                if (!String.IsNullOrEmpty(system32Directory))
                {
                    windowsDrive = Path.GetPathRoot(system32Directory);
                }

                //This needs to be handled differently for 32 bit and 64 bit OS
                if (Environment.Is64BitOperatingSystem)
                {
                    if (IntPtr.Size == 8)
                    {
                        programFilesPath = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                        //In some language MUI OSes the Environment variable will contain the language specific Folder path.
                        //If hidden or some other reason the Program Files (x86) folder shoudn't exist causing
                        //an Issue with the Setup, for those scenarios we specify the path of Program Files folder. 
                        if (String.IsNullOrEmpty(programFilesPath))
                        {
                            if (Directory.Exists(windowsDrive + "Program Files"))
                            {
                                programFilesPath = windowsDrive + "Program Files";
                            }
                        }
                    }
                    else if (IntPtr.Size == 4)
                    {
                        programFilesPath = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFilesX86.ToString());
                        //In some language MUI OSes the Environment variable will contain the language specific Folder path.
                        //If hidden or some other reason the Program Files (x86) folder shoudn't exist causing
                        //an Issue with the Setup, for those scenarios we specify the path of Program Files (x86) folder. 
                        if (String.IsNullOrEmpty(programFilesPath))
                        {
                            if (Directory.Exists(windowsDrive + "Program Files (x86)"))
                            {
                                programFilesPath = windowsDrive + "Program Files (x86)";
                            }
                        }
                    }
                }
                else
                {
                    programFilesPath = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                    //In some language MUI OSes the Environment variable will contain the language specific Folder path.
                    //If hidden or some other reason the Program Files folder shoudn't exist causing
                    //an Issue with the Setup, for those scenarios we specify the path of Program Files folder. 
                    if (String.IsNullOrEmpty(programFilesPath))
                    {
                        if (Directory.Exists(windowsDrive + "Program Files"))
                        {
                            programFilesPath = windowsDrive + "Program Files";
                        }
                    }
                }
                return programFilesPath;
            }
        }


        /// <summary>
        /// Returns the path the Program Files (x86) folder.
        /// There can be different behaviors depending upon how this API is being called expecially for 32bit/wow64 apps
        /// 1. If a 64 bit operating system and 32bit code : The Environment Variable will return "Program Files (x86)" folder as this code is 32 bit.
        /// 2. If a 64 bit operating system and 64 bit code : The Environment Variable will return "Program Files" folder as this can execute 64 bit code.
        /// 3. If a 32 bit operating system and 32 bit code : The Environment Variabe will return "Program Files" folder as this is OS is purely 32 bit.
        /// </summary>
        private static string GetProgram_x86_FolderPath
        {
            get
            {
                //Get the system32 path
                string system32Directory = Environment.SystemDirectory;

                //Get the drive in which the windows is installed 
                //ex : d:\windows\system will return d:\
                string windowsDrive = String.Empty;
                if (!String.IsNullOrEmpty(system32Directory))
                {
                    windowsDrive = Path.GetPathRoot(system32Directory);
                }

                //This needs to be handled differently for 32 bit and 64 bit OS
                string program_x86_FolderPath = String.Empty;
                if (Environment.Is64BitOperatingSystem)
                {
                    program_x86_FolderPath = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFilesX86.ToString());
                    //In some language MUI OSes the Environment variable will contain the language specific Folder path.
                    //If hidden or some other reason the Program Files (x86) folder shoudn't exist causing
                    //an Issue with the Setup, for those scenarios we specify the path of Program Files (x86) folder. 
                    if (String.IsNullOrEmpty(program_x86_FolderPath))
                    {
                        if (Directory.Exists(windowsDrive + "Program Files (x86)"))
                        {
                            program_x86_FolderPath = windowsDrive + "Program Files (x86)";
                        }
                    }
                }
                else
                {
                    program_x86_FolderPath = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                    //In some language MUI OSes the Environment variable will contain the language specific Folder path.
                    //If hidden or some other reason the Program Files folder shoudn't exist causing
                    //an Issue with the Setup, for those scenarios we specify the path of Program Files folder. 
                    if (String.IsNullOrEmpty(program_x86_FolderPath))
                    {
                        if (Directory.Exists(windowsDrive + "Program Files"))
                        {
                            program_x86_FolderPath = windowsDrive + "Program Files";
                        }
                    }
                }
                return program_x86_FolderPath;
            }
        }


        /// <summary>
        /// Returns the path the Program Files folder. 
        /// There can be different behaviors depending upon how this API is being called expecially for 32bit/wow64 apps
        /// 1. If a 64 bit operating system and 32 bit code : The Environment Variable will return "Program Files (x86)" folder as this code is 32 bit.
        ///                                                   In this case we disable wow64 redirection and get the 64 bit folder path.
        /// 2. If a 64 bit operating system and 64 bit code : The Environment Variable will return "Program Files" folder as this code is 64 bit.
        ///                                                   In this case no workaround is required as environment variable gives the correct path.
        /// 3. If a 32 bit operating system and 32 bit code : The Environment Variabe will return "Program Files" folder as this is OS is purely 32 bit.
        ///                                                   In this case no workaround is required as environment variable gives the correct path.
        /// </summary>
        private static string GetProgram_x64_FolderPath
        {
            get
            {
                //Get the system32 path
                string system32Directory = Environment.SystemDirectory;

                //Get the drive in which the windows is installed 
                //ex : d:\windows\system will return d:\
                string windowsDrive = String.Empty;
                if (!String.IsNullOrEmpty(system32Directory))
                {
                    windowsDrive = Path.GetPathRoot(system32Directory);
                }

                //This needs to be handled differently for 32 bit active code
                string program_x64_FolderPath = String.Empty;
                if (Environment.Is64BitOperatingSystem)
                {
                    if (IntPtr.Size == 4)
                    {
                        IntPtr oldValue = IntPtr.Zero;
                        bool isDisabled = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                        System.Console.WriteLine("Is Wow64Fs Redirection disabled:\t" + isDisabled);
                        if (isDisabled || IntPtr.Size == 8)
                        {
                            program_x64_FolderPath = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                            //In some language MUI OSes the Environment variable will contain the language specific Folder path.
                            //If hidden or some other reason the Program Files folder shoudn't exist causing
                            //an Issue with the Setup, for those scenarios we specify the path of Program Files folder. 
                            if (String.IsNullOrEmpty(program_x64_FolderPath) || program_x64_FolderPath.Equals(GetProgram_x86_FolderPath))
                            {
                                if (Directory.Exists(windowsDrive + "Program Files"))
                                {
                                    program_x64_FolderPath = windowsDrive + "Program Files";
                                }
                            }
                        }
                        if (!WOW64Helper.Wow64RevertWow64FsRedirection(oldValue))
                        {
                        }
                    }
                    else if (IntPtr.Size == 8)
                    {
                        program_x64_FolderPath = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                        //In some language MUI OSes the Environment variable will contain the language specific Folder path.
                        //If hidden or some other reason the Program Files folder shoudn't exist causing
                        //an Issue with the Setup, for those scenarios we specify the path of Program Files folder. 
                        if (String.IsNullOrEmpty(program_x64_FolderPath) || program_x64_FolderPath.Equals(GetProgram_x86_FolderPath))
                        {
                            if (Directory.Exists(windowsDrive + "Program Files"))
                            {
                                program_x64_FolderPath = windowsDrive + "Program Files";
                            }
                        }
                    }
                }
                return program_x64_FolderPath;
            }
        }
    }
}
