using System;
using System.Globalization;
using System.IO;

/// <summary>
/// The host's part: starts the player at the boot scene (or --scene NAME) with its data folder
/// (--data DIR) and random seed (--seed N), then runs one typed command a line from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = null, data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        int seed = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--scene") scene = args[i + 1];
            else if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--seed") seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
            else { Console.Error.WriteLine("unknown option " + args[i]); return 2; }
        }
        Directory.CreateDirectory(data);
        Host host = new Host(Path.GetFullPath(data), seed);
        host.Start(scene);
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.Write(host.Run(line));
        }
        if (!host.Quit) host.Run("quit");
        return 0;
    }
}
