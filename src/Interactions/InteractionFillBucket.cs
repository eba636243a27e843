/*
 * Turns this object into a bucket that a charged mop can be emptied into. The mop's liquid flags
 * are handed to the bucket, and the mop is cleared. The required bucket component sits on this
 * same object, and interaction is refused once that bucket is full.
 */
using UnityEngine;

namespace Interactions
{
    [RequireComponent(typeof(MopBucket))]
    public class InteractionFillBucket : InteractionBase
    {
        private MopBucket m_TargetBucket;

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
            get { return EInteractionType.FillBucket; }
        }

        private void Awake()
        {
            m_TargetBucket = GetComponent<MopBucket>();
        }

        public override EInteractableType GetAdditionalInteractableTypes(Interactable a_Interactable)
        {
            // Assumes a mop is present. Through the interactable's flow this is called only after
            // CanInteractWith has confirmed one.
            return base.GetAdditionalInteractableTypes(a_Interactable) | a_Interactable.GetComponent<ToolMop>().GetHeldChargeProperties();
        }

        public override bool CanInteractWith(EInteractableType a_Type, Interactable a_Object)
        {
            var parentCheck = false;
            // The bucket is checked for room before the mop is looked up.
            if (base.CanInteractWith(a_Type, a_Object) && !m_TargetBucket.IsFull())
            {
                ToolMop mop = a_Object.GetComponent<ToolMop>();
                parentCheck = mop != null && mop.HasCharge;
            }
            return parentCheck;
        }

        public override void PerformInteraction(Interactable a_Interactable)
        {
            base.PerformInteraction(a_Interactable);

            ToolMop mop = a_Interactable.GetComponent<ToolMop>();
            // Reads the charge before clearing it. Reversing the two calls would hand the bucket
            // empty flags.
            m_TargetBucket.AddCharge(mop.GetHeldChargeProperties());
            mop.ClearHeldCharge();
        }
    }
}
