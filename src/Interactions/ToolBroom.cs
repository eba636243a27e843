/*
 * Broom behaviour for a held tool. A press pushes a debris ball found ahead of the player; if
 * there is none, it gathers loose debris just ahead into a newly spawned ball. PerformInteraction
 * returns true on every call, so the controller always treats the broom as having acted and never
 * tries the held object's Interactable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Interactions
{
	public class ToolBroom : ToolBase
	{
		[SerializeField]
		private float m_BallPushMaxSpeed = 1.0f;

		[SerializeField]
		private float m_BallPushAcceleration = 0.5f;

		[SerializeField]
		private float m_BroomRadius = 2.0f;

		[SerializeField]
		private float m_BroomRange = 2.0f;

		private int m_DebrisLayerMask;
		private int m_DebrisBallLayerMask;

		[SerializeField]
		private GameObject m_DebrisBallPrefab;

		private void Awake()
		{
			m_DebrisLayerMask = LayerMask.GetMask("Debris");
			m_DebrisBallLayerMask = LayerMask.GetMask("DebrisBall");
		}

		public override bool PerformInteraction(Vector3 a_InteractionPosition, Vector3 a_InteractionDirection)
		{
			// Read from the prefab's SphereCollider on every call, as its unscaled local radius.
			float ballPrefabRadius = m_DebrisBallPrefab.GetComponent<SphereCollider>().radius;

			if (!PerformInteractionWithBall(a_InteractionPosition, a_InteractionDirection, ballPrefabRadius))
			{
				TryCreateNewBall(a_InteractionPosition, a_InteractionDirection, ballPrefabRadius);
			}
			
			if (UseAudioSource != null && !UseAudioSource.isPlaying)
				UseAudioSource.Play();

			return true;
		}

		private void TryCreateNewBall(Vector3 a_InteractionPosition, Vector3 a_InteractionDirection, float a_BallPrefabRadius)
		{
			// Sweeps a ball-sized sphere forward by 1.5 radii on the Debris layer; with a radius
			// of 0.5 that covers 0.75 units ahead.
			RaycastHit[] objects = Physics.SphereCastAll(a_InteractionPosition,
				a_BallPrefabRadius, a_InteractionDirection, a_BallPrefabRadius * 1.5f, m_DebrisLayerMask);

			if (objects.Length > 0)
			{
				var debrisArray = new List<Debris>(objects.Length);
				foreach (var raycastHit in objects)
				{
					var debris = raycastHit.collider.GetComponent<Debris>();
					// Debris already attached to a ball is skipped, so one piece is never taken by
					// two balls.
					if (debris != null && !debris.IsAttachedToBall)
					{
						debrisArray.Add(debris);
					}
				}

				if (debrisArray.Count > 0)
				{
					Vector3 averagePosition = Vector3.zero;
					foreach (var debris in debrisArray)
					{
						averagePosition += debris.transform.position;
					}

					// The new ball spawns at the centroid of the gathered pieces; pieces at x = 0
					// and x = 2 give x = 1.
					averagePosition *= 1.0f / debrisArray.Count;

					DebrisBall instantiatedBall = Object.Instantiate(m_DebrisBallPrefab, averagePosition, Quaternion.identity)
						.GetComponent<DebrisBall>();

					foreach (var debris in debrisArray)
					{
						instantiatedBall.AttachDebris(debris);
					}
				}
			}
		}

		private bool PerformInteractionWithBall(Vector3 a_InteractionPosition, Vector3 a_InteractionDirection, float a_BallPrefabRadius)
		{
			bool hasInteractedWithBall = false;
			// The cast starts m_BroomRadius behind the position, because a sphere cast misses
			// colliders it already overlaps at its start. With the defaults (radius 2, range 2)
			// the sweep ends at the interaction position.
			if (Physics.SphereCast(a_InteractionPosition - a_InteractionDirection * m_BroomRadius, m_BroomRadius,
				a_InteractionDirection, out RaycastHit hit, m_BroomRange, m_DebrisBallLayerMask))
			{
				var ball = hit.rigidbody;
				// Only forward speed counts, clamped at 0. A ball moving sideways or backwards is
				// still pushed, and pushing stops once its forward speed reaches
				// m_BallPushMaxSpeed. Acceleration mode ignores the ball's mass.
				if (Mathf.Max(0, Vector3.Dot(ball.velocity, a_InteractionDirection)) < m_BallPushMaxSpeed)
				{
					ball.AddForce(a_InteractionDirection * m_BallPushAcceleration, ForceMode.Acceleration);
				}

				// A hit counts even when the ball is already at speed and gets no force, so no new
				// ball forms behind it.
				hasInteractedWithBall = true;
			}

			return hasInteractedWithBall;
		}
	}
}
