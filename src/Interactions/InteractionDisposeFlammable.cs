/*
 * A stronger disposal handler for flammable items. Because its priority is 10, it is tried before
 * ordinary handlers on the same object. It needs only the Flammable flag. Its base chain plays the
 * sound and destroys the item, and then it plays a particle effect and pushes nearby rigidbodies
 * away.
 */
using UnityEngine;

namespace Interactions
{
    class InteractionDisposeFlammable : InteractionDisposeTrash
    {
        protected override EInteractableType InclusiveTypes
        {
            get { return EInteractableType.Flammable; }
        }

        protected override EInteractableType ExclusiveTypes
        {
            get { return EInteractableType.None; }
        }

        public override EInteractionType InteractionType
        {
            get { return EInteractionType.DisposeTrash; }
        }

        public override int InteractionPriority
        {
            get
            {
                return 10;
            }
        }

        [SerializeField]
        private ParticleSystem m_ParticleSystemToPlay;
        [SerializeField]
        private float m_ExplosionForce = 5f;
        [SerializeField]
        private float m_ExplosionRadius = 5f;

        public override void PerformInteraction(Interactable a_Interactable)
        {
            // This base call goes through the trash disposal handler, so the interactable is
            // destroyed here as well as the sound being played.
            base.PerformInteraction(a_Interactable);

            m_ParticleSystemToPlay.Play();
            ApplyExplosionForce(m_ExplosionRadius, m_ExplosionForce);
        }

        private void ApplyExplosionForce(float a_Radius, float a_Force)
        {
            Vector3 position = transform.position;

            // Collects colliders, not bodies. A body is pushed once for each of its colliders
            // inside the sphere.
            Collider[] overlaps = Physics.OverlapSphere(position, a_Radius);

            foreach (Collider it in overlaps)
            {
                Rigidbody body = it.GetComponent<Rigidbody>();
                if (body != null)
                {
                    // The upwards modifier of 3 shifts the explosion point downward, which lifts
                    // the bodies as they are pushed.
                    body.AddExplosionForce(a_Force, position, a_Radius, 3f);
                }
            }
        }
    }
}
