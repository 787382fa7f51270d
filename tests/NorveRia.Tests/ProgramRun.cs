using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace NorveRia.Tests
{
    /// <summary>
    /// Starts a warranty tool in a process of its own (it refuses to run beside another process of its name),
    /// from a copy in a working folder of the test's (the program, its .exe.config and its report templates),
    /// with its log, registry and key store kept in that folder.
    /// </summary>
    class ProgramRun
    {
        public string Folder { get; private set; }
        public string Output { get; private set; }
        readonly string _exe;

        /// <param name="serviceUrl">when given, the warranty service URL set in the copied .exe.config</param>
        public ProgramRun(string program, string serviceUrl = null)
        {
            Folder = Path.Combine(Path.GetTempPath(), program + ".Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            _exe = Path.Combine(Folder, program + ".exe");
            File.Copy(Path.Combine(bin, program + ".exe"), _exe);
            string config = File.ReadAllText(Path.Combine(bin, program + ".exe.config"));
            if (serviceUrl != null)
            {
                config = Regex.Replace(config, "<value>http://[^<]*</value>", "<value>" + serviceUrl + "</value>");
            }
            File.WriteAllText(_exe + ".config", config);
            foreach (string report in Directory.GetFiles(bin, "*.rdl"))
            {
                File.Copy(report, Path.Combine(Folder, Path.GetFileName(report)));
            }
        }

        public ProgramRun Write(string file, string text)
        {
            File.WriteAllText(Path.Combine(Folder, file), text);
            return this;
        }

        public string Read(string file)
        {
            return File.ReadAllText(Path.Combine(Folder, file));
        }

        /// <summary>The one file of the working folder that matches pattern (e.g. the dated output).</summary>
        public string Find(string pattern)
        {
            return Path.GetFileName(Assert.Single(Directory.GetFiles(Folder, pattern)));
        }

        public ProgramRun Run(string input, params string[] args)
        {
            bool mono = Type.GetType("Mono.Runtime") != null;
            ProcessStartInfo start = new ProcessStartInfo(mono ? "mono" : _exe)
            {
                Arguments = (mono ? "\"" + _exe + "\" " : "") + string.Join(" ", args),
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["USERPROFILE"] = Folder;
            start.EnvironmentVariables["TEMP"] = Folder;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Folder, "registry");
            // Mono keeps the ProtectedData (proxy password) keys under XDG_CONFIG_HOME
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Folder;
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
