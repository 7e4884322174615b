// The stand-in's own driver (not Unity's): registries of live objects, the frame loop (Start,
// FixedUpdate and 2D physics, Update, coroutines, LateUpdate), play mode, message dispatch by
// name, and the log of what the engine reports. The host example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly Dictionary<Type, List<Component>> s_ByType = new Dictionary<Type, List<Component>>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool s_Playing;
        internal static double s_Time;
        internal static long s_Frame;

        /// <summary>Everything the engine reported (sounds, links, logs), in order.</summary>
        public static readonly List<string> Events = new List<string>();
        /// <summary>Exceptions thrown by scripts and logged, as Unity logs them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static event Action<string> OnEvent;
        /// <summary>Called after every frame (the host watches the scene switches with it).</summary>
        public static event Action AfterFrame;

        internal static void Report(string what)
        {
            Events.Add(what);
            OnEvent?.Invoke(what);
        }

        /// <summary>A fresh launch: every object but DontDestroyOnLoad ones is gone, time and input restart, edit mode.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_GameObjects)
                if (!go.transform.root.gameObject.m_DontDestroy)
                {
                    go.m_Destroyed = true;
                    foreach (Component c in go.m_Components) c.m_Destroyed = true;
                }
            Compact();
            foreach (Coroutine c in s_Coroutines) if (c.m_Owner.m_Destroyed) c.m_Done = true;
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Playing = false;
            s_Time = 0;
            s_Frame = 0;
            Time.deltaTime = 0f;
            // Each reset sets a fixed 1920 by 1080 screen, whereas Unity reports the size of the
            // real display or window.
            Screen.width = 1920;
            Screen.height = 1080;
            Input.Reset();
            Physics2D.Reset();
            // Each reset uses a fixed seed, so every run gives the same random sequence; Unity
            // starts each launch from a different seed.
            UnityEngine.Random.InitState(12345);
            Events.Clear();
            Exceptions.Clear();
            YManager.Reset();
            YSupport.Reset();
            StoreSimulator.Launch();
        }

        static void Compact()
        {
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            foreach (List<Component> list in s_ByType.Values) list.RemoveAll(c => c.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        /// <summary>Enters play mode: every script of an active object gets Awake and OnEnable, then Start on the next frame.</summary>
        public static void EnterPlayMode()
        {
            s_Playing = true;
            foreach (MonoBehaviour mb in s_Behaviours) { mb.m_Awoken = mb.m_Started = mb.m_EnableState = false; }
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && go.activeInHierarchy) ActivationChanged(go, true);
        }

        public static void TouchDown(Vector2 screen) { Input.s_Queue.Enqueue((Input.Op.TouchDown, screen)); }
        public static void TouchMove(Vector2 screen) { Input.s_Queue.Enqueue((Input.Op.TouchMove, screen)); }
        public static void TouchUp() { Input.s_Queue.Enqueue((Input.Op.TouchUp, Vector2.zero)); }
        public static void MouseDown(Vector2 screen) { Input.s_Queue.Enqueue((Input.Op.MouseDown, screen)); }
        public static void MouseMove(Vector2 screen) { Input.s_Queue.Enqueue((Input.Op.MouseMove, screen)); }
        public static void MouseUp() { Input.s_Queue.Enqueue((Input.Op.MouseUp, Vector2.zero)); }

        /// <summary>One frame of dt seconds of game time (none pass in edit mode).</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            if (s_Playing) { s_Frame++; s_Time += dt; Time.deltaTime = dt; }
            Input.BeginFrame();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_EnableState && !mb.m_Started) { mb.m_Started = true; Message(mb, "Start"); }
            if (s_Playing)
            {
                StoreSimulator.Deliver();
                // FixedUpdate and one physics step run exactly once per frame with that frame's
                // dt, whereas Unity runs them at its fixed timestep, zero or several times in one
                // frame as time builds up.
                Broadcast("FixedUpdate");
                Physics2D.Step(dt);
            }
            Broadcast("Update");
            if (s_Playing) ResumeCoroutines();
            Broadcast("LateUpdate");
            Input.EndFrame();
            if (s_Frame % 600 == 0) Compact();
            AfterFrame?.Invoke();
        }

        /// <summary>Frames of 1/60 s until the given game time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = s_Time + seconds - 1e-6;
            do Frame(); while (s_Time < end);
        }

        /// <summary>Frames until the condition holds; false if it still fails after maxSeconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double end = s_Time + maxSeconds;
            while (!condition())
            {
                if (s_Time >= end) return false;
                Frame();
            }
            return true;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_EnableState || !mb.m_Started) continue;
                if (mb.m_FrameMethods == null)
                    mb.m_FrameMethods = new[] { Find(mb.GetType(), "FixedUpdate", 0), Find(mb.GetType(), "Update", 0), Find(mb.GetType(), "LateUpdate", 0) };
                MethodInfo m = mb.m_FrameMethods[message == "FixedUpdate" ? 0 : message == "Update" ? 1 : 2];
                if (m != null) Call(m, mb, null);
            }
        }

        internal static bool CanRun(MonoBehaviour mb)
        {
            return s_Playing || mb.GetType().IsDefined(typeof(ExecuteInEditMode), true);
        }

        internal static void Register(Component c)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                if (!s_ByType.TryGetValue(t, out List<Component> list)) s_ByType[t] = list = new List<Component>();
                list.Add(c);
            }
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
        }

        internal static Component[] All<T>()
        {
            return s_ByType.TryGetValue(typeof(T), out List<Component> list) ? list.ToArray() : new Component[0];
        }

        /// <summary>The object's activity in the hierarchy flipped: OnEnable/OnDisable down the subtree.</summary>
        internal static void ActivationChanged(GameObject root, bool active)
        {
            List<GameObject> flipped = new List<GameObject>();
            Gather(root.transform, flipped);
            foreach (GameObject go in flipped)
            {
                if (go.m_Destroyed || go.activeInHierarchy != active) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed) c.OnHierarchyActive(active);
            }
        }
        static void Gather(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.m_Children)
                if (child.gameObject.activeSelf) Gather(child, list);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = new List<GameObject>();
                GatherAll(go.transform, all);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray()) { c.OnDestroyed(); c.m_Destroyed = true; }
                    g.m_Destroyed = true;
                }
            }
            else if (obj is Component comp)
            {
                comp.OnDestroyed();
                comp.m_Destroyed = true;
                comp.gameObject.m_Components.Remove(comp);
            }
            else obj.m_Destroyed = true;
        }
        static void GatherAll(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.m_Children) GatherAll(child, list);
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name, int args)
        {
            if (s_Methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
                if (found != null) break;
            }
            s_Methods[(type, name, args)] = found;
            return found;
        }

        static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        /// <summary>Calls a Unity message (Awake, Update, ...) if the script declares it, at any access level.</summary>
        internal static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m != null) Call(m, mb, null);
        }

        internal static void TriggerMessage(GameObject go, string name, Collider2D other)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour mb) || !CanRun(mb)) continue;
                MethodInfo m = Find(mb.GetType(), name, 1);
                if (m != null) Call(m, mb, new object[] { other });
            }
        }

        /// <summary>
        /// Unity's SendMessage: every script on an active object, private methods too; the most derived
        /// method whose parameter takes the value, else the parameterless one.
        /// </summary>
        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !(c is MonoBehaviour mb)) continue;
                    MethodInfo m = hasValue && value != null ? FindTaking(mb.GetType(), name, value) : null;
                    if (m != null) { received = true; Call(m, mb, new[] { value }); continue; }
                    m = Find(mb.GetType(), name, 0);
                    if (m != null) { received = true; Call(m, mb, null); }
                }
            if (received) Report("message " + name + " to " + go.name);
            else if (options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
        static MethodInfo FindTaking(Type type, string name, object value)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (m.Name == name && p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value)) return m;
                }
            return null;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, object value, bool hasValue)
        {
            if (!owner.gameObject.activeInHierarchy) return StartCoroutine(owner, null, name);
            MethodInfo m = hasValue ? Find(owner.GetType(), name, 1) : Find(owner.GetType(), name, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)Call(m, owner, hasValue ? new[] { value } : null);
            return routine == null ? null : StartCoroutine(owner, routine, name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Routine = routine, m_Owner = owner, m_Name = name };
            owner.m_Coroutines.Add(c);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.m_Done) return;
            if (!more) { Stop(c); return; }
            c.m_ResumeFrame = s_Frame + 1;
            // Only WaitForSeconds delays a coroutine past the next frame. Any other yielded value,
            // a Coroutine included, resumes it after one frame, whereas Unity waits for a yielded
            // Coroutine to finish.
            c.m_ResumeTime = c.m_Routine.Current is WaitForSeconds w ? s_Time + w.m_Seconds - 1e-6 : 0;
        }

        internal static void Stop(Coroutine c)
        {
            c.m_Done = true;
            c.m_Owner.m_Coroutines.Remove(c);
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && s_Frame >= c.m_ResumeFrame && s_Time >= c.m_ResumeTime) Step(c);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- serialization ----

        /// <summary>
        /// What Unity's serializer leaves in a new component: null strings, arrays and lists of
        /// serialized fields become empty, [Serializable] class fields get an instance.
        /// </summary>
        internal static void ApplySerializedDefaults(object target, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(target);
                    if (ft == typeof(string)) { if (v == null) f.SetValue(target, ""); }
                    else if (ft.IsArray)
                    {
                        if (v == null) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (IsSerializableClass(ft.GetElementType()))
                        {
                            Array a = (Array)v;
                            for (int i = 0; i < a.Length; i++)
                            {
                                if (a.GetValue(i) == null) a.SetValue(Activator.CreateInstance(ft.GetElementType(), true), i);
                                ApplySerializedDefaults(a.GetValue(i), depth + 1);
                            }
                        }
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    { if (v == null) f.SetValue(target, Activator.CreateInstance(ft)); }
                    else if (IsSerializableClass(ft))
                    {
                        if (v == null) f.SetValue(target, v = Activator.CreateInstance(ft, true));
                        ApplySerializedDefaults(v, depth + 1);
                    }
                }
        }
        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }
    }
}
