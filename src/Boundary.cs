/*
 * Destroys any object whose collider leaves this object's 2D trigger.
 */
using UnityEngine;

public class Boundary : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D collision)
    {
        Destroy(collision.gameObject);
    }
}
