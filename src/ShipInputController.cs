/*
 * Links one ship to the on-screen controls for its controllerID. At start it finds the
 * ShipUIController with the same ID, registers itself there and switches it to steering.
 * Afterwards it forwards turning, cannon and sail commands to the ship's ShipMovement,
 * CannonScript and ShipSail parts. It shows one of three control-info objects for the current
 * mode.
 */
using UnityEngine;

public class ShipInputController : MonoBehaviour
{
    /// <summary>
    /// Shared with the matching ShipUIController, copied onto fired cannonballs and passed to
    /// ScoreManager and DeathManager, so it identifies the player across these scripts.
    /// </summary>
    public int controllerID;
    private ShipUIController myUIController;

    public ShipMovement movement;
    public CannonScript leftCannon;
    public CannonScript rightCannon;
    public ShipSail sail;

    public GameObject shipControlInfo;
    public GameObject sailControlInfo;
    public GameObject cannonControlInfo;

    public Renderer shipRenderer;
    public Renderer[] sailRenderers;
    
    public Material pirateMaterial;
    public Material pirateSailMaterial;

    /// <summary>
    /// Read by CannonScript to mark this ship's balls as pirate balls.
    /// </summary>
    public bool isPirateShip;

    // Start is called before the first frame update
    void Start()
    {
        SearchAndSelectUIController();
    }

    public void SetIsPirate()
    {
        isPirateShip = true;
        shipRenderer.material = pirateMaterial;
        for (int i = 0; i < sailRenderers.Length; i++)
        {
            sailRenderers[i].material = pirateSailMaterial;
        }
    }

    public void SearchAndSelectUIController()
    {
        ShipUIController[] uis = FindObjectsOfType<ShipUIController>();
        // Every UI controller with a matching ID is claimed; if several match, the last one in the
        // array becomes myUIController.
        for (int i = 0; i < uis.Length; i++)
        {
            if (uis[i].controllerID == controllerID)
            {
                uis[i].controller = this;
                myUIController = uis[i];
                // SwitchToSteeringMode calls back into GoToShipControl, so the ship-control info
                // shows from the start.
                myUIController.SwitchToSteeringMode();
            }
        }
    }

    public ShipUIController GetUIController()
    {
        return myUIController;
    }

    public void StopAllControl()
    {
        shipControlInfo.SetActive(false);
        sailControlInfo.SetActive(false);
        cannonControlInfo.SetActive(false);
    }

    public void GoToShipControl()
    {
        shipControlInfo.SetActive(true);
        sailControlInfo.SetActive(false);
        cannonControlInfo.SetActive(false);
    }

    public void GoToSailControl()
    {
        shipControlInfo.SetActive(false);
        sailControlInfo.SetActive(true);
        cannonControlInfo.SetActive(false);
    }

    public void GoToCannonControl()
    {
        shipControlInfo.SetActive(false);
        sailControlInfo.SetActive(false);
        cannonControlInfo.SetActive(true);
    }

    public void SetTurnLeft()
    {
        movement.SetTurnLeft();
    }

    public void SetTurnRight()
    {
        movement.SetTurnRight();
    }

    public void StopTurning()
    {
        movement.StopTurning();
    }

    public void FireLeftCannon()
    {
        leftCannon.FireCannon();
    }

    public void FireRightCannon()
    {
        rightCannon.FireCannon();
    }

    public void SetRaiseSail()
    {
        sail.SetRaiseSail();
    }

    public void SetLowerSail()
    {
        sail.SetLowerSail();
    }

    public void StopSail()
    {
        sail.StopRaiseOrLowerSail();
    }
}
