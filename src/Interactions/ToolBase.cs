/*
 * Base for held tools: PerformInteraction reports whether the tool acted, and subclasses share an
 * optional use sound.
 */
using UnityEngine;

namespace Interactions
{
	public abstract class ToolBase : MonoBehaviour
	{
		[SerializeField]
		private AudioSource m_UseAudioSource;
		
		protected AudioSource UseAudioSource => m_UseAudioSource;
		public abstract bool PerformInteraction(Vector3 a_InteractionPosition, Vector3 a_InteractionDirection);
	}
}
