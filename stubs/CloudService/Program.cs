// Stand-in for the cloud service the upload command calls: starts it on loopback and logs each call.
// CloudService [PORT] [STATE_FOLDER]; Ctrl+C stops it.
using System;
using System.Globalization;
using System.Threading;

namespace CloudService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8090;
            string stateFolder = args.Length > 1 ? args[1] : "cloud-state";
            using (var server = new CloudServer(port, stateFolder, Console.Out))
            {
                server.Start();
                Console.WriteLine("Cloud service stand-in on {0}, state in {1}", server.BaseUrl, System.IO.Path.GetFullPath(stateFolder));
                Console.WriteLine("The add-in calls it with Server.txt beside its DLL: {{\"DeploymentType\":\"dev\",\"Port\":{0}}}", port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
