/*
 * Drives a floating widget with a sectioned fill bar and two icon panels. Each display state has a
 * frame countdown. SetActiveInfoState refills a countdown, and every Update decrements each
 * countdown and shows a panel only while its count is above zero. Callers must therefore keep
 * requesting a state to keep it on screen. Separators are created once in Start, and the fill
 * value is clamped and mirrored to the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFloatingInfo : MonoBehaviour
{
	public enum InfoState
	{
		None = 0,
		Bar = 1,
		Interact = 2,
		PickupThrow = 3,

		/// <summary>
		/// Count of states, used to size the timer array. It is not a displayable state.
		/// </summary>
		InfoState_Count = 4,
	}

	[SerializeField]
	private GameObject m_separatorPrefab;

	[SerializeField]
	private Image m_fillImage;

	[SerializeField]
	private GameObject m_barObject;

	[SerializeField]
	private GameObject m_interactObject;
	
	[SerializeField]
	private GameObject m_pickupThrowObject;


	[SerializeField]
	private float m_fillValue;
	[SerializeField]
	private int m_sections;

	/// <summary>
	/// One countdown per state, indexed by the enum's integer value.
	/// </summary>
	private int[] m_infoStateTimers = new int[(int)InfoState.InfoState_Count];

	void Start()
	{
		if (m_sections > 1)
		{
			// Spaces the separators over a 100-unit span and centres a 4-unit mark on each inner
			// boundary. For 4 sections, the left insets are 23, 48 and 73.
			float length = 100.0f / m_sections;
			for (int i = 1; i < m_sections; i++)
			{
				GameObject separatorObj = Instantiate<GameObject>(m_separatorPrefab, m_barObject.transform);
				RectTransform rect = separatorObj.GetComponent<RectTransform>();
				rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, (length * i) - 2, 4);
			}
		}

		// Passes the serialized value through the setter so the image matches it, clamped, when
		// play starts.
		FillValue = m_fillValue;
	}

	public float FillValue
	{
		get => m_fillValue;
		set
		{
			float clamped = Mathf.Clamp01(value);
			m_fillImage.fillAmount = clamped;
			m_fillValue = clamped;
		}
	}

	void Update()
	{
		UpdateDisplayedInfoState();
	}

	public void SetActiveInfoState(InfoState a_InfoState)
	{
		// After a request, the next Update decrements the count to 1 and shows the panel. The
		// Update after that reaches 0 and hides the panel unless it has been requested again.
		m_infoStateTimers[(int)a_InfoState] = 2;
	}

	private void UpdateDisplayedInfoState()
	{
		// The loop also visits None, whose countdown still decrements but changes nothing on
		// screen.
		for (var state = InfoState.None; state < InfoState.InfoState_Count; ++state)
		{
			if (m_infoStateTimers[(int) state] > 0)
			{
				--m_infoStateTimers[(int)state];
			}
			switch (state)
			{
				case InfoState.Bar:
					m_barObject.SetActive(m_infoStateTimers[(int)state] > 0);
					break;
				case InfoState.Interact:
					m_interactObject.SetActive(m_infoStateTimers[(int)state] > 0);
					break;
				case InfoState.PickupThrow:
					m_pickupThrowObject.SetActive(m_infoStateTimers[(int)state] > 0);
					break;
				case InfoState.None:					
				case InfoState.InfoState_Count:
				default:
					break;
			}
		}
	}
}
