// Stand-in for the Unity engine: the scene the engine keeps (objects, pending invokes, coroutines and
// destroys), the lifecycle calls, Instantiate's hierarchy copy, and EngineHost, the host's controls
// (frames, keys, prefabs, a clean world between tests) that Unity itself does not have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float time; }

        internal static int generation, frame;
        internal static float fixedTime;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.ToArray().Where(g => g.Alive && !g.transform.root.gameObject.isPrefab);
        }

        static MonoBehaviour[] Behaviours()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        // The most derived declaration wins, private ones included.
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            return methods[(type, name)] = found;
        }

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (b == null) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.Alive && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (AudioSource a in go.components.OfType<AudioSource>()) a.Wake();
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Enable(b);
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go, bool root)
        {
            if (!root && !go.active) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.awoken && b.enabled) Call(b, "OnDisable");
            }
            foreach (Transform child in go.transform) Deactivate(child.gameObject, false);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go, true);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) DestroyNow(c.gameObject);
                else DestroyComponent(c, c.gameObject.activeInHierarchy);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c.destroyed) return;
            c.destroyed = true;
            if (c is MonoBehaviour b && b.awoken)
            {
                if (wasActive && b.enabled) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        static void DestroyDue(float until)
        {
            foreach (var p in pendingDestroy.Where(p => p.Value <= until + 1e-5f).ToArray())
            {
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        // Instantiate: copies the hierarchy, points references inside it at the copies, then wakes it.
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyTree(source, map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            // Unity names an Instantiate copy after its source with "(Clone)" added, but this stub
            // keeps the source's name unchanged.
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyFrom(source.transform);
            foreach (Component c in source.components.Where(c => c.Alive && !(c is Transform)))
            {
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.go = copy;
                copy.components.Add(d);
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Unity copies public and [SerializeField] fields; the engine's own components keep all their state.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (f.IsNotSerialized || (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                    if (f.IsInitOnly && !engine) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // Unity does not serialize delegate fields, so a Unity clone gets the field's default,
            // but here the copy shares the same delegate object as the original.
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is UnityEventBase || type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            // Unity leaves a field of a non-serializable class at what the clone's constructor
            // gives it, but here the copy holds the same instance as the original.
            return value;
        }

        internal static void Frame(float dt)
        {
            frame++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            float before = Time.time;
            Time.time += Time.deltaTime;
            SceneManager.LoadPending();
            DestroyDue(before);

            // Objects made during a Start get their own Start in the same frame.
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (b.awoken && !b.started && b.isActiveAndEnabled)
                    {
                        any = b.started = true;
                        Call(b, "Start");
                    }
                }
            }
            DestroyDue(before);

            fixedTime += Time.deltaTime;
            while (Time.deltaTime > 0 && fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Each("FixedUpdate");
                foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(Time.fixedDeltaTime);
            }

            Each("Update");
            foreach (Invocation i in invokes.Where(i => i.time <= Time.time + 1e-5f).ToArray())
            {
                if (!invokes.Remove(i)) continue;
                if (i.owner) Call(i.owner, i.method);
            }
            DestroyDue(Time.time);
            foreach (Coroutine c in coroutines.ToArray()) c.Tick();
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            DestroyDue(Time.time);
            Input.EndFrame();
        }

        static void Each(string name)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled) Call(b, name);
            }
        }

        internal static void Reset()
        {
            generation++;
            frame = 0;
            fixedTime = 0;
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
        }
    }

    public static class EngineHost
    {
        public static readonly List<string> Logs = new List<string>();

        public static void Frame(float dt = 0.02f) { World.Frame(dt); }

        public static void Run(float seconds, float dt = 0.02f)
        {
            int frames = (int)Math.Round(seconds / dt);
            for (int i = 0; i < frames; i++) World.Frame(dt);
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ReleaseKey(KeyCode key) { Input.Release(key); }

        public static GameObject Prefab(string name) { return new GameObject(name) { isPrefab = true }; }

        public static void Reset()
        {
            World.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            SceneManager.Reset();
            Random.Reset();
            Logs.Clear();
        }
    }
}
