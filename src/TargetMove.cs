/*
 * Gives its Rigidbody a single push on Awake, along a random direction scaled by m_force.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class TargetMove : MonoBehaviour
{
    private Rigidbody m_rigidbody;
    private Vector3 m_direction = new Vector3();
    [SerializeField, Range(1, 100)] private int m_force = 1;

    private void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        RandomMove();
    }

    /// <summary>
    /// Adds random force to a random vector3 direction.
    /// </summary>
    private void RandomMove()
    {
        // The integer overload excludes 10, so each component is 0 to 9; if all three are zero,
        // there is no push.
        m_direction.x = Random.Range(0, 10);
        m_direction.y = Random.Range(0, 10);
        m_direction.z = Random.Range(0, 10);

        m_rigidbody.AddForce(m_direction * m_force, ForceMode.Force);
    }
}
