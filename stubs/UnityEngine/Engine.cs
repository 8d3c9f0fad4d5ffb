// Stand-in for the Unity engine: the frame loop, scenes, messages, cloning and destruction, Time and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static int quiet;
        internal static string pendingLoad;

        public static bool QuitRequested;
        public static int ExceptionCount;
        public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.destroyed && !g.asset).ToArray();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static GameObject CreatePrefab(string name) => new GameObject(name) { assetRoot = true };

        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT is null && !g.keep && !g.asset) DestroyNow(g);
            Time.levelLoad = Time.now;
            quiet++;
            try { scenes[name](); }
            finally { quiet--; }
            foreach (Component c in comps.ToArray()) if (c is MonoBehaviour m) Refresh(m);
        }

        // one frame: fixed steps with physics, Update, coroutines, LateUpdate, OnGUI, destroys, level load, input edges
        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = 1f / 60f;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.delta = Time.unscaledDeltaTime * Time.timeScale;
            Time.now += Time.delta;
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Starts();
                Time.inFixed = true;
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            Starts();
            SendAll("Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.owner.destroyed) c.done = true;
                if (!c.done && c.frame < Time.frameCount && (c.waitFor is null || c.waitFor.done) && c.resumeAt <= Time.now) Advance(c);
            }
            routines.RemoveAll(c => c.done);
            SendAll("LateUpdate");
            SendAll("OnGUI");
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            comps.RemoveAll(c => c.destroyed);
            objects.RemoveAll(g => g.destroyed);
            if (pendingLoad != null)
            {
                string s = pendingLoad;
                pendingLoad = null;
                LoadScene(s);
            }
            Input.EndFrame();
        }

        // a click on the text of a button that an OnGUI draws: one frame, true when a button took it
        public static bool ClickButton(string text)
        {
            GUILayout.clicked = text;
            Step();
            bool taken = GUILayout.clicked == null;
            GUILayout.clicked = null;
            return taken;
        }

        public static void Step(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Step(); }

        // sends a message such as OnApplicationFocus to every live script
        public static void Broadcast(string message, object value = null)
        {
            foreach (Component c in comps.ToArray()) if (c is MonoBehaviour m && m.live) Call(m, message, value, true);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parentT is null) DestroyNow(g);
            objects.Clear();
            comps.Clear();
            doomed.Clear();
            routines.Clear();
            scenes.Clear();
            pendingLoad = null;
            quiet = 0;
            Physics.contacts.Clear();
            Time.timeScale = 1f;
            Time.now = Time.fixedNow = Time.levelLoad = Time.unscaledTime = 0;
            Time.frameCount = 0;
            Input.Reset();
            Screen.SetResolution(1920, 1080, true);
            Application.platform = RuntimePlatform.LinuxPlayer;
            QuitRequested = false;
            ExceptionCount = 0;
            PlayerPrefs.Load();
            Random.Seed(1);
            Steamworks.SteamAPI.Reset();
        }

        static void Starts()
        {
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour m && m.live && !m.started)
                {
                    m.started = true;
                    Call(m, "Start", null, false);
                }
        }

        static void SendAll(string message)
        {
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour m && m.live && m.started) Call(m, message, null, false);
        }

        internal static Component Attach(GameObject g, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.components.Add(c);
            comps.Add(c);
            return c;
        }

        // brings a script's Awake/OnEnable/OnDisable in line with its object's state
        internal static void Refresh(MonoBehaviour m)
        {
            if (quiet > 0 || m.destroyed || m.go.asset) return;
            bool active = m.go.activeInHierarchy;
            if (active && !m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake", null, false);
                active = m.go.activeInHierarchy;
            }
            bool on = active && m.enabled && !m.destroyed;
            if (on && !m.live)
            {
                m.live = true;
                Call(m, "OnEnable", null, false);
            }
            else if (!on && m.live)
            {
                m.live = false;
                Call(m, "OnDisable", null, false);
            }
            if (!active) foreach (Coroutine c in routines) if (c.owner == m) c.done = true;
        }

        internal static void RefreshTree(GameObject g)
        {
            if (quiet > 0) return;
            foreach (MonoBehaviour m in g.GetComponentsInChildren<MonoBehaviour>(true)) Refresh(m);
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        // calls a message method by name, private ones too; an exception is printed and counted
        internal static void Call(Component c, string name, object arg, bool withArg)
        {
            if (c.destroyed) return;
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name, withArg), out MethodInfo mi))
            {
                for (Type t = type; mi == null && t != null && t != typeof(Component); t = t.BaseType)
                {
                    MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
                    mi = found.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault();
                }
                methods[(type, name, withArg)] = mi;
            }
            if (mi == null) return;
            try { mi.Invoke(c, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            ExceptionCount++;
            Debug.LogException(e);
        }

        internal static void Advance(Coroutine c)
        {
            c.waitFor = null;
            c.frame = Time.frameCount;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) c.resumeAt = Time.now + w.seconds;
                c.waitFor = y as Coroutine;
                return;
            }
            c.done = true;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                MonoBehaviour[] ms = g.GetComponentsInChildren<MonoBehaviour>(true);
                foreach (MonoBehaviour m in ms) if (m.live) { m.live = false; Call(m, "OnDisable", null, false); }
                foreach (MonoBehaviour m in ms) if (m.awoken) Call(m, "OnDestroy", null, false);
                foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
                {
                    t.go.destroyed = true;
                    foreach (Component c in t.go.components) c.destroyed = true;
                }
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m)
                {
                    if (m.live) { m.live = false; Call(m, "OnDisable", null, false); }
                    if (m.awoken) Call(m, "OnDestroy", null, false);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        // copies a hierarchy as Unity's serialisation would: new components, serialised fields copied, inner references remapped
        internal static Object Clone(Object original)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            quiet++;
            GameObject copy;
            try
            {
                copy = CloneObject(root, null, map);
                copy.name = root.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                copy.transform.position = root.transform.position;
                copy.transform.rotation = root.transform.rotation;
            }
            finally { quiet--; }
            RefreshTree(copy);
            return map[original];
        }

        static GameObject CloneObject(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(g.name) { layer = g.layer, tag = g.tag };
            map[g] = copy;
            map[g.transform] = copy.transform;
            if (!g.activeSelf) copy.SetActive(false);
            if (!(parent is null)) copy.transform.SetParent(parent, false);
            foreach (Component c in g.components) if (!(c is Transform)) map[c] = Attach(copy, c.GetType());
            foreach (Transform child in g.transform.children) CloneObject(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (CopyValue(f.GetValue(from), f.FieldType, map, depth, out object v)) f.SetValue(to, v);
                }
        }

        // false when Unity would not serialise a value of this type
        static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (v is Object o && map.TryGetValue(o, out Object inner)) result = inner;
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsValueType && depth < 7)) return true;
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                if (!CopyValue(null, element, map, depth + 1, out _)) return false;
                if (v == null) return true;
                IList src = (IList)v;
                IList dst = type.IsArray ? Array.CreateInstance(element, src.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < src.Count; i++)
                {
                    CopyValue(src[i], element, map, depth + 1, out object e);
                    if (type.IsArray) dst[i] = e; else dst.Add(e);
                }
                result = dst;
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.IsAbstract || depth >= 7) return false;
            if (v == null) return true;
            result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, result, type, map, depth + 1);
            return true;
        }
    }

    public static class Time
    {
        internal static double now, fixedNow, levelLoad;
        internal static float delta = 1f / 60f;
        internal static bool inFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float time => (float)(inFixed ? fixedNow : now);
        public static float unscaledDeltaTime { get; internal set; } = 1f / 60f;
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; internal set; }
        public static float timeSinceLevelLoad => (float)(now - levelLoad);
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer, WP8Player, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { Engine.QuitRequested = true; }
        public static void LoadLevel(string name) { Engine.pendingLoad = name; }
    }
}
