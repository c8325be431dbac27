/*
 * Fires the parent cannon when a ship enters this trigger, then keeps firing while a ray along the
 * trigger's local up axis still hits the ship layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotCannonTrigger : MonoBehaviour
{
    private CannonScript myCannon;
    public LayerMask shipLayer;

    public float minWaitingTime = 0.2f;
    public float maxWaitingTime = 0.4f;

    // Start is called before the first frame update
    void Start()
    {
        myCannon = GetComponentInParent<CannonScript>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Ship") || other.CompareTag("Player"))
        {
            // Each qualifying collider that enters starts a separate firing loop.
            StartCoroutine(WaitAndShootCannon());
            Debug.Log("try to shoot");
        }
    }

    IEnumerator WaitAndShootCannon()
    {
        bool shipInRange = true;

        while (shipInRange)
        {
            // Cleared before each shot, so the loop ends unless the check after the shot finds a
            // target again.
            shipInRange = false;
            yield return new WaitForSeconds(Random.Range(minWaitingTime, maxWaitingTime));
            myCannon.FireCannon();

            yield return new WaitForSeconds(0.2f);
            RaycastHit hit;
            // Looks 50 units along local up and ignores trigger colliders. A hit means another
            // shot after 0.2 to 0.4 seconds.
            if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.up).normalized, out hit, 50, shipLayer, QueryTriggerInteraction.Ignore))
            {
                Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.up).normalized * hit.distance, Color.red);
                shipInRange = true;
            }
        }
    }
}
