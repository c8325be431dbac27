using UnityEngine;

/// <summary>
/// Turns its object about world up, so that a child camera circles the scene.
/// </summary>
public class RotateAround : MonoBehaviour
{
    public float rotationSpeed = 10;

    void Update()
    {
        transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime, Space.World);
    }
}
