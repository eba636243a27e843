/*
 * Drives the player's hand each frame. With nothing held, it finds a nearby object that
 * m_DummyPlayerInteractable can act on and runs that interaction. With something held, the held
 * tool acts first, then the held object's own Interactable, and a press and release of the throw
 * button becomes a throw or a drop. Candidates come from a physics overlap sphere, are filtered by
 * distance and facing, and are sorted nearest first; the first one with a valid interaction wins.
 * PickupObject fills the held-object fields and ThrowHeldObject clears them, so IsHoldingObject
 * follows that pair of calls.
 */
using UnityEngine;

namespace Interactions
{
	public class PlayerInteractionController : MonoBehaviour
	{
		/// <summary>
		/// Compared against a dot product of unit vectors; 0.707 is about cos 45°, so only objects
		/// within roughly 45° either side of forward pass the angle test.
		/// </summary>
		private const float PICKUP_DOT_THRESHOLD = 0.707f;

		[SerializeField, Tooltip("The locator the held tool should attach to")]
		private Transform m_PickupHoldLocator;

		[SerializeField, Tooltip("Interactable to use to open up doors etc")]
		private Interactable m_DummyPlayerInteractable;

		[SerializeField] private float m_InteractionRangeWithAngleCheck = 2;
		[SerializeField] private float m_InteractionMinRange = 0.75f;

		[SerializeField]
		private float m_ThrowMinHoldTime = 0.3f;
		[SerializeField]
		private float m_ThrowMaxHoldTime = 2f;
		[SerializeField]
		private float m_ThrowMinForce = 1.0f;
		[SerializeField]
		private float m_ThrowMaxForce = 10f;

		public bool IsHoldingObject => m_HoldingPickup != null;

		private PlayerInput m_Input;
		private Collider m_SelfCollider;
		private Pickupable m_HoldingPickup;
		private Interactable m_HoldingInteractable;
		private ToolBase m_HoldingTool;

		[SerializeField]
		private Animator m_Animator;

		[SerializeField]
		private AudioSource m_PickupAudioSource;
		[SerializeField]
		private AudioSource m_DropAudioSource;
		[SerializeField]
		private AudioSource m_ThrowAudioSource;

		private void Awake()
		{
			m_Input = GetComponent<PlayerInput>();
			m_SelfCollider = GetComponent<Collider>();
		}

