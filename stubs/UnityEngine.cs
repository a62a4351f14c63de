// Stand-in for the Unity engine's object model and frame loop (UnityEngine), not Unity itself:
// GameObject, Component, Transform, MonoBehaviour with Awake/OnEnable/Start/Update, coroutines and
// Invoke, with only the members the game calls. Engine is the stand-in's own driver: the start and
// the tests run frames with it, as Unity's player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public int layer;
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This only flips the flag; Unity's SetActive also calls OnEnable or OnDisable on the
        /// object's enabled behaviours, and Awake on first activation.
        /// </summary>
        public void SetActive(bool value) => active = value;

        // As in Unity, a RectTransform takes the place of the Transform; a behaviour is woken at once.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform t)
            {
                if (transform != null)
                {
                    t.SetParent(transform.parent);
                    transform.SetParent(null);
                    components.Remove(transform);
                }
                transform = t;
            }
            components.Add(component);
            if (component is MonoBehaviour b) Engine.Made(b);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, object value)
        {
            // A method name that no behaviour has is passed over in silence here; Unity's
            // SendMessage, with its default options, logs an error when nothing receives it.
            foreach (var b in components.OfType<MonoBehaviour>()) Engine.Call(b, methodName, value);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it calls nothing, where Unity's enabled property calls
        /// OnEnable or OnDisable on an active object.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(string methodName) => Engine.StartRoutine(this, methodName, (IEnumerator)Engine.Call(this, methodName));
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, null, routine);

        public void StopCoroutine(string methodName)
        {
            foreach (var r in Engine.routines.Where(r => r.owner == this && r.name == methodName)) r.done = true;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    /// <summary>The stand-in's frame loop: frames of 1/60 s of real time, scaled by Time.timeScale.</summary>
    public static class Engine
    {
        public const float FrameTime = 1 / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double time;
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public bool done;
            public int frame;
            public double until;
            public CustomYieldInstruction wait;
        }

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Empties the scene and the stand-ins' state, as a new launch of the game.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            time = frame = 0;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.Reload();
            Social.Reset();
            com.example.mylibrary.UnityBinder.paid = false;
        }

        internal static void Made(MonoBehaviour b)
        {
            behaviours.Add(b);
            // Awake runs here even on an inactive object; Unity holds Awake back until the object
            // is first active.
            Call(b, "Awake");
            if (b.isActiveAndEnabled) Call(b, "OnEnable");
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (var b in behaviours.ToArray())
                if (b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (var b in behaviours.ToArray())
                if (b.isActiveAndEnabled) Call(b, "Update");
            foreach (var i in invokes.Where(i => time >= i.at).ToList())
            {
                invokes.Remove(i);
                if (i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method);
            }
            foreach (var r in routines.ToArray())
            {
                if (!r.owner.gameObject.activeInHierarchy) r.done = true;
                if (!r.done && frame > r.frame && time >= r.until && (r.wait == null || !r.wait.keepWaiting)) Advance(r);
            }
            routines.RemoveAll(r => r.done);
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
        }

        internal static void StartRoutine(MonoBehaviour owner, string name, IEnumerator steps)
        {
            var r = new Routine { owner = owner, name = name, steps = steps };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                r.done = true;
                return;
            }
            r.frame = frame;
            r.until = r.steps.Current is WaitForSeconds w ? time + w.seconds : 0;
            r.wait = r.steps.Current as CustomYieldInstruction;
        }

        /// <summary>Calls a method by name, public or not, as Unity and SendMessage do; absent is no call.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (m != null) return m.Invoke(target, args);
            }
            return null;
        }
    }
}
