// Stand-in for UnityEngine (Unity engine): EngineLoop, the host's driver (frames, scenes, input, settings), and the MonoBehaviour lifecycle
/*
 * EngineLoop is what a host calls to play Unity's part:
 *   RegisterScene(string name, Action build)  the builder that SceneManager.LoadScene*(name) runs; the roots it makes
 *                                            belong to that scene; Awake/OnEnable run once it returns
 *   LoadScene(string name)                   a single load now: destroys the roots not kept by DontDestroyOnLoad, builds
 *   Frame()                                  one frame: time += FixedStep * timeScale, pending scene loads, Start,
 *                                            FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end-of-frame
 *                                            coroutines, then the Destroy queue; injected keys/axes are cleared after it
 *   PressKey(KeyCode key)                    key is down in the next frame (GetKeyDown, GetKey), up in the one after
 *   SetAxis(string axis, float value)        Input.GetAxis/GetAxisRaw(axis) in the next frame
 *   Click(GameObject go)                     go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver), unless
 *                                            go's collider is off
 *   Roots                                    the live root GameObjects
 *   Find(string path)                        "a/b/c" from the roots; null when absent (makes no blanks)
 *   FixedStep, PersistentDataPath, StreamingAssetsPath   settings (Application reads the paths)
 *   QuitRequested                            set by Application.Quit
 *   Unwired                                  "Type.field" of object fields the scenes leave empty (optional links):
 *                                            a blank object does not fill them
 *   Errors                                   exceptions the game's callbacks threw (also logged, as Unity does)
 *   Reset()                                  destroys everything; time 0; clears scenes, keys, loads, caches (for tests)
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FixedStep = 1f / 30f;
        public static string PersistentDataPath = Path.GetFullPath("gamedata");
        public static string StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static bool QuitRequested;
        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly HashSet<string> Unwired = new HashSet<string>();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static string activeScene = "", building;
        internal static int suspend, filling, frameCount;
        internal static double time, unscaledTime;
        internal static float deltaTime;
        static double fixedTime;

        internal static string ActiveScene { get { return building ?? activeScene; } }
        public static IList<GameObject> Roots { get { return roots.AsReadOnly(); } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void LoadScene(string name) { LoadScene(name, false); }
        public static void PressKey(KeyCode key) { Input.pending.Add(key); }
        public static void SetAxis(string axis, float value) { Input.pendingAxes[axis] = value; }
        public static void Click(GameObject go)
        {
            // as NGUI, no click reaches an object whose collider is off
            if (go.Get(typeof(Collider)) is Collider c && !c.enabled) return;
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject g in roots)
            {
                if (g.name != parts[0]) continue;
                if (parts.Length == 1) return g;
                Transform t = g.transform.Lookup(parts[1], false);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static void Frame()
        {
            frameCount++;
            unscaledTime += FixedStep;
            deltaTime = FixedStep * Time.timeScale;
            time += deltaTime;
            Input.NextFrame();
            foreach (AsyncOperation op in loads.ToArray())
            {
                op.progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                loads.Remove(op);
                op.activate();
                op.progress = 1f;
                op.isDone = true;
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.on && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            fixedTime += deltaTime;
            while (FixedStep > 0 && fixedTime >= FixedStep - 1e-7)
            {
                fixedTime -= FixedStep;
                Each("FixedUpdate");
                Resume(Coroutine.Phase.Fixed);
            }
            Each("Update");
            Resume(Coroutine.Phase.Update);
            Each("LateUpdate");
            Each("OnGUI");
            Resume(Coroutine.Phase.EndOfFrame);
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= time + 1e-7) { destroyQueue.Remove(d); Object.DestroyImmediate(d.Key); }
            routines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyTree(g, true);
            roots.Clear(); behaviours.Clear(); routines.Clear(); destroyQueue.Clear(); loads.Clear(); scenes.Clear();
            Resources.cache.Clear();
            Input.pending.Clear(); Input.pendingAxes.Clear(); Input.NextFrame(); Input.EndFrame();
            time = unscaledTime = fixedTime = 0; deltaTime = 0; frameCount = 0; Time.timeScale = 1f;
            activeScene = ""; building = null; suspend = filling = 0;
            QuitRequested = false;
            Errors.Clear();
        }

        internal static void LoadScene(string name, bool additive)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            if (!additive)
            {
                foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyTree(g, true);
                activeScene = name;
            }
            string outer = building;
            building = name;
            suspend++;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { suspend--; building = outer; }
            foreach (GameObject g in roots.ToArray()) Sync(g);
        }

        internal static AsyncOperation LoadSceneAsync(string name, bool additive)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return null;
            }
            var op = new AsyncOperation { activate = () => LoadScene(name, additive) };
            loads.Add(op);
            return op;
        }

        internal static bool UnloadScene(string name)
        {
            bool any = false;
            foreach (GameObject g in roots.ToArray())
                if (g.scene == name && !g.keep) { DestroyTree(g, true); any = true; }
            return any;
        }

        // Brings every MonoBehaviour under g in line with its activity: Awake on first activity,
        // OnEnable/OnDisable on changes; deactivation stops the object's coroutines.
        internal static void Sync(GameObject g)
        {
            if (suspend > 0 || g.destroyed) return;
            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
            foreach (Transform t in g.transform.children.ToArray()) Sync(t.go);
        }

        internal static void Sync(MonoBehaviour mb)
        {
            if (suspend > 0 || mb.destroyed) return;
            if (mb.go.activeInHierarchy && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.go.activeInHierarchy) mb.StopAllCoroutines();
            bool want = mb.isEnabled && !mb.destroyed && mb.go.activeInHierarchy;
            if (want == mb.on) return;
            mb.on = want;
            Call(mb, want ? "OnEnable" : "OnDisable");
        }

        internal static void DestroyTree(GameObject g, bool top)
        {
            if (g.destroyed) return;
            if (top)
            {
                if (g.transform.parent is null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
            }
            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Kill(mb);
            foreach (Transform t in g.transform.children.ToArray()) DestroyTree(t.go, false);
            foreach (Component c in g.comps) c.destroyed = true;
            g.destroyed = true;
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb) Kill(mb);
            c.go.comps.Remove(c);
            c.destroyed = true;
        }

        static void Kill(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (mb.on) { mb.on = false; Call(mb, "OnDisable"); }
            mb.StopAllCoroutines();
            if (mb.awoken) Call(mb, "OnDestroy");
            mb.destroyed = true;
        }

        // Unity's serializer leaves no public array, list or string null; on a blank object the
        // scene or prefab would have set the GameObject/Transform/component fields too (links to
        // another component of the same kind are scene wiring, left null).
        internal static void InitFields(Component c)
        {
            bool fill = c.go.blank && filling == 0;
            filling++;
            try
            {
                foreach (FieldInfo f in Object.Fields(c.GetType()))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    Type t = f.FieldType;
                    object v = null;
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (!fill || t.IsInstanceOfType(c) || Unwired.Contains(c.GetType().Name + "." + f.Name)) continue;
                    else if (t == typeof(GameObject)) v = c.transform.Find(f.Name).gameObject;
                    else if (t == typeof(Transform)) v = c.transform.Find(f.Name);
                    else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) v = c.transform.Find(f.Name).gameObject.GetComponent(t);
                    if (v != null) f.SetValue(c, v);
                }
            }
            finally { filling--; }
        }

        // Calls a message method found by name on the object's behaviours (any access level,
        // none or one parameter). Inactive objects get no messages.
        internal static bool Message(GameObject g, string name, object arg)
        {
            if (!g.activeInHierarchy) return false;
            bool found = false;
            foreach (Component c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo[] m = Lookup(mb.GetType(), name);
                MethodInfo use = arg != null && m[1] != null ? m[1] : m[0] ?? m[1];
                if (use == null) continue;
                found = true;
                Invoke(mb, use, use.GetParameters().Length == 0 ? null : new[] { arg });
            }
            return found;
        }

        static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Lookup(mb.GetType(), name)[0];
            return m == null ? null : Invoke(mb, m, null);
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return null;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        // [0]: the method without parameters, [1]: the one with one parameter; the most derived wins.
        static MethodInfo[] Lookup(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            found = new MethodInfo[2];
            for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && n < 2 && !m.IsGenericMethod && found[n] == null) found[n] = m;
                }
            methods[(type, name)] = found;
            return found;
        }

        static void Each(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.on && !mb.destroyed && Lookup(mb.GetType(), name)[0] != null) Call(mb, name);
        }

        static void Resume(Coroutine.Phase phase)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.phase != phase) continue;
                if (phase == Coroutine.Phase.Update && (c.frame == frameCount || c.resumeAt > time + 1e-7 || (c.ready != null && !c.ready()))) continue;
                c.Step();
            }
        }
    }
}
