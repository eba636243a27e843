using UnityEngine;

namespace Interactions
{
    /// <summary>
    /// Accepts a mop-type interactable only while it holds something, either a non-empty bucket or
    /// a mop with a charge. It then reports the held liquid flags and empties the holder.
    /// </summary>
    class InteractionEmptyBucket : InteractionBase
    {
        protected override EInteractableType InclusiveTypes
        {
            get { return EInteractableType.Mop; }
        }

        protected override EInteractableType ExclusiveTypes
        {
            get { return EInteractableType.None; }
        }

        public override EInteractionType InteractionType
        {
            get { return EInteractionType.EmptyBucket; }
        }

        public override bool CanInteractWith(EInteractableType a_Type, Interactable a_Object)
        {
            bool interactable = base.CanInteractWith(a_Type, a_Object);
            if (interactable)
            {
                // The same object may carry a bucket, a mop or both. Either one being loaded is
                // enough.
                MopBucket bucket = a_Object.GetComponent<MopBucket>();
                ToolMop mop = a_Object.GetComponent<ToolMop>();

                interactable = ((bucket != null && !bucket.IsEmpty())|| (mop != null && mop.HasCharge));
            }

            return interactable;
        }

        public override EInteractableType GetAdditionalInteractableTypes(Interactable a_Interactable)
        {
            EInteractableType properties = EInteractableType.None;

            MopBucket bucket = a_Interactable.GetComponent<MopBucket>();
            if (bucket != null)
            {
                // Held properties are used for the report. If the object also has a mop, the mop's
                // flags below replace the bucket's flags.
                properties = bucket.HeldProperties;
            }

            ToolMop mop = a_Interactable.GetComponent<ToolMop>();
            if (mop != null)
            {
                properties = mop.GetHeldChargeProperties();
            }

            return base.GetAdditionalInteractableTypes(a_Interactable) | properties;
        }

        public override void PerformInteraction(Interactable a_Interactable)
        {
            base.PerformInteraction(a_Interactable);

            // Empties the bucket and the mop independently, so an object that has both is fully
            // cleared.
            MopBucket bucket = a_Interactable.GetComponent<MopBucket>();
            if (bucket != null)
            {
                bucket.ClearAllCharges();
            }

            ToolMop mop = a_Interactable.GetComponent<ToolMop>();
            if (mop != null)
            {
                mop.ClearHeldCharge();
            }
        }
    }
}
