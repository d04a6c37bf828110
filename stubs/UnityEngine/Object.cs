// Stand-in for UnityEngine (Unity engine): Object base (null rules, Instantiate with field remap, Destroy), attributes
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }

    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o is null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Clone(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent); }
        /// <summary>
        /// The worldPositionStays flag is ignored: the clone always takes the source's local values
        /// under parent. With true, Unity instead keeps the source's world position and rotation.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Clone(original, parent); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            Object o = Clone(original, parent);
            Transform t = o is GameObject g ? g.transform : (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj) EngineLoop.destroyQueue.Add(new KeyValuePair<Object, double>(obj, EngineLoop.time + t));
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g) EngineLoop.DestroyTree(g, true);
            else if (obj is Transform) Debug.LogError("Cannot destroy Transform component of " + obj.name);
            else if (obj is Component c) EngineLoop.DestroyComponent(c);
            else obj.destroyed = true;
        }
        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject g ? g.transform : (target as Component)?.transform;
            if (t != null) t.root.gameObject.keep = true;
        }

        // Clones a GameObject subtree (or a component's object, or a plain asset) and remaps
        // references into the cloned subtree, field by field, as Unity's serializer would.
        static Object Clone(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineLoop.suspend++;
            GameObject clone;
            try
            {
                clone = CopyTree(src, map, parent);
                clone.name = src.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally { EngineLoop.suspend--; }
            EngineLoop.Sync(clone);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, Transform parent)
        {
            var g = new GameObject(src.name, parent);
            g.selfActive = src.selfActive;
            g.blank = src.blank;
            map[src] = g;
            map[src.transform] = g.transform;
            Transform s = src.transform, d = g.transform;
            d.localPosition = s.localPosition; d.localRotation = s.localRotation; d.localScale = s.localScale;
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.comps.Add(copy);
                map[c] = copy;
                if (copy is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
            }
            foreach (Transform child in s.children) CopyTree(child.gameObject, map, d);
            return g;
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
            // Every instance field is copied, including private ones without SerializeField,
            // whereas Unity's serializer carries only public fields and fields marked
            // SerializeField.
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                object v = f.GetValue(from);
                if (Copyable(v)) f.SetValue(to, Remap(v, map));
            }
        }

        // What Unity's serializer carries over: values, strings, object references, arrays, lists and
        // [Serializable] classes. Other references (delegates, dictionaries ...) keep the clone's own.
        static bool Copyable(object v)
        {
            if (v == null) return false;
            Type t = v.GetType();
            return t.IsValueType || v is string || v is Object || v is Array || (v is IList && t.IsGenericType)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            // Through map, a plain class instance that two fields reference stays shared in the
            // clone. Unity serializes such instances by value, so there each field would get its
            // own copy.
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                // Arrays of rank above one are copied shallowly, with no element remapped, whereas
                // Unity does not serialize multidimensional arrays at all.
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                map[v] = nl;
                foreach (object e in list) nl.Add(Remap(e, map));
                return nl;
            }
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
