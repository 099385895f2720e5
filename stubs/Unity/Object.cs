// Stands in for UnityEngine.Object: names, Unity's null for destroyed objects, Instantiate, Destroy, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name = "";

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_name; }
            set { if (this is Component c) c.gameObject.name = value; else m_name = value; }
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        /// <summary>
        /// Compares references only, so a destroyed object does not Equals null here; Unity's
        /// Equals follows the same destroyed-counts-as-null rule as ==.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        static bool Dead(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        // Destroy waits for the end of the frame; DestroyImmediate acts at once.
        public static void Destroy(Object obj) { if (!Dead(obj)) UnityHost.destroyQueue.Add(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { UnityHost.DestroyNow(obj, true); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in UnityHost.live)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.comps) if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        /// <summary>Copies the object (or a component's object) with its children and components;
        /// each copied component is a fresh instance given the original's public and [SerializeField]
        /// fields, references inside the copied hierarchy pointing at the copies.</summary>
        public static Object Instantiate(Object original)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Any other kind of Object, such as a ScriptableObject, fails this cast with an
            // InvalidCastException here, whereas Unity's Instantiate clones it.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component c && !(c is Transform)) CopyFields(c, (Component)p.Value, map);
            if (copy.activeInHierarchy) UnityHost.Activated(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false);
            g.m_active = src.m_active;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyLocal(src.transform);
            if (parent != null) g.transform.Attach(parent);
            foreach (Component c in src.comps)
                if (!(c is Transform)) map[c] = g.Attach(c.GetType());
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
            for (Type t = from.GetType(); !UnityHost.IsCoreType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !Copyable(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        /// <summary>
        /// Fields whose type is a [Serializable] class are skipped here and keep the fresh
        /// component's values, while Unity deep-copies them; any struct is copied here, even one
        /// that Unity would not serialize.
        /// </summary>
        static bool Copyable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Copyable(t.GetElementType());
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]);
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && !(v is string))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            return v;
        }
    }

    /// <summary>Marks a non-public field that Unity keeps with the object (and Instantiate copies).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
