using System;
using System.Globalization;

namespace Host
{
    /// <summary>
    /// The game's start: reads commands, one a line, as a player's touches and keys, and prints what
    /// changed on screen after each. Options: --screen WxH, --seed N.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int width = 1080, height = 1920;
            int? seed = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--screen")
                {
                    var wh = args[i + 1].Split('x');
                    width = int.Parse(wh[0], CultureInfo.InvariantCulture);
                    height = int.Parse(wh[1], CultureInfo.InvariantCulture);
                }
                else if (args[i] == "--seed") seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                else { Console.Error.WriteLine("usage: host [--screen WxH] [--seed N] < commands"); return 2; }
            }
            var host = new GameHost(width, height, seed);
            Console.Write(host.Run("show"));
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                Console.Write(host.Run(line));
            }
            if (host.Quit) Console.WriteLine("[quit]");
            return 0;
        }
    }
}
