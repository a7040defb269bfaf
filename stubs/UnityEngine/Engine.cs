// Stand-in for the Unity engine's player loop, which the host program drives: scenes, the frame loop, the
// life cycle callbacks, messages, coroutines, Invoke, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of game time one frame advances (before Time.timeScale).</summary>
        public const float FrameTime = 0.02f;

        static Action<string> SceneBuilder;
        public static string CurrentScene { get; private set; }

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static string s_PendingScene;
        static bool s_Loading;

        internal struct Invocation { public MonoBehaviour target; public string method; public float at; }

        public static IList<GameObject> Roots { get { return s_Roots.AsReadOnly(); } }

        /// <summary>Creates a prefab: an object outside every scene that only Instantiate brings to life.</summary>
        public static GameObject NewPrefab(string name) { return new GameObject(name, true); }

        /// <summary>Starts the player: the clock at zero, scenes built by sceneBuilder, the first one loaded.</summary>
        public static void Start(Action<string> sceneBuilder, string firstScene)
        {
            SceneBuilder = sceneBuilder;
            Time.time = 0f;
            Time.frameCount = 0;
            LoadScene(firstScene);
        }

        /// <summary>Unloads the scene now and builds the named one; the life cycle starts once it is whole.</summary>
        public static void LoadScene(string name)
        {
            s_PendingScene = null;
            foreach (GameObject go in s_Roots.ToArray()) DestroyNow(go);
            s_Invokes.Clear();
            s_Destroys.Clear();
            CurrentScene = name;
            s_Loading = true;
            try { SceneBuilder(name); }
            finally { s_Loading = false; }
            foreach (GameObject go in s_Roots.ToArray()) if (go.activeInHierarchy) Activate(go);
        }

        internal static void RequestScene(string name) { s_PendingScene = name; }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            // Every frame advances a fixed 0.02 s times timeScale (for example 0.01 s at timeScale
            // 0.5), whereas Unity's deltaTime follows real elapsed time.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_OnEnabled && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    object r = Call(b, "Start", null);
                    if (r is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine);
                }
            }
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (b.m_OnEnabled && b.m_Started && !b.m_Destroyed) Call(b, "Update", null);

            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!(c.m_Wait is WaitForEndOfFrame) && Due(c)) Resume(c);
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (i.at > Time.time) continue;
                s_Invokes.Remove(i);
                if (!i.target.m_Destroyed) Call(i.target, i.method, null);
            }

            // Physics steps once per frame, after Update, coroutines and Invoke. Unity runs its
            // physics steps in the fixed-timestep loop before Update. FixedUpdate and LateUpdate
            // are never called by this loop.
            Physics.Step(Time.deltaTime);

            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Wait is WaitForEndOfFrame) Resume(c);

            foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                s_Destroys.Remove(d);
                DestroyNow(d.Key);
            }

            Input.EndFrame();
            if (s_PendingScene != null) LoadScene(s_PendingScene);
        }

        // ---- life cycle

        internal static void ComponentAdded(Component c, bool wake = true)
        {
            if (c is Behaviour b)
            {
                s_Behaviours.Add(b);
                if (wake && !s_Loading && c.m_GameObject.activeInHierarchy) Wake(b);
            }
            if (c is Collider col) Physics.s_Colliders.Add(col);
            if (c is Rigidbody rb) Physics.s_Bodies.Add(rb);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || s_Loading) return;
            if (now) Activate(go);
            else Walk(go, false, g => { foreach (Component c in g.m_Components.ToArray()) if (c is Behaviour b) Sleep(b, true); }, true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.m_Awoken || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) Wake(b);
            else Sleep(b, false);
        }

        static void Activate(GameObject root)
        {
            List<Behaviour> list = new List<Behaviour>();
            Walk(root, false, g => { foreach (Component c in g.m_Components) if (c is Behaviour b) list.Add(b); });
            foreach (Behaviour b in list) if (b.m_GameObject.activeInHierarchy && !b.m_Destroyed) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake", null); }
            if (b.m_Enabled && !b.m_OnEnabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_OnEnabled = true;
                Call(b, "OnEnable", null);
            }
        }

        static void Sleep(Behaviour b, bool deactivated)
        {
            if (deactivated && b is MonoBehaviour mb) foreach (Coroutine c in mb.m_Coroutines) c.m_Stopped = true;
            if (!b.m_OnEnabled) return;
            b.m_OnEnabled = false;
            Call(b, "OnDisable", null);
        }

        internal static void ScheduleDestroy(Object obj, float delay) { s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) { go.m_Active = false; ActiveChanged(go, true); }
                foreach (Transform child in go.m_Transform.m_Children.ToArray()) DestroyNow(child.m_GameObject);
                foreach (Component c in go.m_Components.ToArray()) if (c is Transform) c.m_Destroyed = true; else DestroyNow(c);
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                s_Roots.Remove(go);
                go.m_Destroyed = true;
            }
            else if (obj is Transform t && !t.m_GameObject.m_Destroyed) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Sleep(b, true);
                    if (b.m_Awoken) Call(b, "OnDestroy", null);
                    s_Behaviours.Remove(b);
                    s_Invokes.RemoveAll(i => i.target == b);
                }
                if (c is Collider col) Physics.s_Colliders.Remove(col);
                if (c is Rigidbody rb) Physics.s_Bodies.Remove(rb);
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        internal static void Walk(GameObject go, bool includeInactive, Action<GameObject> visit, bool force = false)
        {
            if (!force && !includeInactive && !go.activeInHierarchy) return;
            visit(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (includeInactive || force || child.m_GameObject.m_Active) Walk(child.m_GameObject, includeInactive, visit, force);
        }

        internal static GameObject Find(string name)
        {
            bool path = name.Contains("/");
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                if (path)
                {
                    string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                    if (root.name != parts[0]) continue;
                    Transform t = parts.Length > 1 ? root.m_Transform.Find(parts[1]) : root.m_Transform;
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                    continue;
                }
                GameObject found = null;
                Walk(root, false, g => { if (found == null && g.name == name) found = g; });
                if (found != null) return found;
            }
            return null;
        }

        // ---- messages

        static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (s_Methods.TryGetValue(key, out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
            return s_Methods[key] = list.ToArray();
        }

        /// <summary>Calls a method by name as Unity does for messages; exceptions are logged, not thrown.</summary>
        internal static object Call(Component target, string name, object value)
        {
            MethodInfo[] methods = Methods(target.GetType(), name);
            if (methods.Length == 0) return null;
            MethodInfo method = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) { method = m; break; }
                if (ps.Length == 0 && method == null) method = m;
            }
            if (method == null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong parameter " + (value == null ? "(none)" : value.GetType().Name));
                return null;
            }
            try { return method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static bool Deliver(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed || Methods(c.GetType(), name).Length == 0) continue;
                received = true;
                Call(c, name, value);
            }
            return received;
        }

        internal static void CheckReceiver(bool received, string name, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            owner.m_Coroutines.Add(c);
            s_Coroutines.Add(c);
            Resume(c);
            return c;
        }

        static bool Due(Coroutine c)
        {
            if (c.m_Stopped || c.m_Owner.m_Destroyed) return true;
            if (c.m_Wait is WaitForSeconds) return Time.time >= c.m_ResumeTime - 1e-4f;
            if (c.m_Wait is Coroutine inner) return inner.m_Done;
            return Time.frameCount >= c.m_ResumeFrame;
        }

        static void Resume(Coroutine c)
        {
            while (true)
            {
                if (c.m_Stopped || c.m_Owner.m_Destroyed || c.m_Stack.Count == 0) { Finish(c); return; }
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (!more) { c.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                if (y is WaitForSeconds w) c.m_ResumeTime = Time.time + w.m_Seconds;
                c.m_Wait = y;
                c.m_ResumeFrame = Time.frameCount + 1;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            c.m_Owner.m_Coroutines.Remove(c);
        }

        // ---- Instantiate

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component oc ? oc.m_GameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> sources = new List<GameObject>();
            Walk(source, true, g => sources.Add(g));
            foreach (GameObject g in sources)
            {
                GameObject copy = new GameObject(g.name, true) { layer = g.layer, tag = g.tag };
                copy.m_Active = g.m_Active;
                copy.m_IsAsset = false;
                map[g] = copy;
                if (g.m_Transform is RectTransform) copy.AddComponent(typeof(RectTransform));
                map[g.m_Transform] = copy.m_Transform;
                foreach (Component c in g.m_Components)
                {
                    if (c is Transform) continue;
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_GameObject = copy;
                    copy.m_Components.Add(cc);
                    map[c] = cc;
                }
            }
            foreach (GameObject g in sources)
            {
                if (g == source) continue;
                Transform t = ((GameObject)map[g]).m_Transform;
                t.m_Parent = (Transform)map[g.m_Transform.m_Parent];
                t.m_Parent.m_Children.Add(t);
            }
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);

            GameObject root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            s_Roots.Add(root);
            if (position.HasValue) root.m_Transform.m_LocalPosition = position.Value;
            if (rotation.HasValue) root.m_Transform.m_LocalRotation = rotation.Value;
            foreach (GameObject g in sources)
                foreach (Component c in ((GameObject)map[g]).m_Components)
                    if (!(c is Transform)) ComponentAdded(c, false);
            if (!s_Loading && root.activeInHierarchy) Activate(root);
            return map[original];
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    // Non-public fields of types outside this assembly are never copied, even when
                    // marked [SerializeField]. Unity's Instantiate copies such fields as well.
                    if (!engine && !f.IsPublic) continue;
                    object value = CloneValue(f.GetValue(from), map, out bool keep);
                    if (keep) f.SetValue(to, value);
                }
            }
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, out bool keep)
        {
            keep = true;
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type vt = value.GetType();
            if (vt.IsValueType || vt == typeof(string)) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, out _), i);
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value) copy.Add(CloneValue(item, map, out _));
                return copy;
            }
            if (vt.IsSerializable && !typeof(Delegate).IsAssignableFrom(vt) && !(value is IEnumerable))
            {
                object copy = Activator.CreateInstance(vt, true);
                CopyFields(value, copy, vt, map);
                return copy;
            }
            keep = false;
            return null;
        }
    }
}
