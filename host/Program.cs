using System;
using System.Globalization;

namespace Host
{
    /// <summary>
    /// Console start: `dotnet run --project host [--seed N]`. Boots the game, then runs one command per
    /// line of standard input until its end (see GameHost for the commands).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int seed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != "--seed" || i + 1 >= args.Length
                    || !int.TryParse(args[++i], NumberStyles.Integer, CultureInfo.InvariantCulture, out seed))
                {
                    Console.Error.WriteLine("usage: Host [--seed N]");
                    return 2;
                }
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            GameHost host = new GameHost(seed);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string result = host.Execute(line);
                if (!string.IsNullOrEmpty(result))
                {
                    Console.WriteLine(result);
                }
            }
            return 0;
        }
    }
}
