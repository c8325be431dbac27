/*
 * Moves a ship forward every frame at a speed set by speedT and turns it by an amount set by
 * turnT, which drifts toward 1 or 0 while a turn is held. ShipSail writes speedT, and its sailT
 * also scales turning. Once isSinking is set, the ship only drops downward.
 */
using UnityEngine;

public class ShipMovement : MonoBehaviour
{
    private Vector3 direction;
    public float minSpeed = 1;
    public float maxSpeed = 5;
    private float currentSpeed = 1;
    public float speedT = 0;
    
    private Vector3 turnDirection;
    public float minTurn = -0.2f;
    public float maxTurn = 0.2f;
    public float turnSpeed = 0.5f;
    public float turnT = 0.5f;
    private float currentTurn = 0.5f;
    private bool isTurningRight;
    private bool isTurningLeft;

    private ShipSail mySailScript;

    public bool isSinking;

    private void Start()
    {
        mySailScript = GetComponentInChildren<ShipSail>();
        direction = Vector3.forward;
        turnDirection = new Vector3(0, 1, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isSinking)
        {
            currentSpeed = Mathf.Lerp(minSpeed, maxSpeed, speedT);
            transform.Translate(direction * currentSpeed * Time.deltaTime);

            // Turning scales by (2 - sailT) * 2, so a lowered sail (sailT 1) gives a factor of 2
            // and a raised sail (sailT 0) gives 4; turnT 0.5 gives no turn with the default range.
            currentTurn = Mathf.Lerp(minTurn, maxTurn, turnT) * ((1 - mySailScript.sailT + 1) * 2);
            transform.Rotate(turnDirection * currentTurn * Time.deltaTime * 60);

            if (isTurningRight && turnT < 1f)
            {
                // turnT may pass 1 by up to one frame's step; Mathf.Lerp clamps its t to 0–1.
                turnT += Time.deltaTime * turnSpeed;
            }

            if (isTurningLeft && turnT > 0f)
            {
                turnT -= Time.deltaTime * turnSpeed;
            }
        }
        else
        {
            transform.Translate(new Vector3(0, -1, 0) * Time.deltaTime * 2f, Space.World);
        }
    }

    private void LateUpdate()
    {
        if (!isSinking)
        {
            // Zeroing pitch and roll after Update keeps the ship upright.
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        }
    }

    public void SetTurnRight()
    {
        isTurningRight = true;
        isTurningLeft = false;
    }

    public void SetTurnLeft()
    {
        isTurningRight = false;
        isTurningLeft = true;
    }

    public void StopTurning()
    {
        isTurningRight = false;
        isTurningLeft = false;
    }
}
