// Part of the stand-in game server: the console entry, [tcpPort=9933] [httpPort=9097] [roundSeconds=60] [powerSpinOdds=5].
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int tcpPort = args.Length > 0 ? int.Parse(args[0]) : 9933;
            int httpPort = args.Length > 1 ? int.Parse(args[1]) : 9097;
            int roundSeconds = args.Length > 2 ? int.Parse(args[2]) : 60;
            Server server = new Server(tcpPort, httpPort, roundSeconds);
            if (args.Length > 3)
            {
                server.PowerSpinOdds = int.Parse(args[3]);
            }
            server.Start();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
