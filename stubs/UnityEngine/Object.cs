// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, the inspector attributes): the members the scripts call, run by
// Engine as Unity runs them. No renderer.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        /// <summary>
        /// The header text is dropped in this stub, while Unity keeps it in the attribute's header
        /// field.
        /// </summary>
        public HeaderAttribute(string _header) { }
    }

    public class HideInInspector : System.Attribute
    {
    }

    public class ContextMenu : System.Attribute
    {
        public string menuItem;

        public ContextMenu(string _itemName) { menuItem = _itemName; }
    }

    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);

        /// <summary>Destroys at the end of this frame, or after _t seconds of game time.</summary>
        public static void Destroy(Object obj, float _t = 0) => Engine.Destroy(obj, _t);
    }

    public class Sprite : Object
    {
        public Sprite(string _name) { name = _name; }

        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string _name = "New Game Object")
        {
            name = _name;
            transform = Engine.Attach(this, new Transform(), false);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool _value)
        {
            if (_value == active)
                return;
            bool wasActive = activeInHierarchy;
            active = _value;
            if (wasActive != activeInHierarchy)
                Engine.ActiveChanged(this, !wasActive);
        }

        public T AddComponent<T>() where T : Component, new() => Engine.Attach(this, new T(), true);

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t && c)
                    return t;
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) where T : class
        {
            if (!t.gameObject.active)
                return;
            foreach (Component c in t.gameObject.components)
                if (c is T x && c)
                    found.Add(x);
            foreach (Transform child in t.children)
                Collect(child, found);
        }

        public bool CompareTag(string _tag) => tag == _tag;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        internal int bornFrame;

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string _tag) => gameObject.CompareTag(_tag);

        public T GetComponentInParent<T>() where T : class
        {
            // This stub also searches inactive GameObjects, while Unity's GetComponentInParent
            // skips them by default.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool isActiveAndEnabled => isEnabled && this && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public void StopAllCoroutines() => Engine.StopRoutines(this);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
    }

    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 position
        {
            get { return parent == null ? lp : parent.TransformPoint(lp); }
            set { lp = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? lr : parent.rotation * lr; }
            set { lr = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 lossyScale => parent == null ? ls : Vector3.Scale(parent.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = lp + lr * Vector3.Scale(ls, p);
            return parent == null ? inParent : parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parent == null ? p : parent.InverseTransformPoint(p);
            return Vector3.Divide(Quaternion.Inverse(lr) * (inParent - lp), ls);
        }

        /// <summary>Keeps the world pose, as Unity does.</summary>
        public void SetParent(Transform _parent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = _parent;
            _parent?.children.Add(this);
            position = pos;
            rotation = rot;
            ls = _parent == null ? scale : Vector3.Divide(scale, _parent.lossyScale);
        }

        public void Rotate(Vector3 _axis, float _angle)
        {
            lr = lr * Quaternion.AngleAxis(_angle, _axis);
        }
    }
}
