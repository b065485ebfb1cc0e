// Stand-in of the Unity engine API: the frame loop, the scene, levels, resources, input and logging.
// Engine is the stand-in's own host API: the host builds objects, registers levels and assets, feeds
// input and runs frames with Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        internal static List<string> loads = new List<string>();
        static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static int frame;

        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 pointer;
        public static bool pointerDown;
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public static readonly List<string> log = new List<string>();

        static Engine() { Clear(); }

        // A prefab asset: outside the scene, served by Resources.Load and Instantiate. Parent its
        // children before adding their components.
        public static GameObject Asset(string name)
        {
            var go = new GameObject(name) { asset = true };
            assets[name] = go;
            return go;
        }

        public static void RegisterLevel(string name, Action build) { levels[name] = build; }

        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            // FixedUpdate runs exactly once per Step, whatever deltaTime is, while Unity runs it
            // on its own fixed timestep, zero or more times a frame. No physics step follows, so
            // the frame loop itself never sends trigger or collision messages.
            Each("FixedUpdate");
            Each("Update");
            Resume(c => !(c.routine.Current is WaitForEndOfFrame) && !(c.routine.Current is Coroutine && !((Coroutine)c.routine.Current).done)
                && c.frame < frame && (!(c.routine.Current is WaitForSeconds) || Time.time >= c.until));
            Each("LateUpdate");
            // With no rendering here, the end of the frame comes straight after LateUpdate, and
            // WaitForEndOfFrame routines resume there.
            Resume(c => c.routine.Current is WaitForEndOfFrame);
            foreach (string level in loads.ToArray())
            {
                loads.Remove(level);
                // Unity's additive load brings in a scene file's objects; here a level is whatever
                // the delegate registered through RegisterLevel builds when it runs.
                levels[level]();
            }
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            keysDown.Clear();
        }

        // Empties the whole scene and the host's registrations.
        public static void Clear()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
                DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroys.Clear();
            assets.Clear();
            levels.Clear();
            loads.Clear();
            keysHeld.Clear();
            keysDown.Clear();
            axes.Clear();
            pointerDown = false;
            log.Clear();
            layers.Clear();
            foreach (string layer in new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water" })
                layers[layer] = layers.Count;
            frame = 0;
            Time.time = 0;
            // Random gets a fixed seed of 0 at each Clear, whereas Unity seeds its Random randomly
            // when the player starts.
            Random.source = new System.Random(0);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Live(b))
                    Call(b, method, null);
        }

        internal static MethodInfo Method(Type type, string name, bool withArgument)
        {
            var key = (type, name, withArgument);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0));
                methods[key] = found;
            }
            return found;
        }

        // Calls a method of that name with the argument, or without it; starts a returned IEnumerator
        // as a coroutine. False when the behaviour has no such method.
        static bool Call(MonoBehaviour b, string name, object value)
        {
            MethodInfo withArgument = Method(b.GetType(), name, true), without = Method(b.GetType(), name, false);
            bool fits = withArgument != null && (value == null || withArgument.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            MethodInfo m = value == null ? without ?? withArgument : fits ? withArgument : without;
            if (m == null)
                return false;
            try
            {
                var routine = m.Invoke(b, m == withArgument ? new[] { value } : null) as IEnumerator;
                if (routine != null)
                    Run(b, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static void Deliver(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.ToArray())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                        if (!b.destroyed)
                            received |= Call(b, method, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal static List<GameObject> Tree(GameObject go)
        {
            var tree = new List<GameObject> { go };
            foreach (Transform child in go.transform.children.ToArray())
                tree.AddRange(Tree(child.gameObject));
            return tree;
        }

        // Brings the behaviours of an object and its children in line with their active and enabled
        // state: Awake, OnEnable, OnDisable; deactivation stops their coroutines.
        internal static void Sync(GameObject go)
        {
            foreach (GameObject g in Tree(go))
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    bool active = g.activeInHierarchy;
                    if (active && !b.awoken)
                    {
                        b.awoken = true;
                        Call(b, "Awake", null);
                    }
                    bool on = active && b.enabled && !b.destroyed;
                    if (on != b.enabledCalled)
                    {
                        b.enabledCalled = on;
                        Call(b, on ? "OnEnable" : "OnDisable", null);
                    }
                    if (!active)
                        Stop(c => c.owner == b);
                }
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && ready(c))
                    Resume(c);
        }

        static void Resume(Coroutine c)
        {
            bool more = false;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (c.done)
                return;
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                if (c.waiter != null && !c.waiter.done)
                    Resume(c.waiter);
                return;
            }
            c.frame = frame;
            var wait = c.routine.Current as WaitForSeconds;
            if (wait != null)
                c.until = Time.time + wait.seconds;
            var inner = c.routine.Current as Coroutine;
            if (inner != null)
                inner.waiter = c;
        }

        internal static void Stop(Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(match).ToList())
                c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null)
                return;
            var go = o as GameObject;
            if (go != null)
            {
                go.transform.Attach(null);
                foreach (GameObject g in Tree(go))
                {
                    foreach (Component c in g.components.ToArray())
                        Kill(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (o is Component)
            {
                Kill((Component)o);
                ((Component)o).gameObject.components.Remove((Component)o);
            }
            o.destroyed = true;
        }

        static void Kill(Component c)
        {
            var b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.enabledCalled)
                {
                    b.enabledCalled = false;
                    Call(b, "OnDisable", null);
                }
                if (b.awoken)
                    Call(b, "OnDestroy", null);
                behaviours.Remove(b);
                Stop(co => co.owner == b);
            }
            c.destroyed = true;
        }

        // Copies a hierarchy with its components' fields; references inside it point at the copies.
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = Copy(source, null, map, pairs);
            // Every instance field is copied, private ones included, while Unity's Instantiate
            // copies only serialized fields. References into the copied tree are redirected to the
            // copies, arrays and generic lists are copied item by item, and other references stay
            // shared with the source.
            foreach (var pair in pairs)
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            return clone;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            // Only local position and rotation are carried over to the new transform, while
            // Unity's Instantiate copies the whole transform.
            var go = new GameObject(source.name) { asset = parent == null, active = source.active, tag = source.tag, layer = source.layer };
            go.transform.Attach(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                if (copy is MonoBehaviour)
                    behaviours.Add((MonoBehaviour)copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object && map.TryGetValue((Object)value, out mapped))
                return mapped;
            var array = value as Array;
            if (array != null)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        /// <summary>
        /// These are plain fields that Step writes; in Unity, Time.deltaTime and Time.time are
        /// read-only.
        /// </summary>
        public static float deltaTime, time;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.pointer; } }
        /// <summary>
        /// Only button 0 can be down, read from Engine.pointerDown; Unity also reports the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Engine.pointerDown; }
        public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static float GetAxis(string axis) { float v; return Engine.axes.TryGetValue(axis, out v) ? v : 0; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields so the host can set the resolution; Unity's Screen.width and
        /// Screen.height are read-only.
        /// </summary>
        public static int width = 1024, height = 768;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public static class Application
    {
        public static bool isEditor;

        // Builds the level that the host registered under this name at the end of the frame.
        public static void LoadLevelAdditive(string name)
        {
            if (Engine.levels.ContainsKey(name))
                Engine.loads.Add(name);
            else
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
        }
    }

    public static class Resources
    {
        /// <summary>
        /// This serves only objects registered through Engine.Asset, whatever their type, while
        /// Unity loads from Resources folders.
        /// </summary>
        public static Object Load(string name) { Object asset; return Engine.assets.TryGetValue(name, out asset) ? asset : null; }
        /// <summary>
        /// This does nothing here; Unity's version returns an AsyncOperation and frees assets that
        /// nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static bool isDebugBuild;
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        static void Write(string kind, object message)
        {
            Engine.log.Add(kind + message);
            Console.WriteLine(kind + message);
        }
    }

    public class LightmapData { }

    public static class LightmapSettings
    {
        // As in the engine, reading hands out a copy; only an assignment changes the slots.
        static LightmapData[] slots;
        public static LightmapData[] lightmaps { get { return slots == null ? null : (LightmapData[])slots.Clone(); } set { slots = value; } }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string name) { int layer; return Engine.layers.TryGetValue(name, out layer) ? layer : -1; }
    }

    public static class Physics
    {
        // Colliders count as spheres (SphereCollider's radius, else 0.5) around their object.
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Object.FindSceneObjectsOfType(typeof(Collider)))
            {
                if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0)
                    continue;
                float radius = c is SphereCollider ? ((SphereCollider)c).radius : 0.5f;
                Vector3 toCenter = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float miss = toCenter.sqrMagnitude - along * along;
                if (miss > radius * radius)
                    continue;
                float d = along - (float)Math.Sqrt(radius * radius - miss);
                if (d >= 0 && d <= distance && d < hit.distance)
                    hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * d, distance = d };
            }
            return hit.collider != null;
        }
    }
}
