/*
 * Builds balls that gather loose debris on contact and merge with other balls, then scatter all
 * their pieces when broken. Pieces are pulled onto the sphere's surface and tracked in a list.
 * When two balls touch, the one with fewer pieces hands them over and is destroyed. BreakObject
 * reports the event to the task list, then launches every piece outward before destroying the
 * ball.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Interactions
{
    public class DebrisBall : MonoBehaviour, IBreakableHandler
    {
        [SerializeField]
        private SphereCollider m_Collider;

        private List<Debris> m_AttachedDebris = new List<Debris>();

        /// <summary>
        /// Layer indices are looked up by name once in Awake and then compared on every collision.
        /// </summary>
        private int m_DebrisLayer;
        private int m_DebrisBallLayer;

        private void Awake()
        {
            m_DebrisLayer = LayerMask.NameToLayer("Debris");
            m_DebrisBallLayer = LayerMask.NameToLayer("DebrisBall");
        }

        private void OnCollisionEnter(Collision a_Collision)
        {
            if (a_Collision.collider.gameObject.layer == m_DebrisLayer)
            {
                Debris debrisComponent = a_Collision.gameObject.GetComponent<Debris>();
                if (debrisComponent != null && !debrisComponent.IsAttachedToBall)
                {
                    AttachDebris(debrisComponent);
                }
            }
            else if (a_Collision.gameObject.layer == m_DebrisBallLayer)
            {
                DebrisBall otherBall = a_Collision.gameObject.GetComponent<DebrisBall>();
                if (otherBall != null)
                {
                    MergeDebrisBalls(this, otherBall);
                }
            }

        }

        /// <summary>
        /// Stores the piece's offset from the ball's centre and caps its length at the collider
        /// radius. For example, with radius 0.5 and a piece 2 units away, the offset is scaled to
        /// length 1 and then to 0.5 in the same direction, so the piece sits on the surface. Pieces
        /// already inside the radius keep their offset.
        /// </summary>
        public void AttachDebris(Debris a_DebrisComponent)
        {
            Vector3 deltaPos = a_DebrisComponent.transform.position - transform.position;

            float distance = deltaPos.magnitude;

            if (distance > m_Collider.radius)
            {
                deltaPos *= (1 / distance);
                deltaPos *= m_Collider.radius;
            }

            a_DebrisComponent.AttachTo(this, deltaPos);
            m_AttachedDebris.Add(a_DebrisComponent);
        }

        /// <summary>
        /// Walks the list backwards because each detach removes that entry. Each piece gets a
        /// random speed between the two bounds, along a direction whose vertical part is made
        /// positive and reduced to a fifth before normalising, so pieces fly out mostly sideways
        /// and a little upward.
        /// </summary>
        private void LaunchAllDebris(float a_MinVelocity, float a_MaxVelocity)
        {
            for (int i = m_AttachedDebris.Count - 1; i >= 0; --i)
            {
                Debris child = m_AttachedDebris[i];
                DetachDebris(child);
                Vector3 launchDirection = UnityEngine.Random.onUnitSphere;
                launchDirection.y = Mathf.Abs(launchDirection.y) * 0.2f;
                launchDirection.Normalize();
                child.GetComponent<Rigidbody>().AddForce(launchDirection * UnityEngine.Random.Range(a_MinVelocity, a_MaxVelocity), ForceMode.VelocityChange);
            }
        }

        /// <summary>
        /// Iterates in reverse for the same reason, since DetachDebris shrinks the list.
        /// </summary>
        private void DetachAllDebris()
        {
            for (int i = m_AttachedDebris.Count - 1; i >= 0; --i)
            {
                DetachDebris(m_AttachedDebris[i]);
            }
        }

        private void DetachDebris(Debris a_Debris)
        {
            a_Debris.DetachFrom(this);
            m_AttachedDebris.Remove(a_Debris);
        }

        /// <summary>
        /// The ball with more pieces keeps them. On a tie the first argument wins, which is the
        /// ball whose collision handler ran.
        /// </summary>
        private static void MergeDebrisBalls(DebrisBall a_BallA, DebrisBall a_BallB)
        {
            DebrisBall mergeTo = a_BallA;
            DebrisBall mergeFrom = a_BallB;

            if (a_BallA.m_AttachedDebris.Count < a_BallB.m_AttachedDebris.Count)
            {
                mergeTo = a_BallB;
                mergeFrom = a_BallA;
            }

            // Copies the list first, because DetachAllDebris empties the original before the
            // pieces are re-attached.
            List<Debris> tempDebrisList = new List<Debris>(mergeFrom.m_AttachedDebris);

            mergeFrom.DetachAllDebris();
            Destroy(mergeFrom.gameObject);

            foreach (Debris debrisToTransfer in tempDebrisList)
            {
                // Re-attaching measures each piece from the surviving ball's centre and clamps it
                // to that ball's radius.
                mergeTo.AttachDebris(debrisToTransfer);
            }
        }

        public void BreakObject()
        {
            TaskListManager.CatchInteraction(new InteractionObject() { Interaction = EInteractionType.BreakDebrisBall, Location = "Ball", ObjectName = gameObject.name, ObjectType = EInteractableType.Solid | EInteractableType.Garbage }) ;
            LaunchAllDebris(1.0f, 2.0f);
            Destroy(gameObject);
        }
    }
}
