/*
 * Tracks a ship's hit points, updates its health slider and runs the sinking sequence when they
 * reach zero. TakeDamage is the one path that lowers health; collisions with the environment,
 * other ships or players deal the full remaining health and cost the player a point. DestroyShip
 * removes the ship from camera tracking, switches movement to sinking and asks DeathManager to
 * respawn a player or bot ship. It then tumbles and hides the ship, spawns an explosion and
 * destroys the object six seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipHealth : MonoBehaviour
{
    public Slider healthIndicatorSlider;
    /// <summary>
    /// Set from the inspector value of healthPoints in Start, so the slider shows health as a
    /// fraction of starting health.
    /// </summary>
    private float fullHealth = 3;
    public float healthPoints = 3;
    private bool shipDestroyed;
    public bool isInvulnerable;
    public GameObject shipExplosionPrefab;

    void Start()
    {
        fullHealth = healthPoints;
    }

    /// <summary>
    /// Returns the damage applied, plus one when this hit sinks the ship, or 0 when the ship is
    /// invulnerable or already destroyed; for example, 2 damage at 1 health returns 3.
    /// </summary>
    public float TakeDamage(float value)
    {
        if (!isInvulnerable && !shipDestroyed)
        {
            healthPoints -= value;
            healthIndicatorSlider.value = healthPoints / fullHealth;
            if (healthPoints <= 0 && !shipDestroyed)
            {
                shipDestroyed = true;
                healthPoints = 0;
                DestroyShip();

                return value + 1;
            }else return value;
        }
        return 0;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Environment") || other.gameObject.CompareTag("Ship") || other.gameObject.CompareTag("Player"))
        {
            if (!shipDestroyed && !isInvulnerable)
            {
                // Dealing all remaining health sinks the ship in one hit.
                TakeDamage(healthPoints);

                if (GetComponent<ShipInputController>() && FindObjectOfType<ScoreManager>())
                {
                    FindObjectOfType<ScoreManager>().DecreasePlayerScore(GetComponent<ShipInputController>().controllerID, 1);
                }
            }
        }
    }

    public void DestroyShip()
    {
        Debug.Log("Ship destroyed");
        
        DMTC.DMTCamera.m_scriptTrackedTargets.Remove(gameObject);

        ShipMovement myMovement = GetComponent<ShipMovement>();
        if (myMovement)
        {
            myMovement.isSinking = true;
        }
        
        BotMovement myBotMovement = GetComponent<BotMovement>();
        if (myBotMovement)
        {
            myBotMovement.isSinking = true;
        }

        ShipInputController myShipInput = GetComponent<ShipInputController>();
        if (myShipInput)
        {
            myShipInput.StopAllControl();
            myShipInput.GetUIController().DisableAllButtons();

            if (FindObjectOfType<DeathManager>())
            {
                FindObjectOfType<DeathManager>().SpawnNewShipForPlayer(myShipInput.controllerID, 7);
            }
        }
        else
        {
            if (FindObjectOfType<DeathManager>())
            {
                FindObjectOfType<DeathManager>().SpawnNewBotShip(6);
            }
        }
        
        Rigidbody myRBody = GetComponent<Rigidbody>();
        // Freeing all constraints lets the random impulse tumble the ship on every axis.
        myRBody.constraints = RigidbodyConstraints.None;
        Vector3 randomForceTorque = new Vector3(Random.Range(-1f, 1f), Random.Range(-0.4f, 0.4f), Random.Range(-1f, 1f));
        myRBody.AddTorque(randomForceTorque * 2, ForceMode.Impulse);

        SpriteRenderer[] mySprites = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < mySprites.Length; i++)
        {
            mySprites[i].enabled = false;
        }
        
        Instantiate(shipExplosionPrefab, transform.position, Quaternion.identity);
        StartCoroutine(WaitAndKillShip());
    }

    IEnumerator WaitAndKillShip()
    {
        yield return new WaitForSeconds(6);
        Destroy(gameObject);
    }
}
