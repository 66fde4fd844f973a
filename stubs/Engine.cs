// Engine stand-in: the object registry, lifetime, Instantiate copy rules, message calls, the frame
// loop, coroutines and scene loading, plus Host, the host's side of it (scene builders, frames,
// input, clicks). A plain replacement for the engine's player loop, not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, double at)> destroy_queue = new List<(Object, double)>();
        internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int active_scene = -1, pending_load = -1;
        internal static double time, fixed_time, fixed_accum;
        static int suspend_awake;
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.is_asset).ToList();
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Hierarchy(c.go)) yield return d;
        }

        internal static bool IsLive(Behaviour b)
        {
            return !b.destroyed && b.enabled_flag && b.go != null && !b.go.destroyed && !b.go.is_asset && b.go.activeInHierarchy;
        }

        // ---- creation -----------------------------------------------------------------------
        internal static Component Create(Type type)
        {
            var o = RuntimeHelpers.GetUninitializedObject(type);
            for (var t = type; t != null; t = t.BaseType)
            {
                var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (ctor != null) { ctor.Invoke(o, null); break; }
            }
            return (Component)o;
        }

        internal static void Awaken(Component c)
        {
            foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                if (c.go.GetComponent(r.type) == null) c.go.AddComponent(r.type);
            if (suspend_awake > 0) return;
            if (c is Collider col) col.Sync();
            var mb = c as MonoBehaviour;
            if (mb == null || c.go.is_asset || !c.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (IsLive(mb)) Call(mb, "OnEnable");
        }

        // ---- activation ---------------------------------------------------------------------
        internal static HashSet<MonoBehaviour> ActiveComponents(GameObject g)
        {
            var set = new HashSet<MonoBehaviour>();
            foreach (var h in Hierarchy(g))
                foreach (var c in h.components) if (c is MonoBehaviour mb && IsLive(mb)) set.Add(mb);
            return set;
        }

        internal static void ActivationChanged(GameObject g, HashSet<MonoBehaviour> before)
        {
            if (g.is_asset) return;
            foreach (var h in Hierarchy(g).ToList())
            {
                bool on = h.activeInHierarchy;
                foreach (var c in h.components.ToList())
                {
                    if (on && c is Collider col) col.Sync();
                    if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                    bool was = before.Contains(mb), now = IsLive(mb);
                    if (was && !now)
                    {
                        Call(mb, "OnDisable");
                        foreach (var co in mb.coroutines) co.done = true;
                    }
                    if (on && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); now = IsLive(mb); }
                    if (!was && now) Call(mb, "OnEnable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool was)
        {
            if (!(b is MonoBehaviour mb)) return;
            bool now = IsLive(mb);
            if (was && !now) Call(mb, "OnDisable");
            if (!was && now) Call(mb, "OnEnable");
        }

        // ---- messages -----------------------------------------------------------------------
        internal static MethodInfo FindMethod(Type type, string name, int args = 0)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) break;
            }
            return methods[key] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                var r = m.Invoke(mb, args.Length == 0 ? null : args);
                if (r is IEnumerator e && name == "Start") StartCoroutine(mb, e);
                return r;
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
            return null;
        }

        internal static void Report(Exception ex)
        {
            Host.Errors.Add(ex);
            Host.Log(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }

        internal static void SendToScripts(GameObject g, string name, object arg)
        {
            foreach (var c in g.components.ToList())
                if (c is MonoBehaviour mb && IsLive(mb)) Call(mb, name, arg);
        }

        // ---- coroutines ---------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            owner.coroutines.Add(co);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex) { Report(ex); more = false; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            co.waiting_for = null;
            // Only WaitForSeconds, a Coroutine or an IEnumerator get special handling; any other
            // yielded value resumes on the next frame. Unity instead resumes WaitForEndOfFrame
            // later in the same frame and WaitForFixedUpdate after the next physics step.
            if (y is WaitForSeconds w) co.wake_time = (float)(time + w.seconds);
            else if (y is Coroutine other) co.waiting_for = other;
            else if (y is IEnumerator nested) co.waiting_for = StartCoroutine(co.owner, nested);
            else co.wake_time = (float)time + 1e-6f;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (co.waiting_for != null ? co.waiting_for.done : co.wake_time <= time + 1e-5) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var g in objects) foreach (var c in g.components) if (c is MonoBehaviour mb) mb.coroutines.RemoveAll(x => x.done);
        }

        // ---- destroy ------------------------------------------------------------------------
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            destroy_queue.Add((obj, time + t));
        }

        static void ProcessDestroys()
        {
            var due = destroy_queue.Where(d => d.at <= time + 1e-5).ToList();
            destroy_queue.RemoveAll(d => d.at <= time + 1e-5);
            foreach (var d in due) DestroyNow(d.obj);
        }

        /// <summary>
        /// A Transform passed here is skipped without any message, whereas Unity refuses to destroy
        /// a Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                var all = Hierarchy(g).ToList();
                foreach (var h in all)
                    foreach (var c in h.components.ToList()) if (c is MonoBehaviour mb) EndScript(mb);
                g.transform.parent_t?.children.Remove(g.transform);
                g.transform.parent_t = null;
                foreach (var h in all)
                {
                    foreach (var c in h.components) c.destroyed = true;
                    h.destroyed = true;
                    objects.Remove(h);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) EndScript(mb);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
        }

        static void EndScript(MonoBehaviour mb)
        {
            if (IsLive(mb)) Call(mb, "OnDisable");
            if (mb.awoken) Call(mb, "OnDestroy");
            foreach (var co in mb.coroutines) co.done = true;
        }

        // ---- Instantiate --------------------------------------------------------------------
        internal static Object Instantiate(Object original)
        {
            if (original is Component oc)
            {
                var copy = (GameObject)Instantiate(oc.gameObject);
                int index = oc.go.components.IndexOf(oc);
                return copy.components[index];
            }
            var src = (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            suspend_awake++;
            GameObject root;
            try
            {
                root = CloneTree(src, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            finally { suspend_awake--; }
            root.name = src.name + "(Clone)";
            root.transform.position = src.transform.position;
            root.transform.rotation = src.transform.rotation;
            foreach (var g in Hierarchy(root).ToList())
                foreach (var c in g.components.ToList()) Awaken(c);
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.active_self = src.active_self;
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null) g.transform.SetParentRaw(parent);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = Create(c.GetType());
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children) CloneTree(child.go, g.transform, map);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            bool engine_type = from.GetType().Assembly == typeof(Object).Assembly;
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine_fields = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    bool serialized = engine_fields || (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || !(engine_type || engine_fields || Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Events.UnityEventBase e) return e.Copy();
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (v is IList l)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in l) r.Add(CopyValue(x, map));
                return r;
            }
            if (v is IDictionary d)
            {
                var r = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry x in d) r[x.Key] = CopyValue(x.Value, map);
                return r;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var r = Activator.CreateInstance(t);
                CopyFields(v, r, map);
                return r;
            }
            return v;
        }

        // ---- the frame ----------------------------------------------------------------------
        static List<MonoBehaviour> LiveScripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in objects.ToList())
                if (!g.destroyed && !g.is_asset)
                    foreach (var c in g.components) if (c is MonoBehaviour mb && IsLive(mb)) list.Add(mb);
            return list;
        }

        static void EnsureStarted(MonoBehaviour mb)
        {
            if (mb.started) return;
            mb.started = true;
            Call(mb, "Start");
        }

        static void RunPhase(string name)
        {
            foreach (var mb in LiveScripts())
            {
                if (!IsLive(mb)) continue;
                EnsureStarted(mb);
                if (IsLive(mb)) Call(mb, name);
            }
        }

        internal static void Frame()
        {
            // Each frame advances time by the fixed Host.FrameTime, not by measured real time as
            // in Unity.
            float dt = Host.FrameTime;
            time += dt;
            Time.deltaTime = dt;
            foreach (var mb in LiveScripts()) if (IsLive(mb)) EnsureStarted(mb);
            fixed_accum += dt;
            while (fixed_accum >= Time.fixedDeltaTime - 1e-6)
            {
                fixed_accum -= Time.fixedDeltaTime;
                fixed_time += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                RunPhase("FixedUpdate");
                Physics.Simulate();
            }
            Time.deltaTime = dt;
            AI.NavMeshAgent.StepAll(dt);
            TouchControlsKit.TCKInput.Dispatch();
            RunPhase("Update");
            RunCoroutines();
            RunPhase("LateUpdate");
            ProcessDestroys();
            Input.EndFrame();
            if (pending_load >= 0) { int i = pending_load; pending_load = -1; LoadNow(i); }
        }

        internal static void LoadNow(int index)
        {
            foreach (var g in objects.ToList())
                if (!g.destroyed && !g.is_asset && g.transform.parent_t == null && !g.keep_on_load) DestroyNow(g);
            // Timed Destroy calls still pending at a scene load are dropped, including those for
            // objects kept with keep_on_load, which then survive. In Unity such a timer still
            // fires.
            destroy_queue.Clear();
            TouchControlsKit.TCKInput.Reset();
            active_scene = index;
            if (!scenes.TryGetValue(index, out var build)) throw new InvalidOperationException("no scene registered at build index " + index);
            build();
        }

        internal static void Reset()
        {
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            destroy_queue.Clear();
            active_scene = pending_load = -1;
            time = fixed_time = fixed_accum = 0;
            Time.deltaTime = Host.FrameTime;
            Input.Reset();
            TouchControlsKit.TCKInput.Reset();
            PlayerPrefs.Reset();
            Physics.Reset();
            Advertisements.Advertisements.Reset();
            Host.Quit = false;
            Host.Errors.Clear();
        }
    }

    /// <summary>The host's side of the stand-in: scene builders, frames, input and clicks.</summary>
    public static class Host
    {
        public static float FrameTime = 0.02f;
        public static bool Quit;
        public static List<Exception> Errors = new List<Exception>();
        public static Action<string> Log = Console.WriteLine;
        public static string[] LayerNames = new string[32];
        static string data_path;
        public static string DataPath
        {
            get
            {
                if (data_path == null)
                {
                    data_path = Environment.GetEnvironmentVariable("ANTGAME_DATA_PATH");
                    if (string.IsNullOrEmpty(data_path))
                        data_path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".antcolony");
                }
                System.IO.Directory.CreateDirectory(data_path);
                return data_path;
            }
            set { data_path = value; }
        }

        public static void RegisterScene(int buildIndex, Action build) { Engine.scenes[buildIndex] = build; }
        public static void LoadScene(int buildIndex) { Engine.LoadNow(buildIndex); }
        public static void Reset() { Engine.Reset(); }
        public static void Frame() { Engine.Frame(); }
        public static void RunFrames(int n) { for (int i = 0; i < n && !Quit; i++) Engine.Frame(); }
        public static void RunSeconds(float seconds)
        {
            double end = Engine.time + seconds - 1e-6;
            while (Engine.time < end && !Quit) Engine.Frame();
        }

        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null, true);
            foreach (var g in Engine.Hierarchy(go)) g.is_asset = true;
            return go;
        }

        public static GameObject Find(string name) { return Engine.SceneObjects().FirstOrDefault(g => g.name == name); }
        public static IEnumerable<GameObject> SceneObjects() { return Engine.SceneObjects(); }

        public static bool Click(UI.Button b)
        {
            if (b == null || !b.isActiveAndEnabled || !b.interactable) return false;
            // A canvas that is switched off shows nothing, so its buttons cannot be reached.
            for (var t = b.transform; t != null; t = t.parent)
                if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) return false;
            b.onClick.Invoke();
            return true;
        }

        public static void SetAxis(string name, float v) { Input.axes[name] = v; }
        public static void SetButton(string name, bool down) { if (down) Input.buttons.Add(name); else Input.buttons.Remove(name); }
        public static void SetKey(KeyCode k, bool down) { if (down) Input.keys.Add(k); else Input.keys.Remove(k); }
        public static void SetJoystick(string name, Vector2 v) { TouchControlsKit.TCKInput.axes[name] = v; }
        public static void Tap(Vector3 screenPos) { Input.mousePosition = screenPos; Input.mouse_down = true; }
        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
        public static void ClearInput() { Input.Reset(); TouchControlsKit.TCKInput.axes.Clear(); }
    }
}
