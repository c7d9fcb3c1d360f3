// Stand-in for the Unity engine: the player loop (messages, coroutines, invokes, destroy, scene loading) and the
// Host class through which the start program and the tests play Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Timer
        {
            public readonly string method; public float at; public readonly float repeat;
            public Timer(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static readonly List<Component> deferred = new List<Component>();
        internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static bool building;
        internal static int frame;
        internal static string pendingScene;
        internal static AsyncOperation pendingAsync;
        static float fixedClock;

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.asset).ToList(); }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        // Calls a message by name; a method that returns an IEnumerator (IEnumerator Start) runs as a coroutine.
        internal static object Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] a = ps.Select((p, i) => i < args.Length ? args[i] : (p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
            object r;
            try { r = m.Invoke(c, a); }
            catch (TargetInvocationException e) { ExceptionDispatchInfoThrow(e.InnerException); throw; }
            // Only Start, Awake and OnMouseDown that return an IEnumerator are started as
            // coroutines here. For any other message the enumerator is returned to the caller and
            // never run, while Unity also runs other messages, such as collision callbacks, as
            // coroutines.
            if (r is IEnumerator routine && c is MonoBehaviour mb && IsMessage(name)) { mb.StartCoroutine(routine); return null; }
            return r;
        }
        static bool IsMessage(string n) { return n == "Start" || n == "Awake" || n == "OnMouseDown"; }
        static void ExceptionDispatchInfoThrow(Exception e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw(); }

        internal static Component Create(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return (Component)ctor.Invoke(null);
            Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.Uninitialized();
            return c;
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
            if (!c.destroyed && c is Behaviour b && b.enabled && c.go.activeInHierarchy) Call(c, "OnEnable");
        }
        internal static void Added(Component c)
        {
            if (building) deferred.Add(c); else Wake(c);
        }
        internal static void Activated(GameObject g)
        {
            if (building) return;
            foreach (Transform t in g.transform.Walk().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components.ToList())
                    {
                        if (!c.awoken) Wake(c);
                        else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
                    }
        }
        internal static void Deactivated(GameObject g)
        {
            if (building) return;
            foreach (Transform t in g.transform.Walk().ToList())
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (c is Behaviour b && b.enabled && c.awoken) Call(c, "OnDisable");
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
        }

        // Instantiate: a deep copy of the hierarchy; references into the copied hierarchy point at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try { copy = CopyTree(src.transform, map).gameObject; }
            finally { building = wasBuilding; }
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!building) foreach (Component c in map.Values.OfType<Component>().ToList()) Wake(c);
            else deferred.AddRange(map.Values.OfType<Component>());
            return (Object)map[original];
        }
        static Transform CopyTree(Transform t, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(t.name, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = t.gameObject.tag; g.layer = t.gameObject.layer; g.active = t.gameObject.active;
            map[t.gameObject] = g; map[t] = g.transform;
            g.transform.localPosition = t.localPosition; g.transform.localRotation = t.localRotation; g.transform.localScale = t.localScale;
            if (t is RectTransform r) { var rr = (RectTransform)g.transform; rr.anchorMin = r.anchorMin; rr.anchorMax = r.anchorMax; rr.pivot = r.pivot; rr.sizeDelta = r.sizeDelta; }
            foreach (Component c in t.gameObject.components)
                if (!(c is Transform)) { Component n = Create(c.GetType()); n.go = g; g.components.Add(n); map[c] = n; }
            foreach (Transform child in t.children) { Transform ct = CopyTree(child, map); ct.parentRef = g.transform; g.transform.children.Add(ct); }
            return g.transform;
        }
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            // Every instance field declared below MonoBehaviour is copied, private and
            // non-serialized ones included. Unity's Instantiate copies only serialized fields and
            // leaves the rest at the values a newly created instance gets.
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            if (v is Delegate d) return d.Target != null && map.TryGetValue(d.Target, out object to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : d;
            if (map.TryGetValue(v, out object n)) return n;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array c = (Array)a.Clone();
                if (!t.GetElementType().IsValueType) for (int i = 0; i < c.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v) l.Add(Remap(o, map));
                return l;
            }
            if (t.IsClass && t.IsSerializable && !(v is Object) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        // As the scene file would load them: serialized strings, arrays and lists are never null. Unity serializes arrays
        // and lists only of the types it serializes (not decimal, not an interface): those stay null.
        internal static void Serialized(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && f.GetValue(c) == null)
                    {
                        Type ft = f.FieldType;
                        if (ft == typeof(string)) f.SetValue(c, "");
                        else if (ft.IsArray && Serializes(ft.GetElementType())) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serializes(ft.GetGenericArguments()[0])) f.SetValue(c, Activator.CreateInstance(ft));
                    }
        }
        static bool Serializes(Type t)
        {
            return t == typeof(string) || t.IsPrimitive || t.IsEnum || typeof(Object).IsAssignableFrom(t)
                || t.IsSerializable && !t.IsInterface && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        // A coroutine waits on a request (a WWW) that runs on a thread and has no answer yet.
        internal static bool AwaitingRequest()
        {
            return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Any(mb => mb.routines.Any(c => !c.done && c.wait is WWW w && !w.isDone));
        }

        // A script's exception is logged and the frame goes on, as in Unity; the host keeps them in Host.Errors.
        internal static void Safe(Component c, string message, params object[] args)
        {
            try { Call(c, message, args); }
            catch (Exception e) { Host.Errors.Add(e); Debug.LogException(e); }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            int i = doomed.FindIndex(p => ReferenceEquals(p.Key, obj));
            if (i < 0) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (Time.time + t < doomed[i].Value) doomed[i] = new KeyValuePair<Object, float>(obj, Time.time + t);
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) Deactivated(g);
                foreach (Transform t in g.transform.Walk().Reverse().ToList())
                {
                    foreach (Component c in t.gameObject.components.ToList()) { if (c.awoken) Call(c, "OnDestroy"); c.destroyed = true; if (c is MonoBehaviour mb) { mb.timers.Clear(); mb.routines.Clear(); } }
                    t.gameObject.destroyed = true;
                }
                if (g.transform.parentRef != null) g.transform.parentRef.children.Remove(g.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.enabled && c.go.activeInHierarchy) Call(c, "OnDisable");
                // OnDestroy is called here even on a component that never woke. The GameObject
                // branch above, like Unity, calls it only on components whose Awake ran.
                Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                if (c is MonoBehaviour mb) { mb.timers.Clear(); mb.StopAllCoroutines(); }
            }
            else obj.destroyed = true;
        }

        internal static void LoadScene(string name)
        {
            pendingScene = null;
            // The current scene is torn down before the name is checked, and an unknown name then
            // throws. Unity's LoadScene logs an error and leaves the loaded scene in place.
            foreach (GameObject g in objects.Where(o => !o.asset && !o.destroyed && o.transform.parentRef == null && !o.keep).ToList()) DestroyNow(g);
            doomed.RemoveAll(p => p.Key == null);
            if (!scenes.TryGetValue(name, out Action build)) throw new InvalidOperationException("No scene builder for " + name);
            SceneManager.active = new Scene(name);
            building = true;
            try { build(); }
            finally { building = false; }
            List<Component> todo = deferred.ToList();
            deferred.Clear();
            foreach (Component c in todo) Serialized(c);
            foreach (Component c in todo) Wake(c);
            SceneManager.RaiseLoaded();
        }

        internal static void Resume(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch { c.done = true; c.owner.routines.Remove(c); throw; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; c.owner.routines.Remove(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is Coroutine)) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.startedAt = Time.time; c.startedAtReal = Time.unscaledTime; c.frame = frame;
                return;
            }
        }
        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.wait;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (y is WaitForSeconds w) return Time.time >= c.startedAt + w.seconds;
            if (y is WaitForSecondsRealtime r) return Time.unscaledTime >= c.startedAtReal + r.seconds;
            if (y is Coroutine o) return o.done;
            if (y is AsyncOperation a) return a.isDone;
            PropertyInfo done = y?.GetType().GetProperty("isDone");
            if (done != null && done.PropertyType == typeof(bool)) return (bool)done.GetValue(y);
            FieldInfo doneField = y?.GetType().GetField("isDone");
            if (doneField != null) return (bool)doneField.GetValue(y);
            return c.frame < frame;
        }
        static void RunRoutines(bool endOfFrame)
        {
            foreach (GameObject g in SceneObjects())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    foreach (Coroutine c in mb.routines.ToList())
                        if (!c.done && !mb.destroyed && g.activeInHierarchy && Ready(c, endOfFrame))
                            try { Resume(c); } catch (Exception e) { Host.Errors.Add(e); Debug.LogException(e); }
        }

        internal static bool On(Component c) { return !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.go.activeInHierarchy; }
        static List<Component> Live()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).Where(On).ToList();
        }
        static void Each(IEnumerable<Component> list, string message)
        {
            foreach (Component c in list) if (On(c)) Safe(c, message);
        }

        // Start runs before a behaviour's first Update and before its object takes any input.
        internal static void StartPending()
        {
            foreach (MonoBehaviour mb in Live().OfType<MonoBehaviour>())
                if (!mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy) { mb.started = true; Safe(mb, "Start"); }
        }

        internal static void Step(float dt)
        {
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            StartPending();
            fixedClock += Time.deltaTime;
            float realDelta = Time.deltaTime;
            List<Component> physics = fixedClock >= Time.fixedDeltaTime ? Live() : null;
            // Catch-up has no cap here: a long dt runs as many FixedUpdates as fit in it. Unity
            // limits the fixed steps of one frame through Time.maximumDeltaTime.
            while (fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each(physics, "FixedUpdate");
            }
            Time.deltaTime = realDelta;
            List<Component> live = Live().Where(b => !(b is MonoBehaviour m) || m.started).ToList();
            Each(live, "Update");
            foreach (GameObject g in SceneObjects())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    foreach (Timer t in mb.timers.ToList())
                        if (g.activeInHierarchy && !mb.destroyed && Time.time >= t.at && mb.timers.Contains(t))
                        {
                            if (t.repeat > 0) t.at += t.repeat; else mb.timers.Remove(t);
                            Safe(mb, t.method);
                        }
            RunRoutines(false);
            Each(live, "LateUpdate");
            RunRoutines(true);
            foreach (var p in doomed.Where(p => p.Value <= Time.time).ToList()) { doomed.Remove(p); DestroyNow(p.Key); }
            if (pendingAsync != null && pendingAsync.allowSceneActivation)
            {
                AsyncOperation a = pendingAsync;
                pendingAsync = null;
                LoadScene(a.scene);
                a.progress = 1; a.isDone = true;
            }
            else if (pendingAsync != null) pendingAsync.progress = 0.9f;
            if (pendingScene != null) LoadScene(pendingScene);
            PlayerPrefs.Flush();
        }

        internal static void Reset()
        {
            foreach (GameObject g in objects.Where(o => !o.destroyed && o.transform.parentRef == null).ToList()) DestroyNow(g);
            objects.Clear(); prefabs.Clear(); deferred.Clear(); doomed.Clear();
            building = false; pendingScene = null; pendingAsync = null; frame = 0; fixedClock = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0; Time.timeScale = 1;
            SceneManager.active = new Scene("");
            SceneManager.ClearHandlers();
            Input.Clear();
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string method;
        internal bool done;
        internal object wait;
        internal float startedAt, startedAtReal;
        internal int frame;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            method = routine?.GetType().Name.Split('>')[0].TrimStart('<');
        }
        internal bool Holds(IEnumerator e) { return stack.Contains(e); }
    }

    /// <summary>The host's side: the start program and the tests play Unity's part through this class.</summary>
    public static class Host
    {
        public static void Reset(string prefsPath)
        {
            Engine.Reset();
            PlayerPrefs.Open(prefsPath);
            AudioLog.Clear();
            Errors.Clear();
            Quit = false;
            Random.InitState(1);
            Advertisements.Advertisement.StandInReady = true;
            Advertisements.Advertisement.StandInResult = Advertisements.ShowResult.Finished;
            Purchasing.StandInStore.PayNextPurchase = false;
            Purchasing.StandInStore.Prices.Clear();
        }
        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
        public static GameObject RegisterPrefab(string path, GameObject root) { Engine.prefabs[path] = AsPrefab(root); return root; }
        public static GameObject AsPrefab(GameObject root)
        {
            if (root.transform.parentRef != null) root.transform.parentRef.children.Remove(root.transform);
            root.transform.parentRef = null;
            foreach (Transform t in root.transform.Walk()) { t.gameObject.asset = true; foreach (Component c in t.gameObject.components) Engine.Serialized(c); }
            Engine.deferred.RemoveAll(c => c.go.asset);
            return root;
        }
        public static void RegisterAsset(string path, Object asset) { Engine.prefabs[path] = asset; }
        public static void LoadScene(string name) { Engine.LoadScene(name); }
        public static string ActiveScene { get { return SceneManager.active.name; } }
        public static void Step(float dt = 0.02f) { Engine.Step(dt); }
        /// <summary>Real time passes (at most the given seconds) while a coroutine waits on a request that runs on a thread;
        /// then a frame of no time hands it the answer. On a device a loading screen's seconds are real, so a quick answer
        /// is in before the next scene starts.</summary>
        public static void AwaitRequests(float realSeconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (Engine.AwaitingRequest() && clock.Elapsed.TotalSeconds < realSeconds) System.Threading.Thread.Sleep(5);
            Engine.Step(0);
        }
        public static void Run(float seconds, float dt = 0.02f)
        {
            float end = Time.unscaledTime + seconds - dt / 2;
            do Engine.Step(dt); while (Time.unscaledTime < end);
        }
        /// <summary>A tap on the object: OnMouseDown reaches it only through an enabled collider, after the pending
        /// Starts, as in Unity. False when the tap is refused.</summary>
        public static bool Tap(GameObject go)
        {
            // Only an enabled Collider2D lets a tap through. Unity's OnMouseDown also reaches
            // objects that have a 3D Collider.
            if (go == null || !go.activeInHierarchy || !go.components.Any(c => c is Collider2D col && col.enabled)) return false;
            Engine.StartPending();
            Send(go, "OnMouseDown");
            return true;
        }
        /// <summary>A press on the button: as in Unity, only an active, enabled, interactable button under CanvasGroups that
        /// are interactable and block raycasts takes it, after the pending Starts. False when the press is refused.</summary>
        public static bool Press(UI.Button button)
        {
            if (button == null || !Engine.On(button) || !button.IsInteractable()) return false;
            for (Transform t = button.transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.blocksRaycasts) return false;
            Engine.StartPending();
            button.onClick.Invoke();
            return true;
        }
        public static void Send(GameObject go, string message, params object[] args)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
                if (Engine.On(c)) Engine.Call(c, message, args);
        }
        public static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject g in Engine.SceneObjects()) Send(g, message, args);
        }
        public static void SetTouches(params Touch[] touches) { Input.touchList = touches.ToList(); }
        public static bool TouchPressureSupported { get { return Input.touchPressureSupported; } set { Input.touchPressureSupported = value; } }
        public static Vector3 MousePosition { get { return Input.mousePosition; } set { Input.mousePosition = value; } }
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ReleaseKey(KeyCode key) { Input.held.Remove(key); }
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();
        public static TextWriter Log;
        public static readonly List<string> AudioLog = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool Quit { get; internal set; }
    }
}
