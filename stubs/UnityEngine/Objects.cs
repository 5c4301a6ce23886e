// Stand-in for the game engine's object model (UnityEngine): objects, components and the transform
// hierarchy. A plain replacement that lets the scripts run outside the engine; the engine's
// messages are sent by Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in the engine.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Compares references only, so a destroyed object does not equal null through Equals here,
        /// while the engine's Equals treats it as null just as == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, while the engine's ToString also appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Engine.Instantiate(original, parent, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool persistent;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.AddRoot(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public void SetActive(bool value) => Engine.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);
        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        /// <summary>The first active object with that name, in hierarchy order.</summary>
        public static GameObject Find(string name) => Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Called on a fresh copy made by Instantiate, after its fields are copied.</summary>
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag != value) { enabledFlag = value; Engine.EnabledChanged(this); } }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) => Engine.SetParent(this, p, worldPositionStays);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        /// <summary>
        /// Write-only here, while the engine's eulerAngles can also be read.
        /// </summary>
        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition);
            static float Div(float a, float s) => s == 0 ? 0 : a / s;
            return new Vector3(Div(local.x, localScale.x), Div(local.y, localScale.y), Div(local.z, localScale.z));
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentTransform == null ? Engine.RootIndex(gameObject) : parentTransform.children.IndexOf(this);
        /// <summary>
        /// Matches direct children by exact name only, while the engine's Find also takes a
        /// slash-separated path down the hierarchy.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        /// <summary>
        /// Walks a copy of the child list, so a child moved away during a foreach is still visited,
        /// unlike the engine's enumerator, which reads the live list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>Every transform is one of these, so every object can be a UI object.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
