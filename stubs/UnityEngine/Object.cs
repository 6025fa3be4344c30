// Stand-in for the Unity engine: objects, components and behaviours, Instantiate and Destroy,
// with Unity's null for destroyed objects.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum PrimitiveType { Cube }

    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool dead => false;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.dead;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        static GameObject Owner(Object o) => o as GameObject ?? (o as Component).gameObject;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Owner(original).Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // A component other than a Transform gives null here, whereas Unity returns the copy's
            // matching component.
            return original is GameObject ? copy as T : copy.transform as T;
        }

        /// <summary>
        /// Destroying a component here destroys its whole GameObject; Unity removes only that
        /// component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((Owner(obj), Time.time + t));

        public static void DontDestroyOnLoad(Object target) => Owner(target).kept = true;
    }

    public class GameObject : Object
    {
        /// <summary>The scene: every object not destroyed and not a prefab, in the order made.</summary>
        public static List<GameObject> all = new List<GameObject>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public Transform transform;
        internal bool kept, destroyed;
        internal List<Component> components = new List<Component>();
        internal override bool dead => destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Awake and OnEnable wait here for the next Engine.Step; Unity runs them inside
        /// AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Turning an object off sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Enable();
        }

        void Enable()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                b.Wake();
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeSelf)
                    child.gameObject.Enable();
        }

        internal void Send(string message, object argument)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                b.Send(message, argument);
        }

        internal static List<T> Active<T>() => all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject g = new GameObject(type.ToString());
            g.AddComponent<MeshRenderer>().sharedMaterial = new Material("Default-Material");
            g.AddComponent<Collider>();
            return g;
        }

        /// <summary>For the host: takes the object and its children out of the scene, to be instantiated.</summary>
        public GameObject MakePrefab()
        {
            all.Remove(this);
            foreach (Transform child in transform.children)
                child.gameObject.MakePrefab();
            return this;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject g = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer, activeSelf = activeSelf };
            g.transform.parent = parent;
            g.transform.local = transform.local;
            g.transform.rotation = transform.rotation;
            g.transform.localScale = transform.localScale;
            foreach (Component c in components)
                g.components.Add(c.Clone(g));
            foreach (Transform child in transform.children)
                child.gameObject.Copy(g.transform);
            return g;
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent here, whereas Unity sends them to the destroyed
        /// object's scripts.
        /// </summary>
        internal void Kill()
        {
            destroyed = true;
            all.Remove(this);
            transform.parent?.children.Remove(transform);
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool dead => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        internal Vector3 local;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + local;
            // The world position here is the parent's position plus the local offset, ignoring the
            // parent's rotation and scale, which Unity applies.
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        internal override Component Clone(GameObject owner)
        {
            MonoBehaviour b = (MonoBehaviour)base.Clone(owner);
            b.awake = b.started = false;
            return b;
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake", null);
            }
            Send("OnEnable", null);
        }

        /// <summary>Calls the script's own method of that name, private or public, where it has one.</summary>
        internal void Send(string message, object argument)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }
}
