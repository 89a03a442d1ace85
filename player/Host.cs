// The host: starts the engine stand-in and the server stand-ins on a data folder, runs frames and the typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using GameServer;
using TELRINIA.Utility;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Runs the client in-process. Start resets engine and static state, starts both servers and
    /// loads Boot. Exec parses one typed line, drives frames, clicks or calls, and returns what was
    /// printed meanwhile.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Every line printed since the last Start, from engine, servers and commands. Host's own
        /// accesses hold lock(Output).
        /// </summary>
        public static List<string> Output = new List<string>();
        public static SfsServer Sfs;
        public static HttpServer Http;
        public static bool Echo;    // also write every line to stdout as it comes
        /// <summary>
        /// Buffer of the command running in Exec. It is null between commands, so lines logged then
        /// land only in Output and stdout.
        /// </summary>
        static StringBuilder current;

        /// <summary>
        /// Writes one line to Output, to the current command's buffer if any, and to stdout when
        /// Echo is set, all under one lock.
        /// </summary>
        static void Print(string line)
        {
            lock (Output)
            {
                Output.Add(line);
                current?.AppendLine(line);
                if (Echo) Console.WriteLine(line);
            }
        }

        // Settings (PlayerPrefs) are kept in prefsFolder across starts, as a device keeps them; without it, in a fresh folder.
        public static void Start(string dataFolder, string prefsFolder = null)
        {
            // Servers from a previous Start are stopped before the engine and statics are reset.
            Sfs?.Stop();
            Http?.Stop();
            Engine.Reset();
            // Static fields return to their first-run values before any client code runs again.
            ResetStatics(typeof(ModalPanel).Assembly);
            lock (Output) Output.Clear();
            // Engine and server logs go through Print, so they appear in Exec's result.
            Engine.Log = Print;
            SfsServer.Log = Print;
            HttpServer.Log = Print;
            // Without a folder, each start gets a new temp folder: "N" formats the GUID as 32 hex
            // digits, so no settings carry over.
            Engine.PrefsFolder = prefsFolder ?? Path.Combine(Path.GetTempPath(), "player-prefs-" + Guid.NewGuid().ToString("N"));
            Sfs = new SfsServer(dataFolder, Config.SFS_DEFAULT_HOST, Config.SFS_DEFAULT_TCP_PORT);
            Http = new HttpServer(dataFolder, Config.HTTP_PORT);
            Http.Start();
            // Scenes must be registered before "Boot" is loaded by name.
            Scenes.Register();
            SceneManager.LoadScene("Boot");
        }

        // Each start is a fresh run of the client, as a new play session: its static fields get their first values again.
        static List<(FieldInfo, object)> statics;

        /// <summary>
        /// The first call forces each non-generic type's static constructor, then snapshots copies
        /// of the static fields that can be set, skipping const and readonly ones. Every call then
        /// writes fresh copies back.
        /// </summary>
        static void ResetStatics(Assembly asm)
        {
            if (statics == null)
            {
                statics = new List<(FieldInfo, object)>();
                foreach (Type t in asm.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) statics.Add((f, Copy(f.GetValue(null), asm)));
                }
            }
            // Copied again on each restore, so running code changes copies rather than the
            // snapshot's arrays, lists and client objects.
            foreach (var (f, v) in statics) f.SetValue(null, Copy(v, asm));
        }

        // Deep copy of the client's own data (arrays, lists, its classes); other values are kept.
        static object Copy(object v, Assembly asm)
        {
            // Strings, delegates, engine objects, primitives and enums are shared as they are.
            if (v == null || v is string || v is Delegate || v is UnityEngine.Object || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Array a)
            {
                // Clone keeps the array's type and length, and the elements are then copied
                // deeply.
                var r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(Copy(a.GetValue(i), asm), i);
                return r;
            }
            Type t = v.GetType();
            // Generic lists are rebuilt through their parameterless constructor with copied items.
            if (v is IList l && t.IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object x in l) r.Add(Copy(x, asm));
                return r;
            }
            // Types from other assemblies, and value types, are returned unchanged.
            if (t.Assembly != asm || !t.IsClass) return v;
            // Created without running a constructor. Then every declared field up the base chain,
            // private ones included, is copied.
            object c = RuntimeHelpers.GetUninitializedObject(t);
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(c, Copy(f.GetValue(v), asm));
            return c;
        }

        // Runs one typed command (see README) and returns what it printed.
        public static string Exec(string line)
        {
            // While Command runs, current points at this buffer. Errors are printed before current
            // is cleared, so the caller gets them as text, not as an exception.
            var sb = new StringBuilder();
            lock (Output) current = sb;
            try { Command(line.Trim()); }
            catch (Exception e) { Error(e); }
            finally { lock (Output) current = null; }
            return sb.ToString();
        }

        /// <summary>
        /// Unwraps the wrappers added by reflection Invoke, so the printed type and message are the
        /// method's own.
        /// </summary>
        static void Error(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Print(e.GetType().Name + ": " + e.Message);
        }

        static void Command(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Rest(n) gives the text after the first n words with inner spacing kept. For "pref
            // KEY hello  world", Rest(2) skips "pref" and "KEY" and returns "hello  world".
            string Rest(int n) { string s = line; for (int i = 0; i < n; i++) s = s.Substring(s.IndexOf(w[i], StringComparison.Ordinal) + w[i].Length); return s.Trim(); }
            switch (w[0])
            {
                case "run":
                    float secs = float.Parse(w[1], CultureInfo.InvariantCulture);
                    // Seconds over FrameTime, rounded up after taking off 0.001, so a quotient a
                    // hair above a whole number adds no frame. 30.0000004 runs 30 frames, 30.2
                    // runs 31, and zero or negative runs none.
                    for (int n = (int)Math.Ceiling(secs / Engine.FrameTime - 1e-3); n > 0; n--)
                    {
                        // A failing frame is printed and the next frame still runs.
                        try { Engine.Frame(); }
                        catch (Exception e) { Error(e); }
                    }
                    break;
                // Each word after the method name is one argument.
                case "call": Call(Need(w[1]), w[2], w.Skip(3).ToArray()); break;
                case "click":   // a Button's onClick, or a Toggle flipped
                    GameObject b = Need(w[1]);
                    Button btn = b.GetComponent<Button>();
                    Toggle tog = b.GetComponent<Toggle>();
                    // A Button takes precedence over a Toggle on the same object.
                    Selectable sel = btn ? btn : (Selectable)tog;
                    if (!sel) throw new ArgumentException("no Button or Toggle on " + w[1]);
                    // An inactive or non-interactable control is reported instead of triggered.
                    if (!b.activeInHierarchy || !sel.interactable) Print("button not clickable: " + w[1]);
                    else if (btn) btn.onClick.Invoke();
                    else tog.isOn = !tog.isOn;
                    break;
                case "type":
                    InputField f = Need(w[1]).GetComponent<InputField>();
                    if (!f) throw new ArgumentException("no InputField on " + w[1]);
                    // The field is focused before its text is set. The text is the rest of the
                    // line, spaces included.
                    f.Select();
                    f.ActivateInputField();
                    f.text = Rest(2);
                    break;
                case "blur": EventSystem.current.SetSelectedGameObject(null); break;
                case "keyboard": Engine.KeyboardHeight = int.Parse(w[1]); break;
                case "pref":   // a setting the device kept (e.g. an account login); "pref int KEY N" for a number (PlayNow)
                    // "pref int KEY N" stores an int. Any other form stores the text after the key
                    // as a string.
                    if (w[1] == "int") PlayerPrefs.SetInt(w[2], int.Parse(w[3]));
                    else PlayerPrefs.SetString(w[1], Rest(2));
                    break;
                case "push":
                    // "push event NAME data" goes to PushEvent. Otherwise the first word names the
                    // message and the rest is its data.
                    if (w[1] == "event") Sfs.PushEvent(w[2], Rest(3));
                    else Sfs.Push(w[1], Rest(2));
                    break;
                case "load": SceneManager.LoadScene(w[1]); break;   // a registered scene by name (the card-table lobby "Lobby")
                case "mouse": Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0); break;
                case "show":
                    // With a path, the subtree is printed indented two spaces per level. Without
                    // one, there is one line per scene root.
                    if (w.Length > 1) Show(Need(w[1]), 0);
                    else foreach (GameObject r in Engine.Roots) Print(Line(r));
                    break;
                default: Print("unknown command: " + w[0]); break;
            }
        }

        /// <summary>
        /// A miss throws, and Exec prints it as an error line.
        /// </summary>
        static GameObject Need(string path)
        {
            GameObject g = Engine.Find(path);
            if (!g) throw new ArgumentException("no object " + path);
            return g;
        }

        // A public method of a component on the object, chosen by name and argument count; "Type.Method" names the component.
        static void Call(GameObject g, string name, string[] args)
        {
            // "A.M" restricts the search to components whose simple type name is "A". Without a
            // dot, LastIndexOf gives -1, so the whole text is the method name.
            string type = name.Contains('.') ? name.Substring(0, name.LastIndexOf('.')) : null;
            name = name.Substring(name.LastIndexOf('.') + 1);
            // The object's components, then the GameObject itself (SetActive, as an editor-wired button can call)
            foreach (object c in g.GetComponents<Component>().Cast<object>().Append(g).Where(c => type == null || c.GetType().Name == type))
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == name))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    // The argument count must lie between the required and total parameter counts.
                    if (args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional)) continue;
                    object[] vals = ps.Select((p, i) => i < args.Length ? Arg(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                    // DBNull.Value marks an argument that did not convert, so this overload is
                    // skipped.
                    if (vals.Contains(DBNull.Value)) continue;
                    object r = m.Invoke(c, vals);
                    // An IEnumerator from a MonoBehaviour starts as a coroutine, and other
                    // non-void results are printed. The first usable overload ends the search.
                    if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                    else if (m.ReturnType != typeof(void)) Print("=> " + (r ?? "null"));
                    return;
                }
            Print("no method " + name + "/" + args.Length + " on " + g.name);
        }

        static object Arg(string s, Type t)
        {
            // "@path" passes the object, or its first component of the parameter type.
            if (s.StartsWith("@"))
            {
                GameObject g = Need(s.Substring(1));
                return t == typeof(GameObject) ? g : (object)g.GetComponents<Component>().FirstOrDefault(t.IsInstanceOfType) ?? DBNull.Value;
            }
            try
            {
                if (t == typeof(string) || t == typeof(object)) return s;
                // Wrapped as {"a":...} to parse an array. The array must be one word because the
                // line is split on spaces.
                if (t == typeof(Sfs2X.Entities.Data.ISFSArray)) return Sfs2X.Entities.Data.SFSObject.FromJson("{\"a\":" + s + "}").GetSFSArray("a");   // JSON without spaces
                if (t == typeof(bool)) return bool.Parse(s);
                if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            }
            catch (FormatException) { }
            // Unsupported types and unparsable words come back as DBNull.Value.
            return DBNull.Value;
        }

        /// <summary>
        /// Depth-first, each parent before its children, in sibling order.
        /// </summary>
        static void Show(GameObject g, int depth)
        {
            Print(new string(' ', depth * 2) + Line(g));
            foreach (Transform t in g.transform) Show(t.gameObject, depth + 1);
        }

        /// <summary>
        /// One-line summary: name, " [off]" if itself inactive, non-default tag, scale and
        /// position, then Text, InputField, Image and disabled-Button details. Example: Title [off]
        /// Text="Hi".
        /// </summary>
        static string Line(GameObject g)
        {
            var sb = new StringBuilder(g.name);
            if (!g.activeSelf) sb.Append(" [off]");
            if (g.tag != "Untagged") sb.Append(" #" + g.tag);
            Vector3 sc = g.transform.localScale, lp = g.transform.localPosition;
            // Printed when x or y differs from 1, showing x alone.
            if (sc.x != 1 || sc.y != 1) sb.Append(" scale=" + sc.x.ToString("0.##", CultureInfo.InvariantCulture));
            // At most one decimal, e.g. " at=(12.5, -3)".
            if (lp.x != 0 || lp.y != 0) sb.Append(string.Format(CultureInfo.InvariantCulture, " at=({0:0.#}, {1:0.#})", lp.x, lp.y));
            foreach (Component c in g.GetComponents<Component>())
            {
                // Newlines are escaped so the summary stays on one line.
                if (c is Text t) sb.Append(" Text=\"" + t.text.Replace("\n", "\\n") + "\"");
                else if (c is InputField f) sb.Append(" Input=\"" + f.text + "\"" + (f.isFocused ? " focused" : ""));
                else if (c is Image i) sb.Append(" Image(" + (i.sprite ? i.sprite.name : "-") + (i.fillAmount < 1 ? " fill=" + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + ")");
                else if (c is Button b && !b.interactable) sb.Append(" Button(disabled)");
            }
            return sb.ToString();
        }
    }
}
