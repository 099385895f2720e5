// Stands in for UnityEngine.Component and UnityEngine.Behaviour: the object a component sits on, enabled.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public AudioSource audio { get { return go.audio; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        /// <summary>Switching calls OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (awoken && !destroyed && go.activeInHierarchy) UnityHost.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }
}
