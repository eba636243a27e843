/*
 * Drives a Rigidbody on the x/z plane from this object's PlayerInput stick each frame, either by
 * adding acceleration to the current velocity or by setting velocity straight from input. It then
 * passes the speed ratio to the animator and turns the object to face either the input or the
 * movement.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(PlayerInput))]
public class Character : MonoBehaviour
{
    [SerializeField]
    private Animator m_animator;

    public float m_accelerationSpeed;
    public float m_maxSpeed;

    public bool m_useAcceleration;
    public bool m_facingBasedOnInput;

    private Rigidbody m_rigidbody;
    private PlayerInput m_input;

    // Start is called before the first frame update
    void Start()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        m_input = GetComponent<PlayerInput>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 currentPlanarVelocity = new Vector2(m_rigidbody.velocity.x, m_rigidbody.velocity.z);
        Vector3 inputWorldSpace = new Vector3(m_input.MoveStickCapped.x, 0, m_input.MoveStickCapped.y);

        Vector3 targetVelocity = Vector3.zero;
        if (m_useAcceleration)
        {
            // Adds input scaled by acceleration and frame time to the current planar velocity, so
            // with no input the velocity is kept, not slowed. y is always written as 0, here and
            // in the other branch.
            targetVelocity = new Vector3(m_rigidbody.velocity.x + inputWorldSpace.x * m_accelerationSpeed * Time.deltaTime,
                0,
                m_rigidbody.velocity.z + inputWorldSpace.z * m_accelerationSpeed * Time.deltaTime);

            if (targetVelocity.magnitude > m_maxSpeed)
            {
                targetVelocity = targetVelocity.normalized * m_maxSpeed;
            }
        }
        else
        {
            // Dead zone on the uncapped stick: below it the velocity is zero, so the body stops at
            // once. E.g. a max speed of 5 and capped input (0.6, 0.8) give (3, 0, 4).
            if (m_input.MoveStick.magnitude > 0.1f)
            {
                targetVelocity = new Vector3(inputWorldSpace.x * m_maxSpeed, 0, inputWorldSpace.z * m_maxSpeed);
            }
        }

        m_rigidbody.velocity = targetVelocity;
        m_animator.SetFloat("Speed", targetVelocity.magnitude / m_maxSpeed);

        if (m_facingBasedOnInput)
        {
            // The threshold keeps LookRotation from being given a near-zero direction.
            if (inputWorldSpace.magnitude > 0.1f)
            {
                SetFacing(inputWorldSpace);
            }
        }
        else
        {
            if (targetVelocity.magnitude > 0.1f)
            {
                SetFacing(targetVelocity);
            }
        }

    }

    public void SetFacing(Vector3 a_worldSpaceForward)
    {
        transform.rotation = Quaternion.LookRotation(a_worldSpaceForward, Vector3.up);
    }
}
