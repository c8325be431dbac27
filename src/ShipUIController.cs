/*
 * Manages one player's on-screen buttons in three modes: steering, sail and cannon. Each mode
 * first hides every button, then shows its own action buttons plus one button leading to the next
 * mode, cycling from steering to sail to cannon and back. It also tells the linked
 * ShipInputController to switch its info display. The remaining methods forward button presses to
 * that controller.
 */
using UnityEngine;

public class ShipUIController : MonoBehaviour
{
    public int controllerID;
    /// <summary>
    /// Set by ShipInputController.SearchAndSelectUIController when a ship with the same
    /// controllerID starts; the forwarding methods expect it to be set.
    /// </summary>
    public ShipInputController controller;
    
    public GameObject steerControlButton;
    public GameObject cannonControlButton;
    public GameObject sailControlButton;

    public GameObject turnLeftButton;
    public GameObject turnRightButton;

    public GameObject leftCannonButton;
    public GameObject rightCannonButon;

    public GameObject raiseSailButton;
    public GameObject lowerSailButton;

    void Awake()
    {
        // Hiding everything in Awake means no buttons show until a ship registers and selects
        // steering mode.
        DisableAllButtons();
    }

    public void DisableAllButtons()
    {
        steerControlButton.SetActive(false);
        cannonControlButton.SetActive(false);
        sailControlButton.SetActive(false);
        
        turnLeftButton.SetActive(false);
        turnRightButton.SetActive(false);

        leftCannonButton.SetActive(false);
        rightCannonButon.SetActive(false);

        raiseSailButton.SetActive(false);
        lowerSailButton.SetActive(false);
    }

    public void SwitchToSteeringMode()
    {
        DisableAllButtons();
        
        sailControlButton.SetActive(true);
        turnLeftButton.SetActive(true);
        turnRightButton.SetActive(true);

        // The null check lets modes switch before any ship has registered.
        if (controller)
        {
            controller.GoToShipControl();
        }
    }

    public void SwitchToSailMode()
    {
        DisableAllButtons();
        
        cannonControlButton.SetActive(true);

        raiseSailButton.SetActive(true);
        lowerSailButton.SetActive(true);
        
        if (controller)
        {
            controller.GoToSailControl();
        }
    }

    public void SwitchToCannonMode()
    {
        DisableAllButtons();
        
        steerControlButton.SetActive(true);

        leftCannonButton.SetActive(true);
        rightCannonButon.SetActive(true);
        
        if (controller)
        {
            controller.GoToCannonControl();
        }
    }

    public void SetTurnLeft()
    {
        controller.SetTurnLeft();
    }

    public void SetTurnRight()
    {
        controller.SetTurnRight();
    }

    public void StopTurning()
    {
        controller.StopTurning();
    }

    public void FireLeftCannon()
    {
        controller.FireLeftCannon();
    }

    public void FireRightCannon()
    {
        controller.FireRightCannon();
    }

    public void SetRaiseSail()
    {
        controller.SetRaiseSail();
    }

    public void SetLowerSail()
    {
        controller.SetLowerSail();
    }

    public void StopSail()
    {
        controller.StopSail();
    }
}
