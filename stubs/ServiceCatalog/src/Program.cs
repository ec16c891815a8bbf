// Stand-in: start program of the service catalog replacement (see CatalogServer.cs).
// Usage: ServiceCatalog.exe PORT [MODULE_VERSION [DATA_FILE]]
//   no MODULE_VERSION: /application answers 404 and only v1 is served (an older catalog);
//   1.4.x: /application reports it and the proxy asks v1; 1.5 or later: the proxy asks v2.
using System;
using System.IO;
using System.Threading;

namespace Stubs.ServiceCatalog
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: ServiceCatalog.exe PORT [MODULE_VERSION [DATA_FILE]]");
                return 1;
            }

            var dataFile = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "medicalservices.json");
            var server = new CatalogServer(int.Parse(args[0]), args.Length > 1 ? args[1] : null, dataFile);
            server.Start();
            Console.WriteLine($"Service catalog on http://127.0.0.1:{args[0]}/ (module version: {(args.Length > 1 ? args[1] : "none")}). Ctrl+C ends it.");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
