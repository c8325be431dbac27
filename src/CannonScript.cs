/*
 * Fires cannonballs and tracks reloading. FireCannon spawns a ball and a shot effect at the gun
 * end and pushes the ball outward along the barrel. It tags the ball with the owning ship's pirate
 * flag and controller index, then starts the reload. Update advances reloadingT from 0 to 1 over
 * reloadTime seconds and marks the cannon loaded when it reaches 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonScript : MonoBehaviour
{
    public GameObject cannonBallPrefab;
    public Transform gunEndPoint;
    public float ballSpeed = 3000;
    public float reloadTime = 1.0f;
    /// <summary>
    /// Reload progress from 0 to 1, also read by UI bars; 1 means fully reloaded.
    /// </summary>
    public float reloadingT = 1.0f;
    public bool isReloading;
    public bool isLoaded = true;
    
    public float minRotationY = -50f;
    public float maxRotationY = 50f;

    public float minRotationZ = 0f;
    public float maxRotationZ = -10;

    public GameObject shotParticles;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (reloadingT < 1f && isReloading)
        {
            // Example: with reloadTime 2 at 60 frames per second, each frame adds about 0.0083, so
            // a full reload takes about 2 seconds.
            reloadingT += Time.deltaTime / reloadTime;

            if (reloadingT >= 1)
            {
                isLoaded = true;
                isReloading = false;
            }
        }
    }

    public void FireCannon()
    {
        if (isLoaded)
        {
            isLoaded = false;
            GameObject newBall = Instantiate(cannonBallPrefab, gunEndPoint.position, Quaternion.identity);
            Instantiate(shotParticles, gunEndPoint.position, Quaternion.identity);

            // The direction runs from the cannon's pivot to its muzzle, so the ball flies out
            // along the barrel.
            Vector3 ballDir = (gunEndPoint.position - transform.position).normalized;
            newBall.GetComponent<Rigidbody>().AddForce(ballDir * ballSpeed);

            if (GetComponentInParent<ShipInputController>() && GetComponentInParent<ShipInputController>().isPirateShip)
            {
                newBall.GetComponent<CannonBall>().isPirateBall = true;
            }

            reloadingT = 0;

            ShipInputController myShipInput = GetComponentInParent<ShipInputController>();
            if (myShipInput)
            {
                newBall.GetComponent<CannonBall>().myPlayerIndex = myShipInput.controllerID;
            }else newBall.GetComponent<CannonBall>().myPlayerIndex = -1;

            isReloading = true;

            GetComponent<SoundPlaylist>().PlayRandomClipSFX1();
        }
    }

    /// <summary>
    /// Coroutine form of the reload: restarts progress at 0 and advances it once per frame until it
    /// is full or isReloading is cleared.
    /// </summary>
    IEnumerator ReloadCannon()
    {
        isReloading = true;
        reloadingT = 0;
        while (reloadingT < 1f && isReloading)
        {
            reloadingT += Time.deltaTime / reloadTime;
            yield return new WaitForEndOfFrame();
        }

        if (reloadingT >= 1)
        {
            isLoaded = true;
        }

        isReloading = false;
    }

    /// <summary>
    /// Holds reload progress at zero, since Update only advances reloadingT while isReloading is
    /// set.
    /// </summary>
    public void CancelReloading()
    {
        isReloading = false;
        reloadingT = 0;
    }
}
