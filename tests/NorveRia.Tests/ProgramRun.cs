using System;
using System.Diagnostics;
using System.IO;

namespace NorveRia.Tests
{
    /// <summary>
    /// Starts the program in a process of its own (it refuses to run beside another process of its name),
    /// in a working folder of the test's, with its log and registry kept in that folder.
    /// </summary>
    class ProgramRun
    {
        public string Folder { get; private set; }
        public string Output { get; private set; }

        public ProgramRun()
        {
            Folder = Path.Combine(Path.GetTempPath(), "NorveRia.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
        }

        public ProgramRun Run(string input, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorveRia.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo start = new ProcessStartInfo(mono ? "mono" : exe)
            {
                Arguments = (mono ? "\"" + exe + "\" " : "") + string.Join(" ", args),
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["USERPROFILE"] = Folder;
            start.EnvironmentVariables["TEMP"] = Folder;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Folder, "registry");
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Write(input ?? "");
                process.StandardInput.Close();
                Output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            return this;
        }
    }
}
