// The start: reads the settings, starts the game and replays the command lines of standard input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main()
        {
            string data = Environment.GetEnvironmentVariable("GAME_DATA");
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            Session.Start(string.IsNullOrEmpty(data) ? "gamedata" : data,
                string.IsNullOrEmpty(server) ? "http://127.0.0.1:5080/" : server);
            string line;
            while (!Session.Ended && (line = Console.ReadLine()) != null)
                Console.Write(Session.Run(line));
            return 0;
        }
    }
}
