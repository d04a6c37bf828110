// The host's session: starts the game the way Unity would and runs the commands
// key NAME, click PATH, type PATH TEXT, show [PATH], wait SECONDS and quit, each returning what it printed.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Session
    {
        // Game time run after a key or a click.
        public static float CommandSeconds = 1f;
        // Frames kept to the real clock (tests without a server may turn it off).
        public static bool Paced = true;
        static bool quit;

        public static bool Ended { get { return quit || EngineLoop.QuitRequested; } }

        // Points the game's server addresses at server, the save at dataDir, and loads "start".
        public static void Start(string dataDir, string server)
        {
            EngineLoop.Reset();
            quit = false;
            EngineLoop.PersistentDataPath = Directory.CreateDirectory(dataDir).FullName;
            if (!server.EndsWith("/")) server += "/";
            RequestForPHP.base_url = server;
            RequestForPHP.get_announcement = server + "api/getannounce";
            // The tjltTV channel sends its requests through a proxy: here, the server itself.
            RequestForPHP.proxy_host = new Uri(server).Host;
            RequestForPHP.proxy_port = new Uri(server).Port;
            Scenes.Register();
            EngineLoop.LoadScene("start");
        }

        public static string Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(arg, true, out key)) return "no key " + arg + "\n";
                    EngineLoop.PressKey(key);
                    Wait(CommandSeconds);
                    return "";
                case "click":
                    GameObject target = EngineLoop.Find(arg);
                    if (target == null) return "no object " + arg + "\n";
                    EngineLoop.Click(target);
                    Wait(CommandSeconds);
                    return "";
                case "type":
                    // TEXT is the last word; a PATH alone empties the field
                    int cut = arg.LastIndexOf(' ');
                    GameObject field = EngineLoop.Find(arg);
                    string text = "";
                    if (field == null && cut >= 0)
                    {
                        field = EngineLoop.Find(arg.Substring(0, cut));
                        text = arg.Substring(cut + 1);
                    }
                    if (field == null) return "no object " + arg + "\n";
                    field.GetComponent<UIInput>().value = text;
                    Wait(CommandSeconds);
                    return "";
                case "show":
                    return Show(arg);
                case "wait":
                    float seconds;
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "no time " + arg + "\n";
                    Wait(seconds);
                    return "";
                case "quit":
                    quit = true;
                    return "";
            }
            return "unknown command " + words[0] + "\n";
        }

        // Runs frames at the fixed step for that much game time (at time scale 1), or until the game
        // quits; Paced keeps them to the real clock, so that the server's replies come in as they would.
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / EngineLoop.FixedStep);
            Stopwatch clock = Stopwatch.StartNew();
            for (int i = 0; i < frames && !Ended; i++)
            {
                EngineLoop.Frame();
                int ahead = (int)((i + 1) * EngineLoop.FixedStep * 1000 - clock.ElapsedMilliseconds);
                if (Paced && ahead > 0) Thread.Sleep(ahead);
            }
        }

        // The active objects under path (or all roots) as an indented tree with label texts and sprite names.
        public static string Show(string path)
        {
            var sb = new StringBuilder();
            if (path.Length == 0)
            {
                foreach (GameObject g in EngineLoop.Roots) if (g.activeSelf) Print(sb, g, 0);
                return sb.ToString();
            }
            GameObject top = EngineLoop.Find(path);
            if (top == null) return "no object " + path + "\n";
            if (!top.activeInHierarchy) return path + " (inactive)\n";
            Print(sb, top, 0);
            return sb.ToString();
        }

        static void Print(StringBuilder sb, GameObject g, int depth)
        {
            sb.Append(' ', depth * 2).Append(g.name);
            // GetComponent would give a blank object the component it lacks; this looks only.
            UILabel label = g.GetComponentInParent<UILabel>();
            if (label != null && label.gameObject == g) sb.Append(" \"").Append(label.text).Append('"');
            UISprite sprite = g.GetComponentInParent<UISprite>();
            if (sprite != null && sprite.gameObject == g) sb.Append(" [").Append(sprite.spriteName).Append(']');
            sb.Append('\n');
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf) Print(sb, child.gameObject, depth + 1);
        }
    }
}
