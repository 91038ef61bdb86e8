// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform, Behaviour, MonoBehaviour,
// with the life cycle (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) run by EngineHost.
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

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0f) EngineHost.After(t, () => DestroyImmediate(obj));
            else EngineHost.Defer(() => DestroyImmediate(obj));
        }
        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform tr) tr.gameObject.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }
        /// <summary>
        /// Unity marks the object to survive scene loads; this stub's body is empty.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Copy(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineHost.Copy(original, parent); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        // A blank made for a serialized field may stand for a prefab (an asset): the scene's own objects come first.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.Roots().SelectMany(g => g.GetComponentsInChildren<Component>()).OfType<T>()
                .Where(c => !(c is Component k) || k.gameObject.activeInHierarchy).OrderBy(c => c is Component k && k.gameObject.isBlank).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        internal bool isAsset;
        // A blank placeholder (EngineHost.Blank), made for a serialized field or a missing asset.
        internal bool isBlank;
        internal List<Action> onDestroy = new List<Action>();

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObjectRef = this });
            EngineHost.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return !destroyed && !isAsset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public string tag { get; set; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) transform.Walk(t => t.gameObject.ActivationChanged());
        }

        internal void ActivationChanged()
        {
            bool on = activeInHierarchy;
            foreach (var b in components.OfType<Behaviour>().ToList())
            {
                if (on) b.Activate();
                else
                {
                    if (b.awoken && b.enabled) b.Call("OnDisable");
                    if (b is MonoBehaviour mb) EngineHost.Stop(mb, c => true);
                }
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            EngineHost.FillBlanks(c);
            if (c is Behaviour b && activeInHierarchy) b.Activate();
            return c;
        }

        // A missing component is a blank placeholder added on demand (there is no scene or prefab to hold it).
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            var found = components.FirstOrDefault(type.IsInstanceOfType);
            // Unity's GetComponent returns null for a missing component. This stub returns null
            // only for abstract, interface or non-Component types, and adds a new component for
            // the rest.
            if (found != null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return found;
            return AddComponent(type);
        }
        public T GetComponentInChildren<T>() { var found = GetComponentsInChildren<T>(); return found.Length > 0 ? found[0] : GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            transform.Walk(t => { if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.components.OfType<T>()); });
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            // Unity gives null when no object up the chain has one; here GetComponent may add one
            // to this object.
            return GetComponent<T>();
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b) b.Finish();
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var b in components.OfType<Behaviour>().ToList()) b.Finish();
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
            foreach (var action in onDestroy) action();
            transform.parentRef?.children.Remove(transform);
            EngineHost.Unregister(this);
        }

        public static GameObject Find(string name)
        {
            return EngineHost.Roots().SelectMany(g => g.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Unity throws for a tag that is not defined; this stub just matches the string, and
            // untagged objects hold null rather than Unity's "Untagged".
            return EngineHost.Roots().SelectMany(g => g.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef.transform; } }
        public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
        public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
        public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentRef; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        // A missing child (a prefab's part there is no prefab for) is a blank placeholder added on demand.
        public Transform GetChild(int index)
        {
            while (children.Count <= index) new GameObject(name + "_child" + children.Count).transform.SetParent(this, false);
            // Unity throws for an index at or past childCount; here the loop above has created the
            // missing children first.
            return children[index];
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void DetachChildren() { foreach (var child in children.ToList()) child.SetParent(null); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            var world = position;
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) Walk(t => t.gameObject.ActivationChanged());
        }

        public Vector3 position
        {
            // Unlike Unity, parent rotation and scale are ignored, so the world position is the
            // sum of local positions up the chain. For example, a parent at (1,0,0) with a child
            // at local (0,2,0) puts the child at (1,2,0).
            get { return parentRef == null ? localPosition : parentRef.position + localPosition; }
            set { localPosition = parentRef == null ? value : value - parentRef.position; }
        }
        /// <summary>
        /// Unlike Unity, rotation, eulerAngles and forward all use the local rotation; no parent
        /// rotation is combined in.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
        public Vector3 forward { get { return localRotation * Vector3.forward; } }

        /// <summary>
        /// Unity composes the rotation as a quaternion in local space; this stub adds Euler angles
        /// component by component.
        /// </summary>
        public void Rotate(Vector3 eulers) { localEulerAngles = localEulerAngles + eulers; }
        /// <summary>
        /// relativeTo is ignored and the move is always along world axes, while Unity's Space.Self
        /// moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) { position = position + translation; }
        /// <summary>
        /// Unity's Transform.Find also follows '/'-separated paths; this stub matches only a direct
        /// child's exact name.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        internal void Walk(Action<Transform> action)
        {
            action(this);
            foreach (var c in children.ToList()) c.Walk(action);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Activate()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (isEnabled && !destroyed) Call("OnEnable");
        }

        internal void Finish()
        {
            if (awoken && isEnabled && gameObject.activeInHierarchy) Call("OnDisable");
            if (awoken) Call("OnDestroy");
            EngineHost.Forget(this);
        }

        internal void Call(string method)
        {
            if (!destroyed) EngineHost.Call(this, method);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.Start(this, routine); }
        public void StopCoroutine(IEnumerator routine) { EngineHost.Stop(this, c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { EngineHost.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { EngineHost.Stop(this, c => c.method == methodName); }
        public void StopAllCoroutines() { EngineHost.Stop(this, c => true); }
        public Coroutine StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var c = StartCoroutine((IEnumerator)m.Invoke(this, null));
            c.method = methodName;
            return c;
        }

        public void Invoke(string methodName, float time) { EngineHost.Invoke(this, methodName, time); }
        public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
    }
}
