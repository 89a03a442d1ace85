// The player: starts the client on a data folder and reads typed commands from stdin (see README).
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Resolve(args.Length > 0 ? args[0] : Path.Combine("stubs", "GameServer", "data"));
            if (!Directory.Exists(data))
            {
                Console.Error.WriteLine("no data folder: " + data);
                return 1;
            }
            Host.Echo = true;
            Host.Start(Path.GetFullPath(data), Path.Combine(Path.GetTempPath(), "player-prefs"));
            for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";) Host.Exec(line);
            Host.Sfs.Stop();
            Host.Http.Stop();
            return 0;
        }

        // Relative to the current directory, else to the repository root above the executable (or above this source file).
        static string Resolve(string data)
        {
            if (Directory.Exists(data) || Path.IsPathRooted(data)) return data;
            foreach (string start in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(Source()) })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "stubs", "GameServer")) && Directory.Exists(Path.Combine(d.FullName, data)))
                        return Path.Combine(d.FullName, data);
            return data;
        }

        static string Source([CallerFilePath] string path = "") { return path; }
    }
}
