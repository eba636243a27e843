/*
 * Rotates this object every frame to face along world up, using the main camera's up direction for
 * roll.
 */
using UnityEngine;

public class UIBillboard : MonoBehaviour
{
    Camera m_mainCam;
    public float offset;

    void Start()
    {
        // The camera is looked up once, so a later camera change is not followed.
        m_mainCam = Camera.main;
    }

    void Update()
    {
        Vector3 lookAtDirection = Vector3.up;
        Vector3 upDirection = m_mainCam.transform.up;

        transform.rotation = Quaternion.LookRotation(lookAtDirection, upDirection);
    }
}
