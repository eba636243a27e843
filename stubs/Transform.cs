// Engine stand-in, not Unity: transforms with parents, translation and rotation (no scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Transform parent => m_Parent;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }

        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_Parent.rotation * m_LocalPosition;
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.rotation.Inverse() * (value - m_Parent.position);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : m_Parent.rotation.Inverse() * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up => rotation * Vector3.up;

        public void SetParent(Transform a_Parent) => SetParent(a_Parent, true);

        public void SetParent(Transform a_Parent, bool a_WorldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (m_Parent == null)
            {
                Host.s_Roots.Remove(gameObject);
            }
            else
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = a_Parent;
            if (a_Parent == null)
            {
                Host.s_Roots.Add(gameObject);
            }
            else
            {
                a_Parent.m_Children.Add(this);
            }
            if (a_WorldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void SetAsFirstSibling()
        {
            if (m_Parent == null)
            {
                Host.s_Roots.Remove(gameObject);
                Host.s_Roots.Insert(0, gameObject);
            }
            else
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Insert(0, this);
            }
        }

        /// <summary>
        /// Puts a_Other in this transform's place: same parent, place among siblings and children.
        /// </summary>
        internal void Swap(Transform a_Other)
        {
            a_Other.m_Parent = m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = a_Other;
            }
            a_Other.m_Children = m_Children;
            foreach (Transform child in m_Children)
            {
                child.m_Parent = a_Other;
            }
        }
    }

    public class RectTransform : Transform
    {
        public enum Edge { Left }

        public Vector2 sizeDelta;

        /// <summary>
        /// The position against the parent, in the plane of the canvas.
        /// </summary>
        public Vector2 anchoredPosition
        {
            // Only the x and y of localPosition, with no anchors or pivot, unlike Unity, which
            // measures it from the anchors.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public void SetInsetAndSizeFromParentEdge(Edge a_Edge, float a_Inset, float a_Size)
        {
            // a_Edge and the parent's size are ignored and the pivot is taken as the middle, so x
            // becomes a_Inset + a_Size / 2; Unity also moves the anchors to that edge and places
            // by the real pivot.
            anchoredPosition = new Vector2(a_Inset + a_Size / 2, anchoredPosition.y);
            sizeDelta = new Vector2(a_Size, sizeDelta.y);
        }
    }
}
