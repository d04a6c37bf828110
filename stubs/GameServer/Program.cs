// Stand-in for the game's HTTP server: the console start; port from the first argument (default 5080), runs until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server();
            int port = server.Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
            Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
