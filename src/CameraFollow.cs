/*
 * Moves the camera along x only, to the mean x of a set of transforms clamped into a range. If no
 * transforms are set in the inspector, every Character present at Start is tracked instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    private Vector2 m_xBounds;

    [SerializeField]
    private List<Transform> m_trackedObjects;

    // Start is called before the first frame update
    void Start()
    {
        if (m_trackedObjects == null || m_trackedObjects.Count == 0) // Create a list of all players
        {
            m_trackedObjects = new List<Transform>();

            Character[] characters = GameObject.FindObjectsOfType<Character>();

            foreach (Character c in characters)
            {
                m_trackedObjects.Add(c.transform);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_trackedObjects != null && m_trackedObjects.Count != 0)
        {
            float averagePosition = 0.0f;

            foreach (Transform t in m_trackedObjects)
            {
                averagePosition += t.position.x;
            }

            // m_xBounds.x is the lower limit and .y the upper. E.g. tracked x values of 2 and 8
            // give a mean of 5, which bounds (0, 4) clamp to 4.
            float camX = Mathf.Clamp(averagePosition / m_trackedObjects.Count, m_xBounds.x, m_xBounds.y);
            transform.position = new Vector3(camX, transform.position.y, transform.position.z);
        }
        else
        {
            Debug.LogError("Camera has no objects to track");
        }
    }
}
