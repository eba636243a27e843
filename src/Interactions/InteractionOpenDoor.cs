/*
 * Swings a target transform between closed and open local Euler angles when a player interacts. It
 * uses a four-state machine that Update advances frame by frame. The animation timer restarts
 * whenever an animation begins, and CanInteractWith refuses interactions while the door is moving,
 * so a swing is never interrupted or reversed halfway.
 */
using UnityEngine;

namespace Interactions
{
    public class InteractionOpenDoor : InteractionBase
    {
        enum EState
        {
            /// <summary>
            /// Closed and Open are at rest. Opening and Closing are animated in Update.
            /// </summary>
            Closed,
            Opening,
            Open,
            Closing
        }

        [SerializeField]
        private Transform m_TargetTransform;
        [SerializeField]
        private Vector3 m_ClosedAngles = Vector3.zero;
        [SerializeField]
        private Vector3 m_OpenAngles = new Vector3(0.0f, 90.0f, 0.0f);
        [SerializeField]
        private float m_AnimationDuration = 0.5f;

        private EState m_CurrentState = EState.Closed;
        private float m_AnimationTimer;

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
            get { return EInteractionType.OpenDoor; }
        }

        private void Update()
        {
            if (m_CurrentState == EState.Opening)
            {
                PerformAnimation(m_ClosedAngles, m_OpenAngles, EState.Open);
            }
            else if (m_CurrentState == EState.Closing)
            {
                PerformAnimation(m_OpenAngles, m_ClosedAngles, EState.Closed);
            }
        }

        /// <summary>
        /// Each frame adds smoothDeltaTime and blends the angles by the clamped ratio. With the
        /// defaults, after 0.25 s the ratio is 0.5 and the door is at 45 degrees about Y.
        /// </summary>
        private void PerformAnimation(Vector3 a_FromAngles, Vector3 a_ToAngles, EState a_TargetState)
        {
            m_AnimationTimer += Time.smoothDeltaTime;

            // The Euler components are blended separately and then turned into a rotation.
            // Clamping keeps the final frame exactly at the target angles.
            Vector3 lerpAngle = Vector3.Lerp(a_FromAngles, a_ToAngles, Mathf.Clamp01(m_AnimationTimer / m_AnimationDuration));
            m_TargetTransform.localRotation = Quaternion.Euler(lerpAngle);

            // The state switches only after the timer passes the duration, so the last frame of
            // the animation is already drawn at the target.
            if (m_AnimationTimer > m_AnimationDuration)
            {
                m_CurrentState = a_TargetState;
            }
        }

        public override bool CanInteractWith(EInteractableType a_Type, Interactable a_Object)
        {
            return base.CanInteractWith(a_Type, a_Object)
                && (m_CurrentState == EState.Closed || m_CurrentState == EState.Open);
        }

        public override void PerformInteraction(Interactable a_Interactable)
        {
            base.PerformInteraction(a_Interactable);

            if (m_CurrentState == EState.Closed)
            {
                m_CurrentState = EState.Opening;
                m_AnimationTimer = 0.0f;
            }
            else if (m_CurrentState == EState.Open)
            {
                m_CurrentState = EState.Closing;
                m_AnimationTimer = 0.0f;
            }
        }
    }
}
