// Stands in for UnityEngine.Transform: parent and children, local and world position, scale, angles (no rotation math).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 m_euler;

        internal Transform() { }

        public Vector3 localEulerAngles { get { return Wrap(m_euler); } set { m_euler = value; } }
        public Vector3 eulerAngles
        {
            // Angles are added axis by axis here, while Unity composes the rotations; the two give
            // the same rotation only when both turn about one shared axis.
            get { return parentT is null ? localEulerAngles : Wrap(parentT.eulerAngles + m_euler); }
            set { m_euler = parentT is null ? value : value - parentT.eulerAngles; }
        }

        internal Vector3 lossyScale { get { return parentT is null ? localScale : Mul(parentT.lossyScale, localScale); } }

        /// <summary>World position: the parents' offsets and scales applied (rotation is not modelled).</summary>
        public Vector3 position
        {
            get { return parentT is null ? localPosition : parentT.position + Mul(parentT.lossyScale, localPosition); }
            set { localPosition = parentT is null ? value : Div(value - parentT.position, parentT.lossyScale); }
        }

        /// <summary>Setting keeps the world position, scale and angles, as Unity does.</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (ReferenceEquals(parentT, value)) return;
                Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
                bool before = go.activeInHierarchy;
                Attach(value);
                position = pos;
                localScale = parentT is null ? scale : Div(scale, parentT.lossyScale);
                eulerAngles = euler;
                if (!go.template && !go.destroyed && before != go.activeInHierarchy)
                {
                    if (before) UnityHost.Deactivated(go); else UnityHost.Activated(go);
                }
            }
        }

        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, while Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child by name, or a path "a/b" down the children.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        internal void Attach(Transform p)
        {
            if (!(parentT is null)) parentT.children.Remove(this);
            parentT = p;
            if (!(p is null)) p.children.Add(this);
        }

        internal void CopyLocal(Transform t) { localPosition = t.localPosition; localScale = t.localScale; m_euler = t.m_euler; }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z)); }
        static float D(float a, float b) { return b == 0f ? a : a / b; }
        static float W(float a) { a %= 360f; return a < 0f ? a + 360f : a; }
        static Vector3 Wrap(Vector3 v) { return new Vector3(W(v.x), W(v.y), W(v.z)); }
    }
}
