/*
 * Spawns a burst of debris at this object's position when it is broken, at most once per short
 * cool-down, and can destroy the object afterwards. Each piece gets a random prefab and rotation
 * and a velocity kick that points mostly sideways and slightly up.
 */
using UnityEngine;

namespace Interactions
{
    public class BreakableHandlerDebris : MonoBehaviour, IBreakableHandler
    {
        [SerializeField]
        private GameObject[] m_DebrisPrefabs = new GameObject[0];
        [SerializeField]
        private int m_NumberOfDebris = 5;
        [SerializeField]
        private float m_LaunchVelocity = 2f;
        [SerializeField]
        private bool m_DestroyOnImpact;

        /// <summary>
        /// Minimum real-time gap in seconds between two breaks; calls that arrive sooner are
        /// ignored.
        /// </summary>
        private float m_SpawnDelay = 0.25f;
        /// <summary>
        /// Starts in the past so that the very first break always passes the cool-down check.
        /// </summary>
        private float m_LastSpawnTime = -1.0f;

        public void BreakObject()
        {
            // Uses real time, so the cool-down still runs while time scale is slowed or paused.
            if (m_LastSpawnTime + m_SpawnDelay < Time.realtimeSinceStartup)
            {
                m_LastSpawnTime = Time.realtimeSinceStartup;
                for (int i = 0; i < m_NumberOfDebris; ++i)
                {
                    CreateDebris(transform.position);
                }
                if (m_DestroyOnImpact)
                {
                    Destroy(gameObject);
                }
            }
        }

        private GameObject CreateDebris(Vector3 a_Position)
        {
            Vector3 launchDirection = UnityEngine.Random.onUnitSphere;
            // Fixes the vertical part before normalising, which keeps a small upward tilt on the
            // horizontal direction that was drawn at random.
            launchDirection.y = 0.2f;
            launchDirection.Normalize();

            GameObject newDebris = Instantiate(m_DebrisPrefabs[UnityEngine.Random.Range(0, m_DebrisPrefabs.Length)], a_Position, UnityEngine.Random.rotationUniform);
            // VelocityChange ignores mass, so every piece leaves at the same speed whatever its
            // prefab weighs.
            newDebris.GetComponent<Rigidbody>().AddForce(launchDirection * m_LaunchVelocity, ForceMode.VelocityChange);

            Interactable interactable = newDebris.GetComponent<Interactable>();
            if (interactable != null)
            {
                // Stops the new piece from reacting to contacts for a moment while it leaves the
                // spot where the object broke.
                interactable.DisableInteractionsFor(0.25f);
            }

            return newDebris;
        }
    }
}
