/*
 * Decides what happens when this object meets another object. The other object's interaction
 * components are checked in descending priority against this object's type flags, and the first
 * one that accepts is reported to the task list and then performed. A timed lock can suppress
 * interactions, whether they come from collisions or from direct calls.
 */
using UnityEngine;
using System;
using Sirenix.OdinInspector;

namespace Interactions
{
    public class Interactable : MonoBehaviour
    {
        [SerializeField]
        private bool m_InteractOnCollision = true;
        [SerializeField, EnumToggleButtons]
        private EInteractableType m_InteractionTypes;
        /// <summary>
        /// Real-time moment until which interactions are ignored. Its default of zero leaves the
        /// object enabled from the start.
        /// </summary>
        private float m_DisabledUntilTime;

        private bool IsDisabled
        {
            get { return m_DisabledUntilTime > Time.realtimeSinceStartup; }
        }

        private void OnCollisionEnter(Collision a_Other)
        {
            if (m_InteractOnCollision && !IsDisabled)
            {
                AttemptInteractWith(a_Other.gameObject);
            }
        }

        public InteractionBase FindValidInteraction(GameObject a_OtherObject)
        {
            InteractionBase interactionBase = null;

            InteractionBase[] interactions = a_OtherObject.GetComponents<InteractionBase>();

            // Sorts with the right side compared to the left, which gives descending order. A
            // priority-10 handler is therefore tried before a priority-0 handler on the same
            // object.
            Array.Sort(interactions, (InteractionBase lhs, InteractionBase rhs) => rhs.InteractionPriority.CompareTo(lhs.InteractionPriority));

            foreach (InteractionBase it in interactions)
            {
                if (it.CanInteractWith(m_InteractionTypes, this))
                {
                    interactionBase = it;
                    break;
                }
            }

            return interactionBase;
        }

        public bool AttemptInteractWith(GameObject a_OtherObject)
        {
            if (IsDisabled)
            {
                return false;
            }

            InteractionBase interaction = FindValidInteraction(a_OtherObject);
            if (interaction != null)
            {
                // Reports first and then performs, so the report still names this object even if
                // the interaction destroys it.
                TaskListManager.CatchInteraction(new InteractionObject() { Interaction = interaction.InteractionType, Location = interaction.ObjectName, ObjectName = gameObject.name, ObjectType = m_InteractionTypes | interaction.GetAdditionalInteractableTypes(this) });
                interaction.PerformInteraction(this);
            }

            return interaction != null;
        }

        public void DisableInteractionsFor(float a_Time)
        {
            m_DisabledUntilTime = Time.realtimeSinceStartup + a_Time;
        }
    }
}
