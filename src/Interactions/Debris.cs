/*
 * Lets a physics piece ride on a debris ball by becoming a kinematic child with no collider, and
 * turns it back into a free physics body when it is released.
 */
using UnityEngine;

namespace Interactions
{
    public class Debris : MonoBehaviour
    {
        private Rigidbody m_Rigidbody;
        private Collider m_Collider;

        private DebrisBall m_AttachedToBall;

        public bool IsAttachedToBall
        {
            get { return m_AttachedToBall != null; }
        }

        private void Awake()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
            m_Collider = GetComponent<Collider>();
        }

        public void AttachTo(DebrisBall a_DebrisBall, Vector3 a_DeltaPosition)
        {
            // Kinematic with the collider off, the piece moves only with its parent and cannot
            // trigger more collisions on the ball.
            m_Rigidbody.isKinematic = true;
            m_Collider.enabled = false;
            // Parents without keeping world position; the world-space offset from the ball is
            // applied straight afterwards.
            transform.SetParent(a_DebrisBall.transform, false);
            transform.position = a_DebrisBall.transform.position + a_DeltaPosition;
            m_AttachedToBall = a_DebrisBall;
        }

        public void DetachFrom(DebrisBall a_DebrisBall)
        {
            m_Rigidbody.isKinematic = false;
            m_Collider.enabled = true;
            // Keeps the world position on release so the piece falls from the place where it was
            // on the ball.
            transform.SetParent(null, true);
            m_AttachedToBall = null;
        }
    }
}
