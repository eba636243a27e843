/*
 * Accepts any interactable flagged as both Solid and Garbage. It plays the base sound and destroys
 * that interactable.
 */
using UnityEngine;

namespace Interactions
{
    public class InteractionDisposeTrash : InteractionBase
    {
        protected override EInteractableType InclusiveTypes
        {
            get { return EInteractableType.Solid | EInteractableType.Garbage; }
        }

        protected override EInteractableType ExclusiveTypes
        {
            get { return EInteractableType.None; }
        }

        public override EInteractionType InteractionType
        {
            get { return EInteractionType.DisposeTrash; }
        }

        public override void PerformInteraction(Interactable a_Interactable)
        {
            base.PerformInteraction(a_Interactable);

            Destroy(a_Interactable.gameObject);
        }
    }
}
