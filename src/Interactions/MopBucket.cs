/*
 * Keeps a charge count and the liquid flags of the most recent charge for a bucket. While the
 * bucket holds charges, each frame it keeps a fill bar visible at the ratio of charges to
 * capacity.
 */
using UnityEngine;

namespace Interactions
{
    public class MopBucket : MonoBehaviour
    {
        [SerializeField]
        private UIFloatingInfo m_FloatingInfo;
        [SerializeField]
        private int m_MaxCharges = 3;

        private int m_HeldCharges;
        private EInteractableType m_HeldProperties;
        public EInteractableType HeldProperties
        {
            get { return m_HeldProperties; }
        }

        private void Start()
        {
            m_FloatingInfo.FillValue = 0.0f;
        }

        public bool IsFull()
        {
            return m_HeldCharges >= m_MaxCharges;
        }

        public bool IsEmpty()
        {
            return m_HeldCharges == 0;
        }

        private void Update()
        {
            UpdateUI();
        }

        public void AddCharge(EInteractableType a_ChargeProperties)
        {
            // Overwrites the flags instead of combining them, so the bucket reports only the last
            // liquid added.
            m_HeldProperties = a_ChargeProperties;
            ++m_HeldCharges;
        }

        private void UpdateUI()
        {
            // This requests the bar every frame while charges remain. The floating info hides the
            // bar again about a frame after the requests stop.
            if (m_HeldCharges > 0)
            {
                m_FloatingInfo.SetActiveInfoState(UIFloatingInfo.InfoState.Bar);
            }

            // The cast avoids integer division. Two of three charges gives about 0.667, where
            // integer division would give 0.
            m_FloatingInfo.FillValue = (float)m_HeldCharges / m_MaxCharges;
        }

        public void ClearAllCharges()
        {
            m_HeldCharges = 0;
            m_HeldProperties = EInteractableType.None;
        }
    }
}
