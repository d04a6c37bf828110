// Stand-in for UnityEngine (Unity engine): GameObject, Component, Behaviour, Transform (object tree, blanks, lookups)
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        // blank: made by the stand-in where the scene or prefab had an object; asset: a Resources prefab;
        // keep: DontDestroyOnLoad; scene: the scene that made this root.
        internal bool selfActive = true, blank, asset, keep;
        internal string scene;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            scene = EngineLoop.ActiveScene;
            transform = new Transform();
            transform.go = this;
            comps.Add(transform);
            if (parent == null) EngineLoop.roots.Add(this); else transform.Attach(parent);
        }

        internal static GameObject MakeBlank(string name, Transform parent)
        {
            return new GameObject(name, parent) { blank = true };
        }

        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && selfActive && (transform.parent is null ? !asset : transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            EngineLoop.Sync(this);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            GameObject root = null;
            foreach (GameObject g in EngineLoop.roots)
                if (g.name == parts[0] && (root is null || (g.activeInHierarchy && !root.activeInHierarchy))) root = g;
            // Where Unity returns null for a name that is not found, this makes a blank root of
            // that name. The remaining path steps are then made as blank children through
            // Transform.Find.
            if (root is null) root = MakeBlank(parts[0], null);
            return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
        }

        internal Component Get(Type t)
        {
            foreach (Component c in comps) if (t.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(Type type)
        {
            Component c = Get(type);
            // On a blank object, a missing non-abstract component type is added and returned,
            // whereas Unity returns null when the component is absent.
            if (c is null && blank && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) c = AddComponent(type);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : blank ? GetComponent<T>() : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            // a blank holds what the prefab's object held: the component GetComponent gives it
            if (list.Count == 0 && blank && (includeInactive || activeInHierarchy) && GetComponent(typeof(T)) is T own) list.Add(own);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in comps) if (c is T t) list.Add(t);
            foreach (Transform child in transform.children) child.go.Collect(list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            // Components on inactive objects are found here too, whereas Unity's parameterless
            // GetComponentInParent only returns components on active objects.
            for (Transform t = transform; t != null; t = t.parent)
                foreach (Component c in t.go.comps) if (c is T found) return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in r.types) if (need != null && Get(need) is null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            EngineLoop.InitFields(c);
            if (c is MonoBehaviour mb)
            {
                EngineLoop.behaviours.Add(mb);
                EngineLoop.Sync(mb);
            }
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineLoop.Message(this, methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object value)
        {
            bool any = EngineLoop.Message(this, methodName, value);
            foreach (Transform child in transform.children.ToArray()) any |= child.go.Broadcast(methodName, value);
            return any;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name
        {
            get { return go is null ? base.name : go.name; }
            set { if (go is null) base.name = value; else go.name = value; }
        }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) EngineLoop.Sync(mb);
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
    }

    // Positions are plain values: a world position is the sum of the local positions up the chain.
    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }
        public Vector3 position
        {
            get { return parentT is null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT is null ? value : value - parentT.position; }
        }
        public Quaternion rotation
        {
            get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        /// <summary>
        /// Only the world position is subtracted, whereas Unity's InverseTransformPoint also undoes
        /// the transform's rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 world = position;
            Quaternion rot = rotation;
            if (parentT is null) EngineLoop.roots.Remove(go); else parentT.children.Remove(this);
            parentT = null;
            if (p is null) { if (!go.asset) EngineLoop.roots.Add(go); }
            else Attach(p);
            if (worldPositionStays) { position = world; rotation = rot; }
            EngineLoop.Sync(go);
        }
        internal void Attach(Transform p)
        {
            parentT = p;
            p.children.Add(this);
        }

        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        /// <summary>
        /// A missing path step is made as a blank child instead of giving null as Unity's Find
        /// does, so this never returns null.
        /// </summary>
        public Transform Find(string path) { return Lookup(path, true); }
        public Transform FindChild(string path) { return Lookup(path, true); }
        // Resolves "a/b/c" below this transform; with make, a missing step is made as a blank child.
        internal Transform Lookup(string path, bool make)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.go.name == part) { next = c; break; }
                if (next is null)
                {
                    if (!make) return null;
                    next = GameObject.MakeBlank(part, t).transform;
                }
                t = next;
            }
            return t;
        }
    }
}
