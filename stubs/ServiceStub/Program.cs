// STAND-IN: starts the stand-in web services (see StubServer.cs) until Enter is pressed.
// Usage: ServiceStub.exe [port] [data folder]; the defaults are 8080 and the data folder beside
// the executable.
using System;
using System.IO;

namespace ServiceStub
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            using (var server = new StubServer(port, data))
            {
                server.Start();
                Console.WriteLine("Serving " + data + " at http://127.0.0.1:" + port + "/ - press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
