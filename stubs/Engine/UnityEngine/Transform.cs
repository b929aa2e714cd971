// Stand-in for UnityEngine's Transform: the parent/child tree, sibling order, path look-up and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        // ---- tree ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent)
            {
                return;
            }
            if (parent != null && (parent == this || parent.IsChildOf(this)))
            {
                Debug.LogError("SetParent: cannot make '" + name + "' a child of its own descendant '" + parent.name + "'.");
                return;
            }
            Vector3 worldPosition = default(Vector3);
            Quaternion worldRotation = default(Quaternion);
            Vector3 worldScale = default(Vector3);
            if (worldPositionStays)
            {
                worldPosition = position;
                worldRotation = rotation;
                worldScale = lossyScale;
            }
            bool wasActive = m_GameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? new Vector3(1f, 1f, 1f) : parent.lossyScale;
                m_LocalScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
                position = worldPosition;
            }
            bool isActive = m_GameObject.activeInHierarchy;
            if (!wasActive && isActive)
            {
                Lifecycle.Activate(m_GameObject);
            }
            else if (wasActive && !isActive)
            {
                Lifecycle.Deactivate(m_GameObject);
            }
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        // Finds a child by name or by a path "a/b"; on a placeholder, creates the missing children asked for.
        public Transform Find(string n)
        {
            if (n == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.name == part && !child.m_Destroyed)
                    {
                        next = child;
                        break;
                    }
                }
                // Unity's Find returns null for a missing child; only this placeholder branch
                // creates one, on the parent's layer.
                if (next == null && current.m_GameObject.m_Placeholder && !current.m_Destroyed)
                {
                    GameObject created = new GameObject(part, true);
                    created.m_Placeholder = true;
                    created.layer = current.m_GameObject.layer;
                    created.m_Transform.SetParent(current, false);
                    next = created.m_Transform;
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public int GetSiblingIndex()
        {
            return m_Parent == null ? SceneRegistry.RootIndex(m_GameObject) : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, unlike Unity, which reorders it among
            // the scene's root objects, even though GetSiblingIndex above does read a root's
            // index.
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > siblings.Count)
            {
                index = siblings.Count;
            }
            siblings.Insert(index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                SetSiblingIndex(m_Parent.m_Children.Count);
            }
        }

        // ---- local values ----

        internal virtual Vector3 GetLocalPosition()
        {
            return m_LocalPosition;
        }

        internal virtual void SetLocalPosition(Vector3 value)
        {
            m_LocalPosition = value;
        }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = TransformMath.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return TransformMath.ToEuler(m_LocalRotation); }
            set { m_LocalRotation = TransformMath.FromEuler(value); }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return m_Parent == null ? GetLocalPosition() : m_Parent.TransformPoint(GetLocalPosition()); }
            set { SetLocalPosition(m_Parent == null ? value : m_Parent.InverseTransformPoint(value)); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : TransformMath.Multiply(m_Parent.rotation, m_LocalRotation); }
            set
            {
                Quaternion q = TransformMath.Normalize(value);
                m_LocalRotation = m_Parent == null ? q : TransformMath.Multiply(TransformMath.Inverse(m_Parent.rotation), q);
            }
        }

        public Vector3 eulerAngles
        {
            get { return TransformMath.ToEuler(rotation); }
            set { rotation = TransformMath.FromEuler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                // Multiplies scale per axis and ignores the rotations in between, unlike Unity,
                // which derives lossyScale from the world matrix, so a rotated child under a
                // non-uniformly scaled parent can give a different value there.
                if (m_Parent == null)
                {
                    return m_LocalScale;
                }
                Vector3 p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        public Vector3 forward
        {
            get { return TransformMath.Rotate(rotation, new Vector3(0f, 0f, 1f)); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scaled = new Vector3(point.x * m_LocalScale.x, point.y * m_LocalScale.y, point.z * m_LocalScale.z);
            Vector3 rotated = TransformMath.Rotate(m_LocalRotation, scaled);
            Vector3 local = GetLocalPosition();
            Vector3 inParent = new Vector3(rotated.x + local.x, rotated.y + local.y, rotated.z + local.z);
            return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            Vector3 local = GetLocalPosition();
            Vector3 moved = new Vector3(inParent.x - local.x, inParent.y - local.y, inParent.z - local.z);
            Vector3 unrotated = TransformMath.Rotate(TransformMath.Inverse(m_LocalRotation), moved);
            return new Vector3(Div(unrotated.x, m_LocalScale.x), Div(unrotated.y, m_LocalScale.y), Div(unrotated.z, m_LocalScale.z));
        }

        // ---- RectTransform replacement (AddComponent<RectTransform> on a GameObject with a plain Transform) ----

        internal static RectTransform MakeRectTransform(GameObject go)
        {
            if (go.m_Transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = go.m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int index = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[index] = rt;
            }
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            rt.SetLocalPosition(old.m_LocalPosition);
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            return rt;
        }
    }
}
