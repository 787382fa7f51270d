using System;
using System.IO;
using InstallUtilDLL;

namespace InstallUtilDLL.Example
{
    /// <summary>
    /// Does an installer's part: calls the custom action entry points of InstallUtilDLL
    /// with the files and registry keys named on the command line.
    /// Under Mono the registry is kept in ./registry unless MONO_REGISTRY_PATH names another folder.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (Type.GetType("Mono.Runtime") != null && Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.GetFullPath("registry"));
            }
            string command = args.Length > 0 ? args[0] : "";
            RegistryHelper registry = new RegistryHelper();
            switch (command)
            {
                case "extract":
                    Console.WriteLine(new InstallerUtilityClass().ExtractAndSaveToFile());
                    return 0;
                case "defaults":
                    new MigrateSettings().MigrateDefaultSettings();
                    return 0;
                case "migrate" when args.Length == 6:
                    new MigrateSettings().MigrateAllSettings(args[1], args[2], args[3], args[4], args[5]);
                    return 0;
                case "write" when args.Length == 6:
                    registry.WriteRegistry(args[1], args[2], args[3], args[4], args[5] == "Yes");
                    return 0;
                case "read" when args.Length == 3:
                    Console.WriteLine(registry.ReadRegistry(args[1], args[2]));
                    return 0;
                case "delete" when args.Length == 3:
                    registry.DeleteRegistrySubKey(args[1], args[2]);
                    return 0;
                case "patch" when args.Length == 6:
                    Console.WriteLine(new ApplyPatchXML().PatchUp(args[1], args[2], args[3], args[4], args[5]));
                    return 0;
            }
            Console.WriteLine("usage: InstallUtilDLL.Example.exe extract | defaults");
            Console.WriteLine("       | migrate <key> <settings folder> <settings file> <name,name,...> <Yes|No>");
            Console.WriteLine("       | write <key> <value name> <value> <string|int|double|bool> <Yes|No>");
            Console.WriteLine("       | read <value name> <key> | delete <key> <Yes|No>");
            Console.WriteLine("       | patch <file name> <target folder> <source folder> <Yes|No> <version>");
            return 1;
        }
    }
}
