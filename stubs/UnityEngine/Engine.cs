// The stand-in engine's loop (not a Unity type): it ticks frames at a fixed step and sends the
// messages Unity sends by name (Awake, Start, FixedUpdate, Update, LateUpdate, OnDestroy,
// OnApplicationQuit), runs coroutines and Invoke calls, destroys at the end of the frame,
// loads the scenes the start registered, makes blank prefabs for Resources, copies objects for
// Instantiate, and fills a placed component's serialized fields as a scene would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The length of one frame, in seconds of game time.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>Exceptions the game's code threw inside a message, a coroutine or an Invoke.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static double time, realtime, fixedAccumulator;
        internal static int frameCount;
        public static string loadedScene = "";

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Type[]> prefabComponents = new Dictionary<string, Type[]>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static string pendingScene;

        private class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float repeat;
        }

        // ---------------------------------------------------------------- what the start uses

        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }

        /// <summary>The components an untyped Resources.Load of this path carries.</summary>
        public static void RegisterPrefab(string path, params Type[] components) { prefabComponents[path] = components; }

        /// <summary>Places a component at a scene path as a scene would: serialized fields filled, then Awake.</summary>
        public static T Place<T>(string path) where T : Component { return (T)Place(path, typeof(T)); }
        public static Component Place(string path, Type type) { return AddComponent(FindPath(path), type, true); }

        /// <summary>Unloads the scene now and runs the builder the start registered for it.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                // Unity's SceneManager.LoadScene finishes on the next frame. Here the old roots
                // are destroyed at once, with OnDestroy for woken behaviours, and the builder runs
                // before this call returns, so the new scene's Awake calls happen inside it.
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            }
            loadedScene = name;
            Action build;
            if (sceneBuilders.TryGetValue(name, out build)) build();
            else Debug.LogError("Scene '" + name + "' is not registered.");
        }

        internal static AsyncOperation RequestScene(string name)
        {
            // Unity's LoadSceneAsync loads over several frames. Here the request is only noted,
            // and Tick loads the scene at the very end of the current frame.
            pendingScene = name;
            return new AsyncOperation();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            // Unity's frames vary in length, but here every frame is FrameTime long. Seconds
            // therefore become a rounded frame count, and Run never ticks fewer than one frame:
            // Run(0) ticks 1 frame and Run(1) ticks 50.
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Tick();
        }

        /// <summary>One frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, then destruction and scene loads.</summary>
        public static void Tick()
        {
            frameCount++;
            realtime += FrameTime;
            // Unity measures Time.deltaTime, but here it is fixed at FrameTime times timeScale.
            // With timeScale 0, game time stands still while realtime still grows by FrameTime.
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;

            List<MonoBehaviour> list = behaviours.ToList();
            foreach (MonoBehaviour mb in list)
            {
                if (Live(mb) && mb.enabled && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast(list, "FixedUpdate");
                Time.deltaTime = dt;
            }
            Broadcast(list, "Update");
            RunInvokes();
            RunCoroutines();
            Broadcast(list, "LateUpdate");

            List<KeyValuePair<Object, double>> due = destroyQueue.Where(d => d.Value <= time + 1e-6).ToList();
            destroyQueue.RemoveAll(d => d.Value <= time + 1e-6);
            foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
            behaviours.RemoveAll(b => b.destroyed);
            if (pendingScene != null) LoadScene(pendingScene);
        }

        public static void Quit()
        {
            Broadcast(behaviours.ToList(), "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Unloads the scene (for a fresh start in tests); objects kept across loads, the clock and registrations stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            }
            behaviours.RemoveAll(b => b.destroyed);
            destroyQueue.Clear();
            errors.Clear();
            pendingScene = null;
            loadedScene = "";
            Time.timeScale = 1f;
        }

        /// <summary>Every live object of the scene, roots first.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed).ToList();
        }

        /// <summary>Sends a message by name, as Unity's SendMessage does; false when no method takes it.</summary>
        public static bool Send(Component target, string message, params object[] args)
        {
            // Unity's SendMessage logs an error by default when no method takes the message. Here
            // the call just returns false.
            MethodInfo m = FindMessage(target.GetType(), message, args.Length);
            if (m == null) return false;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            return true;
        }

        // ---------------------------------------------------------------- object model

        internal static void Register(GameObject go) { objects.Add(go); }

        private static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        private static void Broadcast(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (Live(mb) && mb.enabled && mb.started) Send(mb, message);
            }
        }

        private static readonly HashSet<string> reported = new HashSet<string>();

        /// <summary>Keeps every exception; prints each distinct one once, as a collapsed console does.</summary>
        internal static void Report(Exception e)
        {
            errors.Add(e);
            if (reported.Add(e.ToString())) Console.Error.WriteLine("Exception: " + e);
        }

        private static MethodInfo FindMessage(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            MethodInfo found;
            if (messages.TryGetValue(key, out found)) return found;
            MethodInfo fallback = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod) continue;
                    int n = m.GetParameters().Length;
                    if (n == argc && found == null) found = m;
                    else if (n == 0 && fallback == null) fallback = m;
                }
                if (found != null) break;
            }
            found = found ?? fallback;
            messages[key] = found;
            return found;
        }

        internal static bool IsStandIn(Type type) { return type.Assembly == typeof(Object).Assembly; }

        /// <summary>GetComponent adds a missing stand-in component, never a project one.</summary>
        internal static bool AutoAdd(Type type)
        {
            return IsStandIn(type) && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour)
                && type != typeof(Transform) && type != typeof(Collider);
        }

        internal static Component AddComponent(GameObject go, Type type, bool serialized)
        {
            if (type == typeof(Transform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.attach(go);
            go.components.Add(c);
            if (serialized) FillSerialized(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.isAsset)
            {
                behaviours.Add(mb);
                if (go.activeInHierarchy)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
            }
            return c;
        }

        /// <summary>Awake for every component that has just come into an active hierarchy; stops coroutines of one that left it.</summary>
        internal static void ActivationChanged(GameObject go)
        {
            if (go.isAsset) return;
            if (!go.activeInHierarchy)
            {
                foreach (Coroutine co in coroutines)
                {
                    if (!co.owner.destroyed && !co.owner.gameObject.activeInHierarchy) co.done = true;
                }
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.awoken && !mb.destroyed)
                {
                    // Only Awake is sent when an object becomes active. Unity would also send
                    // OnEnable to enabled behaviours.
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Transform)) DestroyNow(c);
                }
                go.destroyed = true;
                go.transform.destroyed = true;
                Transform parent = go.transform.parent;
                if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }
            if (comp is Transform) return;
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null && mb.awoken) Send(mb, "OnDestroy");
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // Unity's DontDestroyOnLoad works only on root objects and warns otherwise. Here any
            // object or component marks its whole root as kept.
            go.transform.root.gameObject.keepOnLoad = true;
        }

        internal static GameObject FindPath(string path)
        {
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (!path.Contains("/"))
            {
                foreach (GameObject g in objects)
                {
                    if (!g.destroyed && g.name == path && g.activeInHierarchy) return g;
                }
            }
            GameObject root = objects.FirstOrDefault(g => !g.destroyed && g.transform.parent == null && g.name == parts[0]);
            if (root == null) root = new GameObject(parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed) return c;
                }
            }
            return null;
        }

        // ---------------------------------------------------------------- serialized fields

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !SerializableType(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || IsStandIn(t)) yield return f;
                }
            }
        }

        private static bool SerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (IsStandIn(t) && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        /// <summary>
        /// As a scene fills a component: lists and arrays left null become empty, strings "", and a
        /// reference of a stand-in type a blank object named after the field ([HideInInspector]
        /// references are left to the code).
        /// </summary>
        private static void FillSerialized(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (IsStandIn(f.DeclaringType) || f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType) f.SetValue(c, Activator.CreateInstance(t));
                else if (t == typeof(string)) f.SetValue(c, "");
                else if (IsStandIn(t) && !f.IsDefined(typeof(HideInInspector), true) && !t.IsAbstract)
                {
                    if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                    {
                        GameObject blank = new GameObject(f.Name, c.gameObject.isAsset);
                        blank.transform.SetParent(c.transform, false);
                        f.SetValue(c, t == typeof(GameObject) ? blank : (object)blank.GetComponent(t));
                    }
                    else
                    {
                        Object o = (Object)Activator.CreateInstance(t, true);
                        o.name = f.Name;
                        f.SetValue(c, o);
                    }
                }
            }
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(src, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                foreach (FieldInfo f in SerializedFields(p.Key.GetType()))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(p.Value, Remap(f.GetValue(p.Key), map));
                }
                if (p.Key is Behaviour b) ((Behaviour)p.Value).enabled = b.enabled;
            }
            copy.name = src.name + "(Clone)";
            Materialize(copy);
            ActivationChanged(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, true);
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = AddComponent(go, c.GetType(), false);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                CloneTree(child.gameObject, map, pairs).transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void Materialize(GameObject go)
        {
            go.isAsset = false;
            Register(go);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb) behaviours.Add(mb);
            }
            foreach (Transform child in go.transform.children) Materialize(child.gameObject);
        }

        private static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (v is Object && map.TryGetValue(v, out mapped)) return mapped;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(Remap(e, map));
                return copy;
            }
            if (!t.IsValueType && !(v is Object) && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string))
            {
                object copy = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsInitOnly) f.SetValue(copy, Remap(f.GetValue(v), map));
                }
                return copy;
            }
            return v;
        }

        // ---------------------------------------------------------------- Resources

        internal static string ResourcesFolder
        {
            get { return System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        internal static TextAsset LoadText(string path)
        {
            TextAsset asset;
            if (texts.TryGetValue(path, out asset)) return asset;
            string file = System.IO.Path.Combine(ResourcesFolder, path + ".json");
            // Unity's Resources.Load reads several text extensions, but only a .json file under
            // the Resources folder beside the program is read here. As in Unity, an absent file
            // gives null.
            if (!System.IO.File.Exists(file)) return null;
            asset = new TextAsset(System.IO.File.ReadAllText(file));
            asset.name = System.IO.Path.GetFileName(path);
            texts[path] = asset;
            return asset;
        }

        /// <summary>A blank prefab: an empty object named after the path, carrying the requested component and those the start registered.</summary>
        internal static Object LoadPrefab(string path, Type type)
        {
            GameObject go;
            if (!prefabs.TryGetValue(path, out go))
            {
                // Unity's Resources.Load gives null for an unknown path. Here every path yields a
                // blank object, made once and then reused. A requested component the object lacks
                // is added rather than returned as null.
                go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
                Type[] registered;
                if (prefabComponents.TryGetValue(path, out registered))
                {
                    foreach (Type t in registered) AddComponent(go, t, true);
                }
                prefabs[path] = go;
            }
            if (type == null || type == typeof(GameObject) || type == typeof(Object)) return go;
            foreach (Component c in go.components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return AddComponent(go, type, true);
        }

        // ---------------------------------------------------------------- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        return;
                    }
                    continue;
                }
                object cur = top.Current;
                co.resumeFrame = frameCount + 1;
                co.waitFor = null;
                co.waitUntil = 0;
                if (cur is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                // Only WaitForSeconds (in scaled game time), another Coroutine and a nested
                // IEnumerator are actually waited on. Unlike Unity, any other yielded value, such
                // as an AsyncOperation or WaitForEndOfFrame, simply resumes on the next frame.
                if (cur is WaitForSeconds w) co.waitUntil = time + w.seconds;
                else if (cur is Coroutine other) co.waitFor = other;
                return;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                if (!co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (frameCount < co.resumeFrame || time + 1e-6 < co.waitUntil) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeCall { owner = owner, method = method, at = time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            invokes.RemoveAll(i => i.owner == (object)owner);
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.owner.destroyed) { invokes.Remove(call); continue; }
                if (time + 1e-6 < call.at || !invokes.Contains(call)) continue;
                if (call.repeat > 0) call.at += call.repeat;
                else invokes.Remove(call);
                Send(call.owner, call.method);
            }
        }
    }
}
