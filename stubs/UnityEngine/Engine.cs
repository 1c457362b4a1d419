// Stand-in for Unity (not rebuilt): the engine loop. The host (the example, or a test) registers
// scenes and resources, sets the input and calls Frame() once a frame; the engine runs Unity's
// lifecycle on the game's scripts by name through reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // ---------------------------------------------------------------- host side
        public static TextWriter Output = Console.Out;
        public static float FrameTime = 1f / 60f;
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;

        public static Vector3 MousePosition;
        public static bool MouseHeld;
        static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        public static void PressKey(KeyCode key) { s_PendingKeys.Add(key); }

        static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        public static void AddScene(string name, Action build) { s_Scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void AddResource(string path, Object asset) { s_Resources[path] = asset; }

        public static IEnumerable<GameObject> Roots { get { return s_Roots.Where(r => r.Exists).ToList(); } }

        public static void Print(string line) { Output.WriteLine(line); }

        public static void ReportException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string where = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
            string line = "exception: " + e.GetType().Name + ": " + e.Message + where;
            Errors.Add(line);
            Print(line);
        }

        // Unloads the current scene and builds the one registered under that index, now.
        public static void LoadScene(int index)
        {
            foreach (GameObject root in Roots)
                if (!root.m_KeepOnLoad) DestroyNow(root);
            s_ActiveScene = index;
            Prepare(s_Scenes[index].Value);
        }

        // Builds objects as Unity loads them: every field set before any Awake, then the active
        // ones wake.
        public static void Prepare(Action build)
        {
            s_Suspend++;
            try { build(); }
            finally { s_Suspend--; }
            foreach (GameObject root in Roots) SyncTree(root);
        }

        public static void Frame()
        {
            s_Frame++;
            // Here deltaTime is a fixed FrameTime times timeScale, where Unity measures real frame
            // time. At 1/60 and timeScale 0.5 each frame advances scaled time by about 0.0083
            // seconds and real time by about 0.0167.
            Time.deltaTime = FrameTime * Time.timeScale;
            s_Time += Time.deltaTime;
            s_RealTime += FrameTime;

            Input.mousePosition = MousePosition;
            Input.s_Down = MouseHeld && !Input.s_Held;
            Input.s_Up = !MouseHeld && Input.s_Held;
            Input.s_Held = MouseHeld;
            Input.s_Keys.Clear();
            Input.s_Keys.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();

            DeliverMessages();
            // Physics2D steps once per frame by deltaTime, where Unity steps it in fixed
            // intervals. Frame also never calls FixedUpdate or LateUpdate, which Unity calls every
            // frame.
            Physics2D.Step(Time.deltaTime);
            if (Input.GetMouseButtonDown(0) && Camera.main)
            {
                Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                foreach (Collider2D hit in Physics2D.OverlapPointAll(point))
                    foreach (MonoBehaviour mb in hit.gameObject.m_Components.OfType<MonoBehaviour>().Where(b => b.Exists && b.m_OnEnableCalled).ToList())
                        Call(mb, "OnMouseDown", null);
            }

            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToList())
                    if (mb.Exists && mb.m_OnEnableCalled && !mb.m_Started)
                    {
                        mb.m_Started = true;
                        started = true;
                        Call(mb, "Start", null);
                    }
            }

            foreach (MonoBehaviour mb in s_Behaviours.ToList())
                if (mb.Exists && mb.m_OnEnableCalled && mb.m_Started)
                    Call(mb, "Update", null);

            RunInvokes();
            RunCoroutines();

            foreach (var entry in s_DestroyQueue.Where(d => d.Value <= s_Time + 1e-6).ToList())
            {
                s_DestroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);

            if (s_PendingScene >= 0)
            {
                int index = s_PendingScene;
                s_PendingScene = -1;
                LoadScene(index);
            }
        }

        // Destroys every object and clears all engine state, for a fresh start in the same process.
        public static void Reset()
        {
            foreach (GameObject root in Roots) DestroyNow(root);
            s_Roots.Clear(); s_Behaviours.Clear(); s_Invokes.Clear(); s_Coroutines.Clear();
            s_DestroyQueue.Clear(); s_Messages.Clear(); s_Scenes.Clear(); s_Resources.Clear();
            s_PendingKeys.Clear(); Errors.Clear();
            s_Frame = 0; s_Time = 0; s_RealTime = 0; s_PendingScene = -1; s_ActiveScene = -1;
            Time.timeScale = 1; Time.deltaTime = 0;
            MouseHeld = false; Input.s_Held = false; QuitRequested = false;
            PlayerPrefs.s_Values = null;
        }

        // ---------------------------------------------------------------- state
        internal static int s_Frame;
        internal static double s_Time, s_RealTime;
        internal static int s_Suspend;
        internal static bool s_Adding;
        internal static int s_PendingScene = -1, s_ActiveScene = -1;
        internal static string ActiveSceneName { get { return s_ActiveScene < 0 ? "" : s_Scenes[s_ActiveScene].Key; } }
        internal static int SceneIndex(string name) { return s_Scenes.FindIndex(s => s.Key == name); }

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();

        internal static void AddRoot(GameObject go) { s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in s_Roots.ToList()) Walk(root.transform, list);
            return list;
        }

        static void Walk(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.Exists) return;
            list.Add(t.gameObject);
            foreach (Transform child in t.m_Children.ToList()) Walk(child, list);
        }

        // ---------------------------------------------------------------- lifecycle
        internal static Component NewComponent(GameObject go, Type type)
        {
            s_Adding = true;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { s_Adding = false; }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            return c;
        }

        internal static void Sync(Component c)
        {
            if (s_Suspend > 0 || !c.Exists || !(c is Behaviour b)) return;
            GameObject go = b.gameObject;
            if (go.activeInHierarchy && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake", null);
                if (!b.Exists) return;
            }
            bool want = b.m_Awoken && go.activeInHierarchy && b.enabled;
            if (want && !b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = true;
                Call(b, "OnEnable", null);
            }
            else if (!want && b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = false;
                Call(b, "OnDisable", null);
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (s_Suspend > 0 || !go.Exists) return;
            bool active = go.activeInHierarchy;
            if (active != go.m_WasActive)
            {
                go.m_WasActive = active;
                foreach (Component c in go.m_Components.ToList())
                {
                    if (active) c.OnEngineEnable();
                    else if (c is MonoBehaviour mb) StopCoroutines(mb);
                }
            }
            foreach (Component c in go.m_Components.ToList()) Sync(c);
            foreach (Transform child in go.transform.m_Children.ToList()) SyncTree(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, s_Time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj.Exists) return;
            // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToList()) DestroyNow(child.gameObject);
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components.ToList()) DestroyComponent(c);
                Transform parent = go.transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.transform); else s_Roots.Remove(go);
            }
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.m_Components.Remove(comp);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_OnEnableCalled) { b.m_OnEnableCalled = false; Call(b, "OnDisable", null); }
                if (b is MonoBehaviour mb) { StopCoroutines(mb); CancelInvoke(mb, null); }
                if (b.m_Awoken) Call(b, "OnDestroy", null);
            }
            c.m_Destroyed = true;
        }

        // ---------------------------------------------------------------- calls by name
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            string key = type.FullName + "." + name + (withArgument ? "/1" : "/0");
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToList();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
            }
            s_Methods[key] = found;
            return found;
        }

        internal static object Call(object target, string name, object argument)
        {
            MethodInfo m = FindMethod(target.GetType(), name, argument != null);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { argument };
            try { return m.Invoke(target, args); }
            catch (Exception e) { ReportException(e); return null; }
        }

        // ---------------------------------------------------------------- Invoke
        sealed class InvokeEntry { public MonoBehaviour Target; public string Method; public double Due; public float Repeat; public bool Cancelled; }
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Target = mb, Method = method, Due = s_Time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in s_Invokes.Where(e => e.Target == (object)mb && (method == null || e.Method == method)).ToList())
            {
                e.Cancelled = true;
                s_Invokes.Remove(e);
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToList())
            {
                if (e.Cancelled) continue;
                if (!e.Target.Exists) { s_Invokes.Remove(e); continue; }
                if (e.Due > s_Time + 1e-6) continue;
                if (e.Repeat > 0) e.Due += e.Repeat; else s_Invokes.Remove(e);
                Call(e.Target, e.Method, null);
            }
        }

        // ---------------------------------------------------------------- coroutines
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = mb, m_Routine = routine };
            if (routine == null) return co;
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == (object)mb).ToList())
            {
                co.m_Stopped = true;
                s_Coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { ReportException(e); more = false; }
            if (!more || co.m_Stopped) { s_Coroutines.Remove(co); return; }
            co.m_Wait = co.m_Routine.Current;
            co.m_Frame = s_Frame;
            co.m_Time = (float)s_Time;
            co.m_RealTime = (float)s_RealTime;
        }

        static bool Ready(Coroutine co)
        {
            if (s_Frame <= co.m_Frame) return false;
            switch (co.m_Wait)
            {
                case WaitForSeconds w: return s_Time + 1e-6 >= co.m_Time + w.m_Seconds;
                case WaitForSecondsRealtime r: return s_RealTime + 1e-6 >= co.m_RealTime + r.m_Seconds;
                case WaitUntil u: return u.m_Predicate();
                // Any other yielded value resumes on the next frame, including a Coroutine
                // returned by a nested StartCoroutine, whereas Unity waits for that coroutine to
                // finish.
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToList())
            {
                if (co.m_Stopped) continue;
                if (!co.m_Owner.Exists) { s_Coroutines.Remove(co); continue; }
                bool ready;
                try { ready = Ready(co); }
                catch (Exception e) { ReportException(e); s_Coroutines.Remove(co); continue; }
                if (ready) Step(co);
            }
        }

        // ---------------------------------------------------------------- messages from the Android side
        static readonly List<Tuple<string, string, int>> s_Messages = new List<Tuple<string, string, int>>();

        internal static void SendLater(string objectName, string method)
        {
            s_Messages.Add(Tuple.Create(objectName, method, s_Frame));
        }

        static void DeliverMessages()
        {
            foreach (var m in s_Messages.Where(m => m.Item3 < s_Frame).ToList())
            {
                s_Messages.Remove(m);
                GameObject target = GameObject.Find(m.Item1);
                if (target) target.SendMessage(m.Item2);
            }
        }

        // ---------------------------------------------------------------- Instantiate
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            s_Suspend++;
            try
            {
                copy = Build(source, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                copy.name = source.name + "(Clone)";
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { s_Suspend--; }
            SyncTree(copy);
            return map[original];
        }

        static GameObject Build(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            if (parent != null)
            {
                s_Roots.Remove(go);
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components.Where(c => c.Exists && !(c is Transform)))
                map[c] = NewComponent(go, c.GetType());
            foreach (Transform child in source.transform.m_Children.ToList()) Build(child.gameObject, go.transform, map);
            return go;
        }

        // Copies what Unity serializes: public or [SerializeField] fields, not static, readonly or
        // [NonSerialized], of serializable types. References into the copied hierarchy go to the copy.
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            if (value.GetType().IsValueType) return value;
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
