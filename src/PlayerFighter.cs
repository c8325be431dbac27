using UnityEngine;

public class PlayerFighter : MonoBehaviour
{
    private Vector2 movement = new Vector2();

    /// <summary>
    /// Checks if the player's RigidBody is grounded based on the triggers they are touching.
    /// </summary>
    private bool isGrounded = false;
    private int groundContacts = 0;

    private Rigidbody2D m_rigidbody;
    [SerializeField, Range(10, 50)] private int m_maxSpeedAndForce = 10;
    [SerializeField, Range(50, 100)] private int m_jumpForce = 60;

    /// <summary>
    /// Grounded means a solid, non-trigger collider entered this object's trigger; the flag clears
    /// when the last of them leaves.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.isTrigger)
        {
            groundContacts++;
            isGrounded = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.isTrigger)
        {
            isGrounded = --groundContacts > 0;
        }
    }

    private void Start()
    {
        m_rigidbody = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        int y = 0;
        if (Input.GetKey(KeyCode.DownArrow))
        {
            --y;
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            ++y;
        }

        int x = 0;
        if (Input.GetKey(KeyCode.RightArrow))
        {
            ++x;
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            --x;
        }
        movement.Set(x, y);
    }

    /// <summary>
    /// Horizontal force stops once velocity along the input direction passes the limit. With input
    /// 1 and velocity.x 12 against a limit of 10, no force is applied.
    /// </summary>
    private void FixedUpdate()
    {
        // A copy of the input, as several physics steps can run in one frame.
        Vector2 movement = this.movement;
        if (m_rigidbody.velocity.x * movement.x > m_maxSpeedAndForce)
        {
            movement.x = 0;
        }
        else
        {
            movement.x *= m_maxSpeedAndForce;
        }

        if (isGrounded == false)
        {
            if (m_rigidbody.velocity.y * movement.y > m_jumpForce)
            {
                movement.y = 0;
            }
        }

        // Downward input is dropped on the ground and upward input is dropped in the air, so up
        // only pushes while grounded.
        if (isGrounded && movement.y < 0)
        {
            movement.y = 0;
        }

        if (!isGrounded && movement.y > 0)
        {
            movement.y = 0;
        }

        if (movement.y != 0)
        {
            movement.y *= m_jumpForce;
        }
        
        m_rigidbody.AddForce(movement, ForceMode2D.Force);

        // With no input on the ground, a force opposite the velocity brakes the body.
        if (movement.magnitude == 0 && isGrounded)
        {
            if (m_rigidbody.velocity.magnitude > 0)
            {
                m_rigidbody.AddForce(-m_rigidbody.velocity, ForceMode2D.Force);
            }
        }
    }
}
