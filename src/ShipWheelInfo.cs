/*
 * Rotates a steering-wheel model from the ship's turnT, mapping turnT 0 to maxRotation and 1 to
 * minRotation; with the defaults, turnT 0.5 leaves the wheel at 0 degrees.
 */
using TMPro;
using UnityEngine;

public class ShipWheelInfo : MonoBehaviour
{
    public float minRotation = -360;
    public float maxRotation = 360;
    private float currentRotation = 0.5f;

    private ShipMovement myShipMovement;
    
    void Start()
    {
        myShipMovement = GetComponentInParent<ShipMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        currentRotation = Mathf.Lerp(maxRotation, minRotation, myShipMovement.turnT);

        Vector3 newRot = new Vector3(90, 0, currentRotation);
        transform.localRotation = Quaternion.Euler(newRot);
    }
}
