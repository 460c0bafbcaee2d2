/*
 * Stand-in for the Unity engine (not Unity's code): objects, components, the transform hierarchy
 * and the frame loop (Engine.Frame), with just the members that the app's scripts call. The host
 * builds the scenes and calls Engine.Frame once a frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static object Live(Object o) { return (object)o == null || o.destroyed ? null : o; }
        public static bool operator ==(Object a, Object b) { return Live(a) == Live(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Live(o) != null; }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) { if (o) Engine.toDestroy.Add(o); }
        public static void DontDestroyOnLoad(Object o) { Engine.kept.Add(o is Component c ? c.gameObject : (GameObject)o); }

        /// <summary>
        /// Without a position the copy goes to the origin with identity rotation, unlike Unity,
        /// which keeps the original's position and rotation.
        /// </summary>
        public static Object Instantiate(Object original) { return Instantiate(original, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Anything other than a GameObject comes back as the same instance, uncopied, unlike
            // Unity, which clones a component's whole GameObject and returns the copied component.
            if (!(original is GameObject go)) return original;
            var map = new Dictionary<object, object>();
            var copy = CopyTree(go, null, map);
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            // The copy keeps the source's name, unlike Unity, which appends "(Clone)".
            var go = new GameObject(src.name);
            go.active = src.active;
            map[src] = go;
            go.components.Clear();
            foreach (var c in src.components)
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = go;
                if (copy is MonoBehaviour m) { m.started = false; m.routines = new List<Coroutine>(); }
                if (copy is Transform t) { t.parentT = parent; t.children = new List<Transform>(); go.transform = t; parent?.children.Add(t); }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Events.UnityEvent e) f.SetValue(c, e.Copy());
                    else if (v != null && map.TryGetValue(v, out var copy)) f.SetValue(c, copy);
                }
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var live = Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy);
            if (type == typeof(GameObject)) return live.ToArray();
            return live.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal bool active = true;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Only the flag is set: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T AddComponent<T>() where T : Component, new()
        {
            // The new script gets no Awake or OnEnable call, unlike Unity, which calls them at
            // once; here its first call is Start, in the next Engine.Frame.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// The options are ignored: a message with no receiver is dropped silently even with
        /// RequireReceiver, unlike Unity, which logs an error then.
        /// </summary>
        public void SendMessage(string method, SendMessageOptions options)
        {
            foreach (var c in components.ToList())
                Engine.Call(c, method);
        }

        /// <summary>An active object by name, oldest first; "A/B" walks down from the root A.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            var root = Engine.objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.name == parts[0]
                && (parts.Length == 1 || o.transform.parentT == null));
            if (root == null || parts.Length == 1) return root;
            var t = root.transform.Find(string.Join("/", parts.Skip(1)));
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float end;
        public WaitForSeconds(float seconds) { end = Time.time + seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal int stepped;
        internal bool done;
        internal MonoBehaviour owner;

        internal void Step()
        {
            stepped = Time.frameCount;
            while (true)
            {
                if (waiting is WaitForSeconds w && Time.time < w.end) return;
                if (waiting is CustomYieldInstruction y && y.keepWaiting) return;
                if (waiting is Coroutine c && !c.done) return;
                waiting = null;
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.Report(owner, e); done = true; return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waiting = top.Current;
                return;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            routines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { routines.RemoveAll(c => c.stack.Contains(routine)); }
        public void StopAllCoroutines() { routines.Clear(); }
        /// <summary>
        /// Writes to standard error, unlike Unity, which sends the message to the log through
        /// Debug.Log.
        /// </summary>
        public static void print(object message) { Console.Error.WriteLine(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// worldPositionStays is ignored and position and rotation are left untouched either way,
        /// unlike Unity, where passing false keeps the local values and so moves the object in
        /// world space.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        /// <summary>A child by name, or a path of names down the hierarchy.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void Rotate(float x, float y, float z) { rotation.eulerAngles += new Vector3(x, y, z); }
        public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
        public void Translate(Vector3 v) { position += v; }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin, offsetMax;
        /// <summary>Set by the scene: no layout is computed.</summary>
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    /// <summary>The frame loop that the Unity player runs; the host calls Frame.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static int pendingScene = -1;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Start once, then Update, on every script of every active object; then the
        /// coroutines, the deferred destroys and a pending scene load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            var scripts = Scripts();
            foreach (var s in scripts)
                if (!s.started && Runs(s)) { s.started = true; Call(s, "Start"); }
            foreach (var s in scripts)
                if (s.started && Runs(s)) Call(s, "Update");
            foreach (var s in Scripts())
                foreach (var c in s.routines.ToList())
                    if (Runs(s) && s.routines.Contains(c) && c.stepped != Time.frameCount) c.Step();
            foreach (var s in Scripts())
                s.routines.RemoveAll(c => c.done || !s.gameObject.activeInHierarchy);
            Input.EndFrame();
            foreach (var o in toDestroy.ToList()) Remove(o);
            toDestroy.Clear();
            if (pendingScene >= 0) SceneManagement.SceneManager.LoadScene(pendingScene);
        }

        /// <summary>Clears the whole engine, kept objects too: a new start of the player.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Remove(o);
            kept.Clear();
            toDestroy.Clear();
            pendingScene = -1;
            Time.time = 0;
        }

        internal static void Unload()
        {
            pendingScene = -1;
            foreach (var o in objects.Where(o => o.transform.parentT == null && !kept.Contains(o)).ToList()) Remove(o);
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Runs(MonoBehaviour s) { return !s.destroyed && s.enabled && s.gameObject.activeInHierarchy; }

        internal static void Remove(Object o)
        {
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
                go.transform.SetParent(null);
                foreach (var c in go.components) c.destroyed = true;
                objects.Remove(go);
                kept.Remove(go);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        /// <summary>Calls a script's method by name, of any access, printing what it throws.</summary>
        internal static void Call(Component c, string method)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Report(c, e.InnerException); }
        }

        internal static void Report(Component c, Exception e)
        {
            Console.Error.WriteLine(c.GetType().Name + ": " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }
    }
}
