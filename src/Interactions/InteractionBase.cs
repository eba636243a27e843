/*
 * Base for components that make an object respond to interactables. Each subclass supplies
 * required and forbidden type flags, an interaction kind and optionally a priority. The base class
 * handles flag matching, plays an optional sound when the interaction is performed, and can flash
 * an interact prompt.
 */
using UnityEngine;

namespace Interactions
{
    public abstract class InteractionBase : MonoBehaviour
    {
        [SerializeField]
        private string m_ObjectName = "";
        [SerializeField]
        private UIFloatingInfo m_FloatingInfo;
        [SerializeField]
        private AudioSource m_InteractionAudio;

        /// <summary>
        /// Every flag in this set must be present on the interactable.
        /// </summary>
        protected abstract EInteractableType InclusiveTypes { get; }
        /// <summary>
        /// None of the flags in this set may be present on the interactable.
        /// </summary>
        protected abstract EInteractableType ExclusiveTypes { get; }

        public string ObjectName
        {
            get { return m_ObjectName; }
        }
        public virtual int InteractionPriority
        {
            get { return 0; }
        }

        public abstract EInteractionType InteractionType { get; }

        public virtual bool CanInteractWith(EInteractableType a_Type, Interactable a_Object)
        {
            // For example, an interactable with Solid, Garbage and Flammable passes a required set
            // of Solid and Garbage. A forbidden set of None always passes, because masking with it
            // gives None.
            return (a_Type & InclusiveTypes) == InclusiveTypes
                && (a_Type & ExclusiveTypes) == EInteractableType.None;
        }

        public virtual void PerformInteraction(Interactable a_Interactable)
        {
            // Effect that occurs when either interactable functions are performed
            if (m_InteractionAudio != null)
            {
                m_InteractionAudio.Play();
            }
        }

        public virtual EInteractableType GetAdditionalInteractableTypes(Interactable a_Interactable)
        {
            // Allows for additional interactable tags to be used when performing the interaction
            return EInteractableType.None;
        }

        /// <summary>
        /// Requests the interact prompt. The floating info hides it again after a short time unless
        /// it is requested again.
        /// </summary>
        public void NotifyPossibleInteraction()
        {
            if (m_FloatingInfo != null)
            {
                m_FloatingInfo.SetActiveInfoState(UIFloatingInfo.InfoState.Interact);
            }
        }
    }
}
