// Test support: a data folder for the server stand-ins (the sample plus the test's own files), and the player's host.
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using Player;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        static readonly string Sample = FindSample();

        // The sample beside this source file's folder (the build output may live elsewhere).
        static string FindSample([CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(source)), "stubs", "GameServer", "data");
        }

        // A copy of the sample data folder with the given files (path relative to the folder, content) written over it.
        public static string Data(params (string path, string content)[] files)
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
            foreach (string f in Directory.GetFiles(Sample, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(dir, Path.GetRelativePath(Sample, f));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            foreach (var (path, content) in files)
            {
                string to = Path.Combine(dir, path);
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.WriteAllText(to, content);
            }
            return dir;
        }

        // The data folder with one LOGIN param set to the JSON value.
        public static string WithLogin(string dir, string key, string json)
        {
            string f = Path.Combine(dir, "sfs/LOGIN.json");
            JsonNode login = JsonNode.Parse(File.ReadAllText(f));
            login["params"][key] = JsonNode.Parse(json);
            File.WriteAllText(f, login.ToJsonString());
            return dir;
        }

        // Starts the client on the data folder and runs the boot scene until the HUD is there.
        public static void Boot(string data = null)
        {
            Host.Start(data ?? Data());
            Run("run 5");
        }

        // Boot, then the guest login to the home screen "Games".
        public static void Home(string data = null)
        {
            Boot(data);
            Run("call HUDCanvas/LogIn PlayNow_Onclick");
            Run("run 5");
        }

        public static string Run(string command) { return Host.Exec(command); }

        // The message dialog's box, and its message text.
        public const string Box = "HUDCanvas/ModalPanel/modalPanelObject/Box/";
        public static string Alert => Txt(Box + "alertText");

        public static string Txt(string path) { return Get<UnityEngine.UI.Text>(path).text; }

        public static bool On(string path) { return Find(path).activeInHierarchy; }

        // How many times the client sent the SFS command.
        public static int Sent(string cmd) { return Host.Sfs.Requests.Count(r => r.Cmd == cmd); }

        public static GameObject Find(string path) { return Engine.Find(path); }

        public static T Get<T>(string path) where T : Component { return Engine.Find(path).GetComponent<T>(); }

        // Whether a printed line contains the text (requests, Debug.Log, OpenURL).
        public static bool Printed(string text) { lock (Host.Output) return Host.Output.Any(l => l.Contains(text)); }
    }
}
