// Stand-in for the Unity engine (part: the frame loop, messages, scenes, registrations, Time, SceneManager, Resources), not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Host API for the player and the tests; not part of Unity.
    public static class Engine
    {
        public static Action<string> Log = Console.WriteLine;
        public static float FrameTime = 0.02f;
        public static string PrefsFolder = Path.Combine(Path.GetTempPath(), "unity-standin-prefs");
        public static int KeyboardHeight;
        public static string ActiveScene { get; private set; }
        public static IEnumerable<GameObject> Roots { get { return roots.Select(t => t.go).ToList(); } }

        internal static readonly List<Transform> roots = new List<Transform>(), assetRoots = new List<Transform>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour, string, float)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<AsyncOperation> sceneOps = new List<AsyncOperation>();
        internal static readonly List<(Task, Action)> web = new List<(Task, Action)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, List<(string, Object)>> bundleAssets = new Dictionary<string, List<(string, Object)>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int assetBuilding, sceneBuilding, quiet, frameCount;
        static bool inFrame;
        static string pendingScene;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        internal static string SceneAt(int index) { return index >= 0 && index < scenes.Count ? scenes.Keys.ElementAt(index) : string.Empty; }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
        public static void RegisterBundleAsset(string bundle, string assetName, Object asset)
        {
            if (!bundleAssets.TryGetValue(bundle, out var l)) bundleAssets[bundle] = l = new List<(string, Object)>();
            l.Add((assetName, asset));
        }

        public static GameObject Asset(Func<GameObject> build)
        {
            assetBuilding++;
            try { return build(); }
            finally { assetBuilding--; }
        }

        public static GameObject Find(string path)
        {
            string[] p = path.Split('/');
            IEnumerable<Transform> level = roots;
            Transform hit = null;
            foreach (string s in p)
            {
                // "Name[i]": the i-th object of that name (copies of one prefab share a name).
                int b = s.EndsWith("]") ? s.LastIndexOf('[') : -1, k;
                if (b > 0 && int.TryParse(s.Substring(b + 1, s.Length - b - 2), out k))
                    hit = level.Where(t => t.go.objName == s.Substring(0, b) || t.go.objName == s.Substring(0, b) + "(Clone)").ElementAtOrDefault(k);
                else
                    hit = level.FirstOrDefault(t => t.go.objName == s) ?? level.FirstOrDefault(t => t.go.objName == s + "(Clone)");
                if (hit is null) return null;
                level = hit.kids;
            }
            return hit?.go;
        }

        public static void Reset()
        {
            foreach (Component c in LiveComponents()) Send(c, "OnApplicationQuit");
            foreach (Transform t in roots.Concat(assetRoots).ToList()) Kill(t.go);
            roots.Clear(); assetRoots.Clear(); toDestroy.Clear(); coroutines.Clear(); invokes.Clear(); sceneOps.Clear(); web.Clear();
            resources.Clear(); bundleAssets.Clear(); scenes.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Caching.cached.Clear();
            PlayerPrefs.data = null;
            UI.InputField.focused = null;
            Input.mousePosition = Vector3.zero;
            Time.time = Time.levelLoadTime = 0; Time.timeScale = 1; Time.deltaTime = FrameTime;
            frameCount = 0; ActiveScene = null; pendingScene = null; inFrame = false;
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.comps) c.destroyed = true;
            foreach (Transform t in g.tr.kids) Kill(t.go);
        }

        public static void Frame()
        {
            DestroyQueued();   // a host command's Destroy ends with the frame it stands for, before this one
            WaitWeb();
            inFrame = true;
            try { Step(); }
            finally { inFrame = false; }
        }

        static void Step()
        {
            frameCount++;
            Time.fixedDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Start of new components, as in Unity before any FixedUpdate of the frame, and again before Update.
            void Starts()
            {
                foreach (Component c in LiveComponents())
                    if (c.on && !c.started && !c.destroyed) { c.started = true; if (Send(c, "Start") is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e); }
            }
            Starts();
            // Exactly one FixedUpdate per frame while timeScale is above zero; Unity runs it as
            // many times as fixed steps fit into the elapsed time, which can be zero or several in
            // one frame.
            if (Time.timeScale > 0) foreach (Component c in LiveComponents()) if (c.on && c.started && !c.destroyed) Send(c, "FixedUpdate");
            Starts();
            foreach (Component c in LiveComponents()) if (c.on && c.started && !c.destroyed) Send(c, "Update");
            foreach (Coroutine c in coroutines.ToList()) if (!c.done && c.Ready) c.Step();
            coroutines.RemoveAll(c => c.done);
            // This stub sends no LateUpdate; Unity sends it after Update and after coroutines
            // resumed from yield null.
            foreach (var i in invokes.Where(i => i.Item3 <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(i);
                if (i.Item1) Send(i.Item1, i.Item2);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            DestroyQueued();
            foreach (AsyncOperation op in sceneOps.ToList())
            {
                if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation) { sceneOps.Remove(op); LoadScene(op.scene); op.progress = 1; op.isDone = true; }
            }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        static void DestroyQueued()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        // Web results are handed over at frame start, so a run gives the same result every time.
        static void WaitWeb()
        {
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            while (web.Count > 0)
            {
                var (task, done) = web[0];
                TimeSpan left = end - DateTime.UtcNow;
                if (!task.IsCompleted && !((IAsyncResult)task).AsyncWaitHandle.WaitOne(left > TimeSpan.Zero ? left : TimeSpan.Zero)) return;
                web.RemoveAt(0);
                done();
            }
        }

        internal static void RequestScene(string name)
        {
            if (inFrame) pendingScene = name;
            else LoadScene(name);
        }

        static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build) && !scenes.TryGetValue(Path.GetFileNameWithoutExtension(name), out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (Transform t in roots.ToList()) if (!t.go.kept) DestroyNow(t.go);
            ActiveScene = scenes.ContainsKey(name) ? name : Path.GetFileNameWithoutExtension(name);
            Time.levelLoadTime = Time.time;
            sceneBuilding++;
            try { build(); }
            finally { sceneBuilding--; }
            foreach (Transform t in roots.ToList()) Refresh(t.go);
        }

        // Calls Awake/OnEnable/OnDisable so every component matches its object's active state.
        internal static void Refresh(GameObject g)
        {
            if (quiet > 0 || sceneBuilding > 0 || g.destroyed || !g.IsLive) return;
            foreach (GameObject o in Tree(g))
                foreach (Component c in o.comps.ToList())
                {
                    if (c.destroyed || c.busy || o.destroyed || o.dying) continue;
                    if (o.activeInHierarchy && !c.awoken) { c.awoken = c.busy = true; Send(c, "Awake"); c.busy = false; }
                    bool en = o.activeInHierarchy && !c.destroyed && (!(c is Behaviour b) || b.en);
                    if (en && !c.on) { c.on = true; Send(c, "OnEnable"); }
                    else if (!en && c.on) { c.on = false; Send(c, "OnDisable"); }
                    if (!o.activeInHierarchy) StopCoroutines(c);
                }
        }

        static void StopCoroutines(Component c) { foreach (Coroutine r in coroutines) if (r.owner == (object)c) r.done = true; }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var all = Tree(g);
                foreach (GameObject x in all) x.dying = true;
                foreach (GameObject x in all) foreach (Component c in x.comps) if (c.on) { c.on = false; Send(c, "OnDisable"); }
                foreach (GameObject x in all) foreach (Component c in x.comps) if (c.awoken) Send(c, "OnDestroy");
                g.tr.Siblings.Remove(g.tr);
                foreach (GameObject x in all) Kill(x);
            }
            else if (o is Component c && !(c is Transform))
            {
                c.busy = true;
                if (c.on) { c.on = false; Send(c, "OnDisable"); }
                if (c.awoken) Send(c, "OnDestroy");
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
            foreach (Coroutine r in coroutines) if (r.owner.destroyed) r.done = true;
            invokes.RemoveAll(i => i.Item1.destroyed);
        }

        // g and everything under it, in tree order.
        internal static List<GameObject> Tree(GameObject g)
        {
            var l = new List<GameObject>();
            void Add(GameObject x) { l.Add(x); foreach (Transform t in x.tr.kids) Add(t.go); }
            Add(g);
            return l;
        }

        // Objects (or their components) in tree order, skipping inactive ones and what is under them.
        static void AddActive(GameObject g, List<Object> l, bool components)
        {
            if (!g.activeSelf || g.destroyed) return;
            if (!components) l.Add(g);
            else foreach (Component c in g.comps) if (!c.destroyed) l.Add(c);
            foreach (Transform t in g.tr.kids) AddActive(t.go, l, components);
        }

        // Components on g and its children that are active in the hierarchy.
        internal static List<Object> Components(GameObject g)
        {
            var l = new List<Object>();
            if (g.tr.par is null || g.tr.par.go.activeInHierarchy) AddActive(g, l, true);
            return l;
        }

        // Active objects of the scene (not assets), or their components.
        internal static List<Object> LiveObjects(bool components)
        {
            var l = new List<Object>();
            foreach (Transform r in roots.ToList()) AddActive(r.go, l, components);
            return l;
        }

        static List<Component> LiveComponents() { return LiveObjects(true).OfType<MonoBehaviour>().ToList<Component>(); }

        // Calls a message method (any access, no parameters) if the component's class has one.
        internal static object Send(Component c, string message)
        {
            if (!(c is MonoBehaviour)) return null;
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            string[] stack = (e.StackTrace ?? "").Split('\n');
            Log(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", stack.Take(4)).TrimEnd());
        }

        internal static T Lazy<T>(string name, string tag) where T : Component
        {
            foreach (Object o in LiveObjects(true)) if (o is T t && (tag == null || t.go.tag == tag)) return t;
            var g = new GameObject(name);
            if (tag != null) g.tag = tag;
            return g.AddComponent<T>();
        }
    }

    public static class Time
    {
        internal static float levelLoadTime;
        public static float deltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// Scripts cannot set this here, unlike Unity, where it is writable; Engine.Frame
        /// overwrites it with Engine.FrameTime each frame.
        /// </summary>
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return As<T>(Load(path)); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Engine.resources.Where(kv => kv.Key == path || kv.Key.StartsWith(path + "/")).Select(kv => As<T>(kv.Value)).Where(x => !(x is null)).ToArray();
        }
        internal static T As<T>(Object o) where T : Object
        {
            if (o is T t) return t;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(object)g.GetComponent(typeof(T));
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Engine.sceneOps.Add(op);
            return op;
        }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
    }

    public struct Scene { public string name { get; internal set; } }

    // The build index is the order the host registered the scenes in; a scene's path is its name.
    public static class SceneUtility
    {
        /// <summary>
        /// Unity returns the scene's asset path, folders and .unity extension included; this stub
        /// returns the bare registered name.
        /// </summary>
        public static string GetScenePathByBuildIndex(int buildIndex) { return Engine.SceneAt(buildIndex); }
    }
}
