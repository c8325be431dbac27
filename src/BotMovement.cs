/*
 * Steers a bot ship without input. A coroutine casts rays every one or two seconds and picks a
 * desired direction and sail setting. Update turns that choice into the turn flags, moves the ship
 * forward at a speed set by speedT, eases turnT toward the chosen side and rotates by it.
 * LateUpdate then keeps the hull upright. Once isSinking is set, Update only lowers the ship, and
 * the obstacle coroutine stops at its next pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotMovement : MonoBehaviour
{
    public float minSpeed = 1f;
    public float maxSpeed = 5f;
    private float currentSpeed = 1f;
    private Vector3 direction;
    /// <summary>
    /// Blend factor for the forward speed between minSpeed and maxSpeed, and this class only reads
    /// it. With the defaults, 0 gives 1 and 0.5 gives 3 units per second.
    /// </summary>
    public float speedT;

    public float minTurn = -0.2f;
    public float maxTurn = 0.2f;
    public float turnSpeed = 0.5f;
    /// <summary>
    /// Where the turn sits between minTurn (at 0) and maxTurn (at 1). Update pushes it toward 0 for
    /// left, 1 for right and 0.5 for straight, and with the defaults 0.5 lerps to a turn of 0.
    /// </summary>
    public float turnT = 0.5f;
    private float currentTurn = 0.5f;
    private Vector3 turnDirection;

    public enum Bot_DesiredDirection { Left, Right, Forward }

    public Bot_DesiredDirection directionToGo = Bot_DesiredDirection.Forward;


    /// <summary>
    /// The SetTurn methods leave exactly one of these three set. StopTurning clears left and right
    /// but leaves forward as it was.
    /// </summary>
    private bool isTurningRight;
    private bool isTurningLeft;
    private bool isTurningForward;
    private ShipSail mySailScript;

    /// <summary>
    /// Never set in this class. When true, Update sinks the ship and the obstacle loop exits.
    /// </summary>
    public bool isSinking;

    public LayerMask obstacleLayerMask;
    /// <summary>
    /// Update raises or lowers this sail every frame, while the turn rate reads sailT from the
    /// ShipSail found among the children in Start.
    /// </summary>
    public ShipSail mySail;
    public bool sailShouldBeShort;

    private bool keepTurningUntilNoObstacle;

    // Start is called before the first frame update
    void Start()
    {
        mySailScript = GetComponentInChildren<ShipSail>();
        direction = Vector3.forward;
        turnDirection = new Vector3(0, 1, 0);
        // Started once, and it runs until isSinking is true at the top of a pass.
        StartCoroutine(KeepCheckingForObstacles());
    }

    // Update is called once per frame
    void Update()
    {
        if (!isSinking)
        {
            // Turns the last direction chosen by the obstacle loop into the turn flags that are
            // read below.
            CheckDesiredDirection();

            if (sailShouldBeShort)
                mySail.SetRaiseSail();
            else
                mySail.SetLowerSail();

            currentSpeed = Mathf.Lerp(minSpeed, maxSpeed, speedT);
            transform.Translate(direction * currentSpeed * Time.deltaTime);

            // The turn rate is larger when sailT is lower, from 2 times the lerp at sailT of 1 up
            // to 4 times at sailT of 0. It is scaled by Time.deltaTime * 60, as in ShipMovement.
            currentTurn = Mathf.Lerp(minTurn, maxTurn, turnT) * ((1 - mySailScript.sailT + 1) * 2);
            // turnDirection is the ship's local up axis, so the ship turns about its own vertical
            // and the sign of currentTurn picks the side.
            transform.Rotate(turnDirection * currentTurn * Time.deltaTime * 60);

            // Right raises turnT at turnSpeed per second and stops once it reaches 1, while left
            // lowers it toward 0. With turnSpeed 0.5, a swing from 0.5 to 1 takes about one
            // second.
            if (isTurningRight)
            {
                if (turnT < 1)
                {
                    turnT += Time.deltaTime * turnSpeed;
                }
            }
            if (isTurningLeft)
            {
                if (turnT > 0)
                {
                    turnT -= Time.deltaTime * turnSpeed;
                }
            }
            // Straight ahead moves turnT back toward 0.5 from either side at a quarter of
            // turnSpeed. A full right turn at 1 therefore takes about four seconds to straighten
            // with the default turnSpeed.
            if (isTurningForward)
            {
                if (turnT < 0.5)
                {
                    turnT += Time.deltaTime * turnSpeed / 4;
                }
                if (turnT > 0.5)
                {
                    turnT -= Time.deltaTime * turnSpeed / 4;
                }
            }
        }
        else
        {
            // While sinking, the ship drops 2 units per second in world space and neither moves
            // forward nor turns.
            transform.Translate(new Vector3(0, -1, 0) * Time.deltaTime * 2, Space.World);
        }
    }

    private void LateUpdate()
    {
        if (!isSinking)
        {
            // Resets pitch and roll to zero after Update's movement and keeps only the heading.
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        }
    }

    IEnumerator KeepCheckingForObstacles()
    {
        // Each pass casts short feeler rays first. Only when one of them hits does it weigh the
        // two sides with longer rays and choose where to turn.
        while (!isSinking)
        {
            RaycastHit hit;

            bool obstacleDetected = false;
            float detectionDistanceLeft = 100;
            float detectionDistanceRight = 100;
            // 100 stands for no hit, beyond the 60-unit reach of the forward ray.
            float detectionDistanceForward = 100;

            float leftPriority = 0;
            float rightPriority = 0;

            // Two rays per side reach 50 units, one angled mostly forward and one mostly sideways,
            // and a forward ray reaches 60. Any hit marks an obstacle.
            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward * 1.2f + Vector3.left).normalized, out hit, 50, obstacleLayerMask))
            {
                obstacleDetected = true;
                detectionDistanceLeft = hit.distance;
            }
            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward * 1.2f + Vector3.right).normalized, out hit, 50, obstacleLayerMask))
            {
                obstacleDetected = true;
                detectionDistanceRight = hit.distance;
            }

            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward + Vector3.left * 1.2f).normalized, out hit, 50, obstacleLayerMask))
            {
                obstacleDetected = true;
                detectionDistanceLeft = hit.distance;
            }
            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward + Vector3.right * 1.2f).normalized, out hit, 50, obstacleLayerMask))
            {
                obstacleDetected = true;
                detectionDistanceRight = hit.distance;
            }

            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward).normalized, out hit, 60, obstacleLayerMask))
            {
                obstacleDetected = true;
                detectionDistanceForward = hit.distance;
            }


            if (obstacleDetected)
            {
                // Five longer rays per side reach 300 units and fan from near-sideways to
                // near-forward. Each hit adds 100 divided by its distance, so near obstacles weigh
                // more: a hit at 20 adds 5 and one at 100 adds 1.
                RaycastHit hit2;

                // ganz links langschau-raycast
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward + Vector3.left*3).normalized, out hit2, 300, obstacleLayerMask))
                {
                    leftPriority += 100 / hit2.distance;
                }

                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward + Vector3.left*2).normalized, out hit2, 300, obstacleLayerMask))
                {
                    leftPriority += 100 / hit2.distance;
                }

                // links langschau-raycast
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward + Vector3.left).normalized, out hit2, 300, obstacleLayerMask))
                {
                    leftPriority += 100 / hit2.distance;
                }

                // linksvorn langschau-raycast
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward*2 + Vector3.left).normalized, out hit2, 300, obstacleLayerMask))
                {
                    leftPriority += 100 / hit2.distance;
                }

                // ganz linksvorn langschau-raycast
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward*3 + Vector3.left).normalized, out hit2, 300, obstacleLayerMask))
                {
                    leftPriority += 100 / hit2.distance;
                }

                ////////////////////////////////////////////

                // ganz recht langschau-raycast
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward + Vector3.right*3).normalized, out hit2, 300, obstacleLayerMask))
                {
                    rightPriority += 100 / hit2.distance;
                }

                // recht langschau-raycast
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward + Vector3.right*2).normalized, out hit2, 300, obstacleLayerMask))
                {
                    rightPriority += 100 / hit2.distance;
                }

                // recht langschau-raycast
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward + Vector3.right).normalized, out hit2, 300, obstacleLayerMask))
                {
                    rightPriority += 100 / hit2.distance;
                }

                // rechtsvorn langschau-raycast
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward*2 + Vector3.right).normalized, out hit2, 300, obstacleLayerMask))
                {
                    rightPriority += 100 / hit2.distance;
                }

                // ganz rechtsvorn langschau-raycast
                if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward*3 + Vector3.right).normalized, out hit2, 300, obstacleLayerMask))
                {
                    rightPriority += 100 / hit2.distance;
                }

                /////////////////////////////////////////////////

                if (rightPriority < leftPriority)
                {
                    // Turn away from the heavier side. Equal weights, including both zero, choose
                    // left.
                    directionToGo = Bot_DesiredDirection.Right;
                }
                else
                {
                    directionToGo = Bot_DesiredDirection.Left;
                }

                // The forward ray reaches only 60 units, so any forward hit is below 80 and
                // shortens the sail. Without a forward hit the distance stays 100.
                if (detectionDistanceForward < 80)
                {
                    sailShouldBeShort = true;
                }
                else
                {
                    sailShouldBeShort = false;
                    keepTurningUntilNoObstacle = false;
                }
            }
            else
            {
                // Nothing is within the feeler rays, so the bot heads straight and keeps the sail
                // long.
                directionToGo = Bot_DesiredDirection.Forward;
                keepTurningUntilNoObstacle = false;
                sailShouldBeShort = false;
            }
            
            // The integer overload of Random.Range excludes its upper bound, so the next check
            // comes after 1 or 2 seconds. The chosen direction holds until then.
            yield return new WaitForSeconds(Random.Range(1, 3));
        }
    }

    /// <summary>
    /// Called every frame from Update. The three cases exclude each other because directionToGo
    /// holds one value.
    /// </summary>
    public void CheckDesiredDirection()
    {
        if (directionToGo == Bot_DesiredDirection.Forward)
        {
            SetTurnForward();
        }
        if (directionToGo == Bot_DesiredDirection.Left)
        {
            SetTurnLeft();
        }
        if (directionToGo == Bot_DesiredDirection.Right)
        {
            SetTurnRight();
        }
    }

    public void SetTurnForward()
    {
        isTurningForward = true;
        isTurningRight = false;
        isTurningLeft = false;
    }

    public void SetTurnRight()
    {
        isTurningRight = true;
        isTurningLeft = false;
        isTurningForward = false;
    }

    public void SetTurnLeft()
    {
        isTurningRight = false;
        isTurningLeft = true;
        isTurningForward = false;
    }

    public void StopTurning()
    {
        isTurningRight = false;
        isTurningLeft = false;
    }

}
