// Stand-in for the Unity engine (UnityEngine): the object model, messages, activation, coroutines,
// Instantiate and the frame loop, as plain as the project's scripts need them. Not Unity.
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

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        /// <summary>Clones a GameObject with its children and components; references inside the
        /// clone point at the clone's parts.</summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned here: any other Object, a component included, fails
            // this cast, while Unity clones a component's whole GameObject and returns that
            // component's copy, and also copies assets such as textures.
            var clone = Copy((GameObject)original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && pair.Key is not Transform)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            EngineLoop.Changed(clone, false);
            return clone;
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { self = src.self };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.Attach(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Skip(1))
            {
                map[c] = go.Add(c.GetType(), false);
            }
            foreach (var child in src.transform.children)
            {
                Copy(child.gameObject, go.transform, map);
            }
            return go;
        }

        // Public fields are what Unity serializes, so they are what a clone gets.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Only public instance fields are copied, and a value that is not an engine Object or
            // a list keeps the same reference; Unity also copies fields marked SerializeField and
            // gives the clone its own copies of serializable classes.
            for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b)
            {
                ((Behaviour)to).isEnabled = b.enabled;
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            if (value is IList list)
            {
                var copy = (IList)(list is Array a ? a.Clone() : Activator.CreateInstance(list.GetType()));
                for (int i = 0; i < list.Count; i++)
                {
                    if (list is Array) copy[i] = Remap(list[i], map);
                    else copy.Add(Remap(list[i], map));
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Destruction here happens at once, inside the call; Unity delays it to the end of the
        /// current frame, so code later in that frame still sees the object alive.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go && go)
            {
                go.SetActive(false);
                go.transform.Attach(null);
                foreach (var part in go.Hierarchy().ToList())
                {
                    foreach (var b in part.components.OfType<Behaviour>().Where(b => b.awoken))
                    {
                        b.Send("OnDestroy");
                    }
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                    EngineLoop.objects.Remove(part);
                    EngineLoop.behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, part));
                }
            }
            else if (obj)
            {
                // Anything but a GameObject is only flagged: a component stays in its GameObject's
                // list, so GetComponent can still return it, and gets no OnDisable or OnDestroy,
                // unlike Unity, which removes the component and sends both.
                obj.destroyed = true;
            }
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        public static Object[] FindObjectsOfType(Type type, bool includeInactive) =>
            EngineLoop.objects.Where(o => includeInactive || o.activeInHierarchy)
                .SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            EngineLoop.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            EngineLoop.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);

        internal Component Add(Type type, bool wake)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                EngineLoop.behaviours.Add(b);
                if (wake && activeInHierarchy) b.Activate();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            return transform.children.Where(t => t.gameObject.activeInHierarchy)
                .Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>This object and its descendants; with selfActive, only through children whose activeSelf is set.</summary>
        internal IEnumerable<GameObject> Hierarchy(bool selfActive = false) =>
            new[] { this }.Concat(transform.children.Where(t => !selfActive || t.gameObject.self)
                .SelectMany(t => t.gameObject.Hierarchy(selfActive)));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true, awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (isEnabled) Send("OnEnable");
        }

        /// <summary>Calls the script's own method of that name, as Unity sends a message; an
        /// exception is logged and the frame goes on.</summary>
        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = GetType(); method == null && t != typeof(Object); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => new Coroutine(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent => parentTransform;

        public Vector3 position
        {
            // World position adds only the parent's position and ignores the parent's rotation and
            // scale, which Unity applies to localPosition.
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Vector3 eulerAngles
        {
            // Angles are summed per axis; Unity composes parent and local rotations as
            // quaternions, so the two agree only for turns about one shared axis.
            get => parent ? parent.eulerAngles + localEulerAngles : localEulerAngles;
            set => localEulerAngles = parent ? value - parent.eulerAngles : value;
        }

        public Vector3 up
        {
            get
            {
                const float rad = Mathf.PI / 180;
                var e = eulerAngles;
                var q = System.Numerics.Quaternion.CreateFromYawPitchRoll(e.y * rad, e.x * rad, e.z * rad);
                var v = System.Numerics.Vector3.Transform(System.Numerics.Vector3.UnitY, q);
                return new Vector3(v.X, v.Y, v.Z);
            }
        }

        /// <summary>Keeps the world position and angles, as Unity's SetParent does.</summary>
        public void SetParent(Transform p)
        {
            var pos = position;
            var angles = eulerAngles;
            bool was = gameObject.activeInHierarchy;
            Attach(p);
            position = pos;
            eulerAngles = angles;
            EngineLoop.Changed(gameObject, was);
        }

        internal void Attach(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly int startFrame = Time.frameCount;
        float resumeAt;
        WWW request;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            EngineLoop.coroutines.Add(this);
            Advance();
        }

        internal void Step()
        {
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                EngineLoop.coroutines.Remove(this);
            }
            else if (startFrame != Time.frameCount && Time.time >= resumeAt && (request == null || request.isDone))
            {
                Advance();
            }
        }

        void Advance()
        {
            request = null;
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                switch (stack.Peek().Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        resumeAt = Time.time + wait.seconds - 1e-4f;
                        return;
                    case WWW www:
                        request = www;
                        return;
                    // Any other yield, including a Coroutine returned by StartCoroutine, resumes
                    // on a later frame; Unity waits for a yielded Coroutine to finish first.
                    default:
                        return;
                }
            }
            EngineLoop.coroutines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Stand-in only: the host's side of the engine, which runs frames and clears the world.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs one frame of the given length: Start, Update, coroutines, LateUpdate, OnGUI.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            GUI.drawn.Clear();
            foreach (var b in behaviours.ToList().Where(b => b.isActiveAndEnabled && !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            Send("Update");
            coroutines.ToList().ForEach(c => c.Step());
            Send("LateUpdate");
            Send("OnGUI");
        }

        static void Send(string message)
        {
            foreach (var b in behaviours.ToList())
            {
                if (b.started && b.isActiveAndEnabled) b.Send(message);
            }
        }

        /// <summary>Destroys every object, so that a new scene starts from nothing.</summary>
        public static void Reset()
        {
            objects.Where(o => !o.transform.parent).ToList().ForEach(Object.Destroy);
            Resources.prefabs.Clear();
            coroutines.Clear();
        }

        // Sends Awake/OnEnable or OnDisable to the hierarchy whose active state changed.
        internal static void Changed(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            foreach (var b in go.Hierarchy(true).SelectMany(g => g.components.OfType<Behaviour>()).ToList())
            {
                if (now) b.Activate();
                else if (b.isEnabled) b.Send("OnDisable");
            }
        }
    }
}