		private void Update()
		{
			if (m_HoldingPickup != null)
			{
				InteractionBase interaction = null;
				if (m_HoldingInteractable != null)
				{
					// While holding, objects closer than m_InteractionMinRange count at any angle,
					// and objects out to m_InteractionRangeWithAngleCheck count only if roughly in
					// front.
					interaction = FindPossibleInteraction(transform.position, transform.forward, m_HoldingInteractable,
						m_InteractionMinRange, m_InteractionRangeWithAngleCheck);

					if (interaction != null)
					{
						interaction.NotifyPossibleInteraction();
					}
				}

				if (m_Input.InteractButton.IsDown)
				{
					bool hasInteractedWithTool = false;
					if (m_HoldingTool != null)
					{
						hasInteractedWithTool = m_HoldingTool.PerformInteraction(transform.position, transform.forward);
					}

					// The animation shows interacting if either a target was found or the tool
					// reported that it acted.
					m_Animator.SetBool("Interacting", interaction != null || hasInteractedWithTool);

					// A tool that acted takes the press, so the held object's Interactable is not
					// tried in the same frame.
					if (!hasInteractedWithTool)
					{
						if (m_HoldingInteractable != null)
						{
							TryInteractWithObject(interaction, m_HoldingInteractable);
						}
					}
				}
				else
				{
					m_Animator.SetBool("Interacting", false);
				}

				if (m_Input.ThrowButton.JustPressed)
				{
					m_Animator.SetTrigger("ThrowWindup");
				}

				if (m_Input.ThrowButton.JustReleased)
				{
					// Hold time is capped at the maximum and mapped to 0..1 above the minimum.
					// With the defaults (0.3 s to 2 s, force 1 to 10), a 1.15 s hold gives t =
					// 0.85 / 1.7 = 0.5 and a force of 5.5. A 0.2 s hold clamps t to 0, and the
					// resulting force of 1 becomes a drop.
					float value = Mathf.Min(m_Input.ThrowButton.TimeInLastState, m_ThrowMaxHoldTime);
					float t = Mathf.Max(0, (value - m_ThrowMinHoldTime) / (m_ThrowMaxHoldTime - m_ThrowMinHoldTime));
					ThrowHeldObject(m_ThrowMinForce + t * (m_ThrowMaxForce - m_ThrowMinForce));
				}
			}
			else
			{
				// Minimum and maximum range are equal here, so the distance test alone admits
				// every object within range and the facing angle plays no part.
				var interaction = FindPossibleInteraction(transform.position, transform.forward, m_DummyPlayerInteractable,
					m_InteractionRangeWithAngleCheck, m_InteractionRangeWithAngleCheck);

				if (m_Input.InteractButton.JustPressed)
				{
					// Each new press clears the remembered target, so one press may start an
					// interaction with any object in reach.
					m_HasInteractedWithObjectDuringInteractPress = null;
				}

				if (interaction != null)
				{
					interaction.NotifyPossibleInteraction();

					if (m_Input.InteractButton.IsDown)
					{
						// While the button stays down, only the object first interacted with
						// during this press is tried again, so holding the button never chains on
						// to a different object.
						if (m_HasInteractedWithObjectDuringInteractPress == null ||
						    interaction == m_HasInteractedWithObjectDuringInteractPress)
						{
							if (TryInteractWithObject(interaction, m_DummyPlayerInteractable))
							{
								m_HasInteractedWithObjectDuringInteractPress = interaction;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false without calling AttemptInteractWith when no interaction was found.
		/// </summary>
		private bool TryInteractWithObject(InteractionBase a_Interaction, Interactable a_InteractableToUse)
		{
			return (a_Interaction != null && a_InteractableToUse.AttemptInteractWith(a_Interaction.gameObject));
		}

		private InteractionBase FindPossibleInteraction(Vector3 a_TransformPosition, Vector3 a_TransformForward, Interactable a_InteractableToUse,
			float a_InteractionMinRange, float a_InteractionRangeWithAngleCheck)
		{
			InteractionBase returnInteraction = null;
			var objects = FindObjectsToInteractWith(a_TransformPosition, a_TransformForward, a_InteractionMinRange,
				a_InteractionRangeWithAngleCheck, PICKUP_DOT_THRESHOLD);

			// Entries are sorted nearest first, so the closest object with a valid interaction is
			// returned, or null if none has one.
			foreach (var obj in objects)
			{
				returnInteraction = a_InteractableToUse.FindValidInteraction(obj.InteractableObject);
				if (returnInteraction != null)
				{
					break;
				}
			}

			return returnInteraction;
		}

		private InteractableEntry[] FindObjectsToInteractWith(Vector3 a_Position, Vector3 a_Direction,
			float a_InteractionMinRange, float a_InteractionMaxRange, float a_InteractionAngleTreshold)
		{
			// The sphere uses the maximum range. Entries closer than the minimum range bypass the
			// angle check, which applies only out to that maximum.
			Collider[] interactables = Physics.OverlapSphere(a_Position, a_InteractionMaxRange);
			var entries = new System.Collections.Generic.List<InteractableEntry>(interactables.Length);

			foreach (var interactable in interactables)
			{
				// Measures to the nearest point of the collider's axis-aligned bounds with height
				// removed, so distance and angle are horizontal. The direction itself is not
				// flattened.
				var vectorToInteractable = (interactable.ClosestPointOnBounds(a_Position) - a_Position);
				vectorToInteractable.y = 0;
				float distance = vectorToInteractable.magnitude;
				// When the position lies inside a bounds the distance is 0 and this dot is NaN, so
				// such a collider can pass only through the minimum-range test.
				float dot = Vector3.Dot(vectorToInteractable * (1f / distance), a_Direction);
				if (distance < a_InteractionMinRange || distance < a_InteractionMaxRange && dot > a_InteractionAngleTreshold)
				{
					entries.Add(new InteractableEntry(interactable.gameObject, distance));
				}
			}

			entries.Sort(delegate(InteractableEntry lhs, InteractableEntry rhs)
			{
				return lhs.Distance.CompareTo(rhs.Distance);
			});

			return entries.ToArray();
		}

		private readonly struct InteractableEntry
		{
			public readonly float Distance;
			public readonly GameObject InteractableObject;

			public InteractableEntry(GameObject a_InteractableObject, float a_Distance)
			{
				InteractableObject = a_InteractableObject;
				Distance = a_Distance;
			}
		}

		/// <summary>
		/// Set to the interaction that succeeded during the current interact press; null means no
		/// interaction has succeeded yet during this press.
		/// </summary>
		private InteractionBase m_HasInteractedWithObjectDuringInteractPress;

		/// <summary>
		/// Caches the target's optional tool and Interactable, then attaches the target to the hold
		/// locator at zero local offset. Tools get a fixed tilted rotation and the HoldingPole
		/// animation.
		/// </summary>
		public void PickupObject(Pickupable a_Target)
		{
			m_Animator.SetTrigger("Pickup");
			if (m_PickupAudioSource != null)
				m_PickupAudioSource.Play();

			m_HoldingTool = a_Target.GetComponent<ToolBase>();
			m_HoldingInteractable = a_Target.GetComponent<Interactable>();
			m_Animator.SetBool("HoldingPole", m_HoldingTool != null);

			m_HoldingPickup = a_Target;

			m_HoldingPickup.OnPickedUp(this);
			m_HoldingPickup.transform.SetParent(m_PickupHoldLocator, false);
			m_HoldingPickup.transform.localPosition = Vector3.zero;
			m_HoldingPickup.transform.localRotation = m_HoldingTool != null
				? Quaternion.Euler(-40, 85, -90)
				: Quaternion.identity;
		}

		private void ThrowHeldObject(float a_ThrowForce)
		{
			m_HoldingPickup.OnDropped();
			// Passing true keeps the object's world pose when it leaves the locator.
			m_HoldingPickup.transform.SetParent(null, true);

			// The player's collider is ignored for 0.1 s, so the released object does not
			// immediately hit its holder.
			var temporaryIgnoreCollision = m_HoldingPickup.gameObject.AddComponent<TemporaryIgnoreCollision>();
			temporaryIgnoreCollision.DisableCollisionFor(m_SelfCollider, 0.1f);

			// Only a force strictly above the minimum counts as a throw. The minimum itself, which
			// short holds produce, falls to the drop branch with no impulse.
			if (a_ThrowForce > m_ThrowMinForce)
			{
				m_Animator.SetTrigger("Throw");

				m_HoldingPickup.AddThrowImpulse(transform.forward * a_ThrowForce);
				if (m_ThrowAudioSource != null)
					m_ThrowAudioSource.Play();
			}
			else
			{
				m_Animator.SetTrigger("Drop");
				if (m_DropAudioSource != null)
					m_DropAudioSource.Play();
			}

			ReleaseHeldObject();
		}

		/// <summary>
		/// Clearing all three fields makes IsHoldingObject false and stops Update from using the
		/// old tool or Interactable.
		/// </summary>
		private void ReleaseHeldObject()
		{
			m_HoldingPickup = null;
			m_HoldingTool = null;
			m_HoldingInteractable = null;
		}
	}

	/// <summary>
	/// Added at runtime: Awake captures this object's collider during AddComponent, before
	/// DisableCollisionFor pairs it with the target. Update restores collisions and removes the
	/// component once the time has passed.
	/// </summary>
	internal class TemporaryIgnoreCollision : MonoBehaviour
	{
		private float m_AliveUntil;
		private Collider m_TargetCollider;
		private Collider m_SourceCollider;

		private void Awake()
		{
			m_SourceCollider = GetComponent<Collider>();
		}

		private void Update()
		{
			// Uses real time, so the window is unaffected by Time.timeScale.
			if (m_AliveUntil < Time.realtimeSinceStartup)
			{
				Physics.IgnoreCollision(m_TargetCollider, m_SourceCollider, false);
				Destroy(this);
			}
		}

		public void DisableCollisionFor(Collider a_Collider, float a_Time)
		{
			m_TargetCollider = a_Collider;
			Physics.IgnoreCollision(m_TargetCollider, m_SourceCollider, true);
			m_AliveUntil = Time.realtimeSinceStartup + a_Time;
		}
	}
}
