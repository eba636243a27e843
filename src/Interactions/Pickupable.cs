/*
 * Lets a player that holds nothing pick up this object. While it is held, the body is made
 * kinematic with its collider off, and dropping restores both. After a drop, a throw can add a
 * mass-independent velocity. The holding controller is stored, and IsBeingHeld is derived from it.
 */
using UnityEngine;

namespace Interactions
{
    public class Pickupable : InteractionBase
    {
        private Rigidbody m_Rigidbody;
        private Collider m_Collider;

        /// <summary>
        /// Set only through OnPickedUp and OnDropped.
        /// </summary>
        protected PlayerInteractionController HeldByController { get; private set; }

        public bool IsBeingHeld
        {
            get { return HeldByController != null; }
        }

        protected override EInteractableType InclusiveTypes
        {
            get { return EInteractableType.Player; }
        }

        protected override EInteractableType ExclusiveTypes
        {
            get { return EInteractableType.None; }
        }

        public override EInteractionType InteractionType
        {
            get { return EInteractionType.Pickup; }
        }

        protected virtual void Awake()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
            m_Collider = GetComponent<Collider>();
        }

        public void OnPickedUp(PlayerInteractionController a_Controller)
        {
            Debug.Log("Picked up by " + a_Controller.name + "-san");
            HeldByController = a_Controller;

            m_Rigidbody.isKinematic = true;
            m_Collider.enabled = false;
        }

        public void OnDropped()
        {
            // Reads the holder's name before clearing it, so this must run while the object is
            // still held.
            Debug.Log(HeldByController.name + "-senpai dropped me Q_Q");
            HeldByController = null;

            // Both the collider and physics are turned back on, so the object is fully physical
            // again once the drop ends.
            m_Collider.enabled = true;
            m_Rigidbody.isKinematic = false;
        }

        public void AddThrowImpulse(Vector3 a_ThrowImpulse)
        {
            // VelocityChange applies the impulse as a direct change of speed whatever the mass, so
            // every item is thrown at the same speed.
            m_Rigidbody.AddForce(a_ThrowImpulse,ForceMode.VelocityChange);
        }

        public override bool CanInteractWith(EInteractableType a_Type, Interactable a_Object)
        {
            // The base flag check runs first and must pass before the player's controller is
            // queried.
            return base.CanInteractWith(a_Type, a_Object) && !a_Object.GetComponent<PlayerInteractionController>().IsHoldingObject;
        }

        public override void PerformInteraction(Interactable a_Interactable)
        {
            base.PerformInteraction(a_Interactable);

            // Hands the object to the player's controller, which carries out the pickup.
            a_Interactable.GetComponent<PlayerInteractionController>().PickupObject(this);
        }
    }
}
