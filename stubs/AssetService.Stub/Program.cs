// Starts the stand-in for the warranty web service (see AssetServer.cs) until the process is ended.
using System;
using System.Threading;

namespace AssetService.Stub
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.WriteLine("USAGE: AssetService.Stub <assets.xml> [port (default 8080, 0 = a free one)]");
                return 1;
            }
            AssetServer server = new AssetServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8080).Start();
            Console.WriteLine("Answering GetAssetInformation at " + server.Url + " (Ctrl+C ends)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
