// Stand-in for the TwitPic and Issuu web APIs, run as a console program. Arguments: the port
// (default 8642) and the data file (default data.xml beside the program).
using System;
using System.IO;
using System.Threading;

namespace Stubs.Api
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8642;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml");
            ApiServer server = new ApiServer(port, data);
            server.Start();
            Console.WriteLine("TwitPic and Issuu API stand-in on 127.0.0.1:" + server.Port + ", data from " + data);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
