/*
 * Mop behaviour for a held tool. Holding the interact button over a MopableLiquid for
 * m_MopDuration seconds absorbs it: the liquid object is destroyed and its properties are stored
 * as a charge. While charged, PerformInteraction does nothing and returns false until
 * ClearHeldCharge is called. A floating bar shows mopping progress, or full while charged.
 */
using UnityEngine;

namespace Interactions
{
    public class ToolMop : ToolBase
	{
		[SerializeField]
		private float m_MopDetectionOverlap = 0.2f;

		[SerializeField]
		private float m_MopDuration = 2.0f;

		[SerializeField]
		private UIFloatingInfo m_FloatingInfo;

		private MopableLiquid m_CurrentlyMoppingLiquid;

		/// <summary>
		/// Frame countdown refreshed to 2 by each PerformInteraction and decremented once per
		/// Update. Mopping therefore survives one frame without a call, whichever of the
		/// controller's and the mop's Updates runs first. It resets after two frames without one.
		/// </summary>
		private int m_CurrentMoppingTimer = 0;
		private float m_CurrentMoppingTime = 0.0f;

		private bool m_IsHoldingLiquidCharge;
		private EInteractableType m_HeldLiquidProperties;
		public bool HasCharge => m_IsHoldingLiquidCharge;

		private void Update()
		{

			if (m_CurrentMoppingTimer > 0)
			{
				if (UseAudioSource != null && !UseAudioSource.isPlaying)
					UseAudioSource.Play();

				m_CurrentMoppingTimer--;

				if (m_CurrentlyMoppingLiquid != null)
				{
					m_CurrentMoppingTime += Time.smoothDeltaTime;
					if (m_CurrentMoppingTime >= m_MopDuration)
					{
						OnMopCompleted(m_CurrentlyMoppingLiquid);
					}
				}
			}
			else
			{
				m_CurrentlyMoppingLiquid = null;
				m_CurrentMoppingTime = 0.0f;
			}

			UpdateUI();
		}

		private void UpdateUI()
		{
			if (HasCharge)
			{
				m_FloatingInfo.FillValue = 1.0f;
			}
			else
			{
				// Progress as a fraction; 0.5 s into a 2 s mop shows 0.25.
				m_FloatingInfo.FillValue = m_CurrentMoppingTime / m_MopDuration;
			}

			if (m_FloatingInfo.FillValue > 0)
			{
				m_FloatingInfo.SetActiveInfoState(UIFloatingInfo.InfoState.Bar);
			}
		}

		public override bool PerformInteraction(Vector3 a_InteractionPosition, Vector3 a_InteractionDirection)
		{
			bool hasInteracted = false;
			if (!m_IsHoldingLiquidCharge)
			{
				// Looked up on every call, so a mop moved off its liquid stops mopping it.
				MopableLiquid foundLiquid = FindLiquid(a_InteractionPosition);
				if (m_CurrentlyMoppingLiquid != foundLiquid)
				{
					m_CurrentlyMoppingLiquid = foundLiquid;
					m_CurrentMoppingTime = 0.0f;
				}

				if (m_CurrentlyMoppingLiquid != null)
				{
					m_CurrentMoppingTimer = 2;
					hasInteracted = true;
				}
			}

			return hasInteracted;
		}

		private MopableLiquid FindLiquid(Vector3 a_InteractionPosition)
		{
			MopableLiquid foundLiquid = null;
			// Takes the first MopableLiquid in overlap order, not necessarily the nearest.
			foreach (var col in Physics.OverlapSphere(a_InteractionPosition, m_MopDetectionOverlap))
			{
				var mopable = col.GetComponent<MopableLiquid>();
				if (mopable != null)
				{
					foundLiquid = mopable;
					break;
				}
			}

			return foundLiquid;
		}

		/// <summary>
		/// Clearing the current liquid here keeps Update from completing it again in a later frame;
		/// the charge then blocks any further mopping.
		/// </summary>
		private void OnMopCompleted(MopableLiquid a_TargetLiquid)
		{
			m_CurrentlyMoppingLiquid = null;
			m_IsHoldingLiquidCharge = true;
			m_HeldLiquidProperties = a_TargetLiquid.InteractableProperties;
			Destroy(a_TargetLiquid.gameObject);
		}

		public EInteractableType GetHeldChargeProperties()
		{
			return m_HeldLiquidProperties;
		}

		/// <summary>
		/// Returns the mop to an uncharged state, so the next PerformInteraction can find liquid
		/// again.
		/// </summary>
		public void ClearHeldCharge()
		{
			m_IsHoldingLiquidCharge = false;
			m_HeldLiquidProperties = EInteractableType.None;
		}
	}
}
