/*
 * Pushes a Rigidbody with WASD for directions along the ground and Space or Left Control for up
 * and down, made relative to the camera's heading through DMTCamera.TopDownMovement. Update only
 * records keys, and FixedUpdate applies the force.
 */
using UnityEngine;
using DMTC;

public class PlayerMove : MonoBehaviour
{
    private Vector3 movement = new Vector3();
    private Rigidbody m_rigidbody;
    private DMTCamera dMTCamera;
    [SerializeField, Range(10, 50)] private int m_maxSpeedAndForce = 10;

    private void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        dMTCamera = Camera.main.GetComponent<DMTCamera>();
    }

    private void Update()
    {
        // Cleared each frame so opposite keys cancel: D and A together leave x at 0.
        movement.Set(0, 0, 0);
        if (Input.GetKey(KeyCode.D))
        {
            movement.x++;
        }
        if (Input.GetKey(KeyCode.A))
        {
            movement.x--;
        }
        if (Input.GetKey(KeyCode.W))
        {
            movement.z++;
        }
        if (Input.GetKey(KeyCode.S))
        {
            movement.z--;
        }
        if (Input.GetKey(KeyCode.Space))
        {
            movement.y++;
        }
        if (Input.GetKey(KeyCode.LeftControl))
        {
            movement.y--;
        }
    }

    private void FixedUpdate()
    {
        Vector3 topDownInputMovement = dMTCamera.TopDownMovement(movement);
        float proj = Vector3.Dot(topDownInputMovement, m_rigidbody.velocity);

        // Force is added only while velocity along the input direction stays at or below
        // m_maxSpeedAndForce.
        if (proj <= m_maxSpeedAndForce)
        {
            m_rigidbody.AddForce(topDownInputMovement * m_maxSpeedAndForce, ForceMode.Force);
        }

        // With no keys held, a force against the velocity slows the body.
        if (movement.magnitude == 0)
        {
            if (m_rigidbody.velocity.magnitude > 0)
            {
                m_rigidbody.AddForce(-m_rigidbody.velocity, ForceMode.Force);
            }
        }
    }
}
