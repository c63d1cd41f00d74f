// Stand-in for the Unity engine (UnityEngine), which can't be had here: not the engine, only the
// objects, components and frame loop that the game's scripts call, so that they run in plain .NET.
// Kept from Unity: messages called by name (Awake at first activation, OnEnable/OnDisable at each
// change of active-in-hierarchy, Start before the first Update); Destroy at the end of the frame; a
// destroyed object == null; Instantiate copies a hierarchy and its public fields, references inside
// it pointing at the copy; Find and FindObjectOfType see active objects only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// ToString gives the bare name here, unlike Unity, which also appends the type in
        /// parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool x = a, y = b;
            return x && y ? ReferenceEquals(a, b) : x == y;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object o)
        {
            if (o)
                Engine.doomed.Add(o);
        }

        public static Object FindObjectOfType(Type type)
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .FirstOrDefault(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled));
        }

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform)
                    continue;
                // Only public fields are copied, so a private field keeps the value its
                // constructor gives, unlike Unity, whose Instantiate also copies private fields
                // marked [SerializeField].
                foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object v = f.GetValue(from);
                    f.SetValue(pair.Value, v is Object o && map.ContainsKey(o) ? map[o] : v);
                }
            }
            copy.Refresh();
            return copy;
        }

        static GameObject Copy(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(from.name) { live = false, activeSelf = from.activeSelf };
            Transform t = go.transform;
            map[from] = go;
            map[from.transform] = t;
            t.localPosition = from.transform.localPosition;
            t.localScale = from.transform.localScale;
            ((RectTransform)t).sizeDelta = ((RectTransform)from.transform).sizeDelta;
            t.parentT = parent;
            if (parent != null)
                parent.children.Add(t);
            foreach (Component c in from.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in from.transform.children)
                Copy(child.gameObject, t, map);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        // Whether the messages last sent said active; Refresh brings it in line with the hierarchy.
        internal bool live = true;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            // Every object gets a RectTransform as its transform, even outside any UI, unlike
            // Unity, where a plain GameObject has a Transform.
            transform = new RectTransform { go = this };
            this.components.Add(transform);
            foreach (Type t in components)
                AddComponent(t);
        }

        /// <summary>
        /// Only whole names are compared, so a name with '/' finds nothing unless an object is
        /// named exactly that. Unity reads such a name as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (live && c is MonoBehaviour m)
                m.Wake();
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        internal void Refresh()
        {
            bool on = activeInHierarchy;
            if (on == live || destroyed)
                return;
            live = on;
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
            {
                if (live != on)
                    return;
                if (on)
                    m.Wake();
                else if (m.enabled)
                    m.Send("OnDisable");
            }
            foreach (Transform c in transform.children.ToArray())
                c.gameObject.Refresh();
        }

        /// <summary>
        /// No OnDestroy message reaches the destroyed scripts, here or in Component.Kill, unlike
        /// Unity, which calls OnDestroy on each script that had woken.
        /// </summary>
        internal void Kill()
        {
            activeSelf = false;
            Refresh();
            foreach (Transform c in transform.children.ToArray())
                c.gameObject.Kill();
            transform.parentT?.children.Remove(transform);
            foreach (Component c in components)
                c.destroyed = true;
            destroyed = true;
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        internal void Kill()
        {
            if (this is MonoBehaviour m && go.live && m.enabled)
                m.Send("OnDisable");
            destroyed = true;
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so setting it sends no OnEnable or OnDisable. In Unity, enabled is a
        /// property whose change sends them at once.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (enabled && go.live && !destroyed)
                Send("OnEnable");
        }

        // Calls a message method by name, private or not, as Unity does; an exception is logged.
        internal void Send(string message)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
            {
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(GetType(), message)] = method;
            }
            if (method != null)
                Engine.Guard(() => method.Invoke(this, null));
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }

        // Scale is left out: a world position is the sum of the local ones.
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent. Unity's
        /// SetParent(parent) keeps the world position instead and changes the local one.
        /// </summary>
        public void SetParent(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            go.Refresh();
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parentT == null ? 0 : parentT.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentT == null)
                return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Min(index, parentT.children.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The host's side of this stand-in, what Unity's player loop does, run by the start and the
    /// tests: not a Unity API.
    /// </summary>
    public static class Engine
    {
        public static bool quit;
        internal static List<Object> doomed = new List<Object>();
        internal static List<Invoke> invokes = new List<Invoke>();
        static List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        internal class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour m in GameObject.all.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()))
            {
                if (m.destroyed || !m.go.live || !m.enabled)
                    continue;
                if (!m.started)
                {
                    m.started = true;
                    m.Send("Start");
                }
                m.Send("Update");
            }
            foreach (Invoke i in invokes.ToArray())
            {
                if (!i.owner)
                    invokes.Remove(i);
                else if (Time.time >= i.next)
                {
                    i.next += i.rate;
                    i.owner.Send(i.method);
                }
            }
            foreach (var r in routines.ToArray())
            {
                routines.Remove(r);
                if (r.owner && r.owner.go.live && Time.time >= r.until)
                    StartRoutine(r.owner, r.routine);
                else if (r.owner && r.owner.go.live)
                    routines.Add(r);
            }
            DG.Tweening.DOTween.Step(deltaTime);
            Input.down.Clear();
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                if (o is GameObject g && g)
                    g.Kill();
                else if (o is Component c && c)
                    c.Kill();
            }
        }

        /// <summary>
        /// Holds a key down for the next frame.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Input.down.Add(key);
        }

        /// <summary>
        /// Drops every object, tween and timer at once, as closing the program would.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToArray())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            GameObject.all.Clear();
            doomed.Clear();
            invokes.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            quit = false;
        }

        // Runs a coroutine up to its next yield, as StartCoroutine does at once.
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Guard(() => more = routine.MoveNext());
            if (more)
                routines.Add((owner, routine, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0));
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
            }
        }
    }
}
