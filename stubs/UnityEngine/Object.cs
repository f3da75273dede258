// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour with
// Unity's null rule and lifecycle (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable,
// OnDestroy, Invoke, coroutines). Only what the game's scripts call; EngineHost runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Objects read as null once destroyed or once World.generation differs from its value at their
    /// creation, and both the bool conversion and == use this test. Destroy only queues on
    /// World.pendingDestroy, while activation, enabling, messages, invokes and coroutines are
    /// handed to World.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal readonly int world = World.generation;
        [NonSerialized] string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal bool Alive { get { return !destroyed && world == World.generation; } }

        public static implicit operator bool(Object o) { return !(o is null) && o.Alive; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)World.Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)World.Clone(original, null, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)World.Clone(original, parent, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            // A delayed destroy is due with the invokes of its time, as Unity's delayed calls; an undelayed one at the next destroy pass.
            if (obj) World.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : float.NegativeInfinity));
        }
        public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        /// <summary>
        /// Only components are searched, so asking for GameObject finds nothing here, whereas Unity
        /// returns GameObjects too.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return World.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => c.Alive && type.IsInstanceOfType(c)).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, isPrefab, keep;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here, while Unity gives a plain one a
            // Transform, so casts such as Graphic.rectTransform always succeed.
            transform = new RectTransform();
            transform.go = this;
            components.Add(transform);
            World.objects.Add(this);
        }

        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (Type t in types) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return Alive && active && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            World.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy)
            {
                World.Enable(c as MonoBehaviour);
                (c as AudioSource)?.Wake();
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => c.Alive && type.IsInstanceOfType(c)); }

        public T[] GetComponents<T>() { return components.Where(c => c.Alive && c is T).Cast<T>().ToArray(); }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.Alive) World.Call(b, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                MonoBehaviour b = this as MonoBehaviour;
                if (b != null && b.awoken && gameObject.activeInHierarchy) World.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return Alive && isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            World.invokes.Add(new World.Invocation { owner = this, method = methodName, time = Time.time + time });
        }

        public void CancelInvoke() { World.invokes.RemoveAll(i => i.owner == (object)this); }
        public void CancelInvoke(string methodName) { World.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return World.invokes.Any(i => i.owner == (object)this && i.method == methodName); }

        /// <summary>
        /// Unity refuses to start a coroutine on an inactive GameObject and logs an error, but this
        /// stub queues and steps it anyway; Tick then ends it at its next call.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            World.coroutines.Add(c);
            c.Step();
            return c;
        }

    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        int frame;
        float waitUntil;
        object current;

        internal void Tick()
        {
            if (done) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            // Any yielded value other than WaitForSeconds, a nested Coroutine included, waits only
            // for a later frame, whereas Unity resumes once the nested coroutine finishes.
            if (current is WaitForSeconds ? Time.time < waitUntil : World.frame <= frame) return;
            Step();
        }

        internal void Step()
        {
            frame = World.frame;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogError(e);
                return;
            }
            current = routine.Current;
            if (current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
        }
    }
}
