// Plain stand-in for the Unity engine: the player loop that the host drives, one RunFrame() a frame.
// Awake/OnEnable on creation, Start before the first Update, Update, invokes, coroutines, LateUpdate,
// then destruction and a pending scene load; Time advances by a fixed step. Scenes are built by name
// from the view files the host registered (see Views.cs). Not part of Unity's API: the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<string> s_SceneNames = new List<string>();
        static readonly Dictionary<string, string> s_Scenes = new Dictionary<string, string>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static string s_PendingScene;
        static AsyncOperation s_PendingOperation;
        static int s_DeferLifecycle;
        static readonly List<Component> s_Deferred = new List<Component>();
        internal static int BuildingAssets;
        internal static int MainThreadId = Thread.CurrentThread.ManagedThreadId;

        class InvokeEntry { public MonoBehaviour Owner; public string Method; public float Due; public float Rate; }

        /// <summary>Seconds of game time each frame advances.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string sceneName, string viewFile)
        {
            if (!s_Scenes.ContainsKey(sceneName)) s_SceneNames.Add(sceneName);
            s_Scenes[sceneName] = viewFile;
        }
        internal static bool HasScene(string name) { return name != null && s_Scenes.ContainsKey(name); }
        internal static int SceneIndex(string name) { return s_SceneNames.IndexOf(name); }
        internal static string SceneName(int index) { return index >= 0 && index < s_SceneNames.Count ? s_SceneNames[index] : null; }

        public static IEnumerable<GameObject> Roots() { return s_Roots.ToArray(); }
        internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        static readonly Queue<Action> s_Posted = new Queue<Action>();

        /// <summary>Runs an action on the main thread at the start of the next frame (how messages from the
        /// native side, UnitySendMessage, reach the game).</summary>
        public static void Post(Action action) { lock (s_Posted) s_Posted.Enqueue(action); }

        /// <summary>Runs one frame of the engine, as Unity's player loop does.</summary>
        public static void RunFrame()
        {
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Time.Advance(FrameTime);
            Input.BeginFrame();
            Action[] posted;
            lock (s_Posted) { posted = s_Posted.ToArray(); s_Posted.Clear(); }
            foreach (Action a in posted)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }

            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (Object.Alive(mb) && mb.isActiveAndEnabled && !mb.m_Started)
                {
                    mb.m_Started = true;
                    SendLifecycle(mb, "Start");
                }
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in all)
                    if (Object.Alive(mb) && mb.m_Started && mb.isActiveAndEnabled) SendLifecycle(mb, message);
            ProcessInvokes();
            ProcessCoroutines();
            foreach (MonoBehaviour mb in all)
                if (Object.Alive(mb) && mb.m_Started && mb.isActiveAndEnabled) SendLifecycle(mb, "LateUpdate");
            ProcessDestroys();
            ProcessSceneLoad();
            Input.EndFrame();
        }

        /// <summary>Drops every object and all loop state (a fresh start of the engine).</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_PendingScene = null;
            s_PendingOperation = null;
            lock (s_Posted) s_Posted.Clear();
            QuitRequested = false;
            Time.ResetClock();
            Application.ResetState();
            Resources.ClearCache();
        }

        // ---------- lifecycle ----------

        internal static void SendLifecycle(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.m_Awoken) return;
            mb.m_Awoken = true;
            SendLifecycle(mb, "Awake");
        }
        static void Enable(MonoBehaviour mb)
        {
            if (mb.m_OnEnableSent || !Object.Alive(mb) || !mb.isActiveAndEnabled) return;
            mb.m_OnEnableSent = true;
            SendLifecycle(mb, "OnEnable");
        }
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableSent) return;
            mb.m_OnEnableSent = false;
            SendLifecycle(mb, "OnDisable");
        }

        internal static void OnComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            s_Behaviours.Add(mb);
            if (s_DeferLifecycle > 0) { s_Deferred.Add(mb); return; }
            if (c.gameObject.activeInHierarchy) { Awake(mb); Enable(mb); }
        }

        /// <summary>Runs <paramref name="build"/> with Awake/OnEnable held back, then sends them in order
        /// (as Instantiate does once the whole copy exists).</summary>
        internal static void Deferred(Action build)
        {
            s_DeferLifecycle++;
            try { build(); }
            finally { s_DeferLifecycle--; }
            if (s_DeferLifecycle > 0) return;
            Component[] pending = s_Deferred.ToArray();
            s_Deferred.Clear();
            foreach (Component c in pending)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (Object.Alive(mb) && mb.gameObject.activeInHierarchy) { Awake(mb); Enable(mb); }
            }
        }

        internal static void OnEnabledChanged(Behaviour b, bool wasActiveAndEnabled)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || s_DeferLifecycle > 0) return;
            if (b.isActiveAndEnabled && !wasActiveAndEnabled) { Awake(mb); Enable(mb); }
            else if (!b.isActiveAndEnabled && wasActiveAndEnabled) Disable(mb);
        }

        /// <summary>Applies a change of activity or parent, then sends Awake/OnEnable/OnDisable to what
        /// became active or inactive.</summary>
        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            List<GameObject> subtree = new List<GameObject>();
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) subtree.Add(t.gameObject);
            bool[] before = subtree.Select(g => g.activeInHierarchy).ToArray();
            change();
            if (s_DeferLifecycle > 0) return;
            for (int i = 0; i < subtree.Count; i++)
            {
                bool after = subtree[i].activeInHierarchy;
                if (after == before[i]) continue;
                foreach (Component c in subtree[i].m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    if (after) { Awake(mb); Enable(mb); }
                    else { Disable(mb); StopCoroutines(mb, null, null); }
                }
            }
        }

        // ---------- destruction ----------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, float> p in s_PendingDestroy.ToArray())
            {
                if (p.Value > Time.time + 1e-4f) continue;
                s_PendingDestroy.Remove(p);
                if (Object.Alive(p.Key)) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Transform[] subtree = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in subtree)
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                        if (c is MonoBehaviour) Disable((MonoBehaviour)c);
                foreach (Transform t in subtree)
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                        DestroyComponent(c, false);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                s_Roots.Remove(go);
                foreach (Transform t in subtree) { t.m_Destroyed = true; t.gameObject.m_Destroyed = true; }
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (comp != null)
            {
                if (comp is MonoBehaviour) Disable((MonoBehaviour)comp);
                DestroyComponent(comp, true);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool detach)
        {
            if (c.m_Destroyed || c is Transform) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_Awoken) SendLifecycle(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
                StopCoroutines(mb, null, null);
                CancelInvoke(mb, null);
            }
            c.m_Destroyed = true;
            if (detach && c.gameObject != null) c.gameObject.m_Components.Remove(c);
        }

        // ---------- scenes ----------

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            s_PendingScene = name;
            s_PendingOperation = op;
        }

        static void ProcessSceneLoad()
        {
            if (s_PendingScene == null) return;
            AsyncOperation op = s_PendingOperation;
            if (op != null && op.progress < 0.9f) { op.progress = 0.9f; return; }
            string name = s_PendingScene;
            s_PendingScene = null;
            s_PendingOperation = null;
            LoadNow(name);
            if (op != null) { op.progress = 1f; op.m_IsDone = true; }
        }

        static void LoadNow(string name)
        {
            foreach (GameObject root in s_Roots.ToArray())
                if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            s_PendingDestroy.RemoveAll(p => !Object.Alive(p.Key));
            Application.SetLoadedLevel(name);
            Time.OnLevelLoaded();
            Views.BuildScene(s_Scenes[name]);
            int index = SceneIndex(name);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Object.Alive(mb) && mb.gameObject.activeInHierarchy) InvokeMessage(mb, "OnLevelWasLoaded", index);
        }

        /// <summary>Loads a registered scene at once (the host's first scene).</summary>
        public static void LoadScene(string name)
        {
            if (!HasScene(name)) throw new ArgumentException("no scene named " + name);
            LoadNow(name);
        }

        // ---------- coroutines ----------

        internal interface IWait { bool IsReady { get; } }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_MethodName = methodName, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { co.m_Done = true; break; }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; break; }
                if (!moved) { co.m_Stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator) { co.m_Stack.Push((IEnumerator)current); continue; }
                co.m_Waiting = current;
                co.m_YieldFrame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null) co.m_WaitUntil = Time.time + wait.m_Seconds;
                return;
            }
            s_Coroutines.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_Waiting;
            if (Time.frameCount <= co.m_YieldFrame) return false;
            if (w is WaitForSeconds) return Time.time + 1e-4f >= co.m_WaitUntil;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is IWait) return ((IWait)w).IsReady;
            return true;
        }

        static void ProcessCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) { s_Coroutines.Remove(co); continue; }
                if (!Object.Alive(co.m_Owner) || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    s_Coroutines.Remove(co);
                    continue;
                }
                if (Ready(co)) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Owner != owner && !ReferenceEquals(co.m_Owner, owner)) continue;
                if (methodName != null && co.m_MethodName != methodName) continue;
                if (routine != null && co.m_Routine != routine) continue;
                co.m_Done = true;
                s_Coroutines.Remove(co);
            }
        }

        // ---------- Invoke ----------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + time, Rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Any(e => ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
        }
        static void ProcessInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (!Object.Alive(e.Owner)) { s_Invokes.Remove(e); continue; }
                if (Time.time + 1e-4f < e.Due) continue;
                if (e.Rate > 0) e.Due += e.Rate;
                else s_Invokes.Remove(e);
                if (!InvokeMessage(e.Owner, e.Method, null))
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
            }
        }

        // ---------- messages and types ----------

        /// <summary>Calls a method found by name (with no argument or one), as SendMessage does.</summary>
        internal static bool InvokeMessage(Component target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 1) ?? FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? DefaultOf(ps[0].ParameterType) };
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + argCount;
            MethodInfo found;
            lock (s_Methods)
                if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            lock (s_Methods) s_Methods[key] = found;
            return found;
        }

        /// <summary>A type by full or simple name, from every loaded assembly.</summary>
        public static Type FindType(string name)
        {
            Type found;
            lock (s_Types)
                if (s_Types.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string an = a.GetName().Name;
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard") continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                found = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name && !t.IsNested);
                if (found != null) break;
            }
            lock (s_Types) s_Types[name] = found;
            return found;
        }
    }
}
