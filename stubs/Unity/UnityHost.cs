// Stands in for Unity's player loop: frames, the component lifecycle, messages by name, the end-of-frame Destroy and level load; the host's and tests' handle on the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int frame;
        internal static double now;
        internal static object pendingLevel;   // an int index or a scene name

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;   // below 0: once
        }

        public static bool HasQuit { get; internal set; }
        public static int ExceptionCount { get; set; }
        public static List<string> Exceptions { get; } = new List<string>();
        public static string DataFolder { get { return Application.persistentDataPath; } }
        public static IEnumerable<GameObject> Roots { get { return live.Where(g => g.transform.parentT is null).ToList(); } }

        /// <summary>Drops every live object and all engine state; parsed scenes stay. Only OnDisable runs, so
        /// a behaviour unhooks itself from static events (billing) as when the player ends.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Roots) if (g.activeSelf) Deactivated(g);
            foreach (GameObject g in live) MarkDestroyed(g);
            live.Clear(); destroyQueue.Clear(); routines.Clear(); invokes.Clear(); keys.Clear(); prefabs.Clear();
            pendingLevel = null; HasQuit = false; ExceptionCount = 0; Exceptions.Clear();
            frame = 0; now = 0; Time.deltaTime = 0f;
            PlayerPrefs.Reload();
        }

        /// <summary>Start for behaviours not yet started, Update, coroutines, Invoke, FixedUpdate, then the
        /// Destroy queue, a pending level load and the key-down state.</summary>
        public static void Frame(float dt = 1f / 30f)
        {
            // Time moves only by the dt given, 1/30 s by default, whatever the wall clock does;
            // Unity's deltaTime is the measured length of the last frame.
            frame++; now += dt; Time.deltaTime = dt;
            List<Behaviour> list = LiveComponents().OfType<Behaviour>().ToList();
            foreach (Behaviour b in list) if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (Behaviour b in list) if (Runs(b) && b.started) Call(b, "Update");
            foreach (Coroutine co in routines.ToArray())
                if (co.owner.destroyed) co.done = true;
                else if (!co.done && co.Ready()) co.Step();
            routines.RemoveAll(co => co.done);
            foreach (Invocation inv in invokes.ToArray())
            {
                while (!inv.owner.destroyed && now >= inv.due - 1e-6 && invokes.Contains(inv))
                {
                    if (!Call(inv.owner, inv.method)) Debug.Log("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    if (inv.rate < 0f) { invokes.Remove(inv); break; }
                    inv.due = inv.rate > 0f ? inv.due + inv.rate : now + 1e-3;
                }
                if (inv.owner.destroyed) invokes.Remove(inv);
            }
            // FixedUpdate is called exactly once a frame here, after Update, coroutines and
            // Invoke; Unity calls it on its fixed timestep, zero or more times a frame, ahead of
            // Update.
            foreach (Behaviour b in list) if (Runs(b) && b.started) Call(b, "FixedUpdate");
            EndOfFrame();
        }

        /// <summary>Frames of 1/30 s until the time has passed or the game quit.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 30f - 1e-3);
            for (int i = 0; i < n && !HasQuit; i++) Frame();
        }

        public static GameObject Find(string path) { return GameObject.Find(path); }

        /// <summary>The message to every behaviour of the active object that has a method of that name.</summary>
        public static void Send(GameObject go, string message, object arg = null)
        {
            if (go == null || !go.activeInHierarchy) return;
            // A message no component has a method for is dropped silently here, unlike
            // GameObject.SendMessage, whose default option logs an error when nothing receives it.
            foreach (Component c in go.comps.ToArray()) if (!c.destroyed) Call(c, message, arg);
        }

        public static void PressKey(KeyCode key) { keys.Add(key); }

        static bool Runs(Behaviour b) { return b.awoken && b.m_enabled && !b.destroyed && b.go.activeInHierarchy; }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in q) DestroyNow(o, true);
            }
            if (pendingLevel != null)
            {
                object level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject g in Roots) DestroyNow(g, true);
                try { BuildScene(level); } catch (Exception e) { Report(e, "LoadLevel"); }
            }
            keys.Clear();
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            return live.ToArray().SelectMany(g => g.comps.ToArray());
        }

        // ---- lifecycle ----

        internal static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.m_enabled && !b.destroyed && b.go.activeInHierarchy) Call(c, "OnEnable");
        }

        /// <summary>The object became active in the hierarchy: Awake for new components, else OnEnable.</summary>
        internal static void Activated(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) return;
                if (!c.awoken) Wake(c);
                else if (c is Behaviour b && b.m_enabled && !b.destroyed) Call(c, "OnEnable");
            }
            foreach (Transform ch in g.transform.children.ToArray()) if (ch.go.activeInHierarchy) Activated(ch.go);
        }

        /// <summary>The object became inactive: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivated(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (c is Behaviour b && b.awoken && b.m_enabled && !b.destroyed) Call(c, "OnDisable");
                foreach (Coroutine co in routines) if (ReferenceEquals(co.owner, c)) co.done = true;
            }
            foreach (Transform ch in g.transform.children.ToArray()) if (ch.go.m_active) Deactivated(ch.go);
        }

        /// <summary>Removes the object (with its children) or component: OnDisable and OnDestroy first.</summary>
        internal static void DestroyNow(Object o, bool callbacks)
        {
            if (o is null || o.destroyed) return;
            if (o is Component c && !(c is Transform))
            {
                if (callbacks && c.awoken)
                {
                    if (c is Behaviour b && b.m_enabled && c.go.activeInHierarchy) Call(c, "OnDisable");
                    Call(c, "OnDestroy");
                }
                c.destroyed = true;
                c.go.comps.Remove(c);
                return;
            }
            GameObject g = o as GameObject ?? ((Component)o).go;
            var all = new List<GameObject>();
            Collect(g, all);
            if (callbacks)
            {
                foreach (GameObject x in all)
                    foreach (Component k in x.comps.ToArray())
                        if (k is Behaviour b && b.awoken && b.m_enabled && !b.destroyed && x.activeInHierarchy) Call(k, "OnDisable");
                foreach (GameObject x in all)
                    foreach (Component k in x.comps.ToArray())
                        if (k.awoken && !k.destroyed && !(k is Transform)) Call(k, "OnDestroy");
            }
            g.transform.Attach(null);
            foreach (GameObject x in all) { MarkDestroyed(x); live.Remove(x); }
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (Transform ch in g.transform.children) Collect(ch.go, all);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.comps) c.destroyed = true;
        }

        // ---- messages by name ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static bool IsCoreType(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Transform)
                || t == typeof(Object) || t == typeof(object);
        }

        /// <summary>The most derived method of that name (private too) taking at most one argument.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && !IsCoreType(t) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsAbstract && m.GetParameters().Length <= 1);
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the method if the component has one (false if not); an exception is logged and counted.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e, c.GetType().Name + "." + name); }
            catch (Exception e) { Report(e, c.GetType().Name + "." + name); }
            return true;
        }

        internal static void Report(Exception e, string where)
        {
            string s = where + ": " + string.Join("\n", e.ToString().Split('\n')
                .Where(l => !l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_")));
            Console.WriteLine("Exception: " + s);
            Exceptions.Add(s);
            ExceptionCount++;
        }

        // ---- component types by simple name ----

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static bool loadedFolder;

        /// <summary>A component class by simple name in the loaded assemblies that use the stand-ins; on the
        /// first miss the program folder's assemblies are loaded too (the game's may not be loaded yet).</summary>
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            t = ScanTypes(name);
            if (t == null && !loadedFolder)
            {
                loadedFolder = true;
                var have = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
                foreach (string f in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    string n = Path.GetFileNameWithoutExtension(f);
                    if (have.Contains(n) || n.StartsWith("System.") || n.StartsWith("Microsoft.")) continue;
                    try { Assembly.Load(AssemblyName.GetAssemblyName(f)); } catch (Exception) { }
                }
                t = ScanTypes(name);
            }
            if (t != null) types[name] = t;
            return t;
        }

        static Type ScanTypes(string name)
        {
            Assembly stubs = typeof(Component).Assembly;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic || (a != stubs && !a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name))) continue;
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
                foreach (Type x in ts)
                    if (x != null && x.Name == name && !x.IsAbstract && typeof(Component).IsAssignableFrom(x)) return x;
            }
            return null;
        }
    }
}
