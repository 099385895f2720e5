// Stands in for UnityEngine.GameObject: components, active state, Find by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool template;   // a prefab held by Resources: never live, never awake
        internal bool m_active = true;
        readonly Transform m_transform;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            m_transform = new Transform();
            m_transform.go = this;
            m_transform.awoken = true;
            comps.Add(m_transform);
            if (!template) UnityHost.live.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && (m_transform.parentT is null || m_transform.parentT.gameObject.activeInHierarchy); }
        }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        /// <summary>OnEnable/OnDisable (and a first Awake) for the behaviours of the subtree whose state changes.</summary>
        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool before = activeInHierarchy;
            m_active = value;
            if (!template && !destroyed && before != activeInHierarchy)
            {
                if (value) UnityHost.Activated(this); else UnityHost.Deactivated(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type t = UnityHost.FindType(className);
            if (t == null) { Debug.Log("AddComponent: no script named " + className); return null; }
            return AddComponent(t);
        }

        /// <summary>Awake (then OnEnable) at once when the object is live and active.</summary>
        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            if (!template && !destroyed && activeInHierarchy) UnityHost.Wake(c);
            return c;
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in comps) if (c.GetType().Name == type) return c;
            return null;
        }

        /// <summary>First active live object of that name; a path "a/b" starts at a root object.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in UnityHost.live)
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                if (parts.Length == 1) return go;
                if (!(go.transform.parentT is null)) continue;
                Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (!(t is null) && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
