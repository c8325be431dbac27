/*
 * Animates a sail between raised and lowered shapes using sailT, where 0 is raised and 1 is
 * lowered. Each frame it copies sailT into the parent ship's speedT, so a lowered sail means full
 * speed.
 */
using UnityEngine;

public class ShipSail : MonoBehaviour
{
    public Vector3 sailDownScale;
    public Vector3 sailUpScale;

    public Vector3 sailDownPosition;
    public Vector3 sailUpPosition;

    private Vector3 currentSailScale;
    private Vector3 currentSailPosition;

    public float sailT = 1f;
    private bool isRaisingSail;
    private bool isLoweringSail;

    private ShipMovement myShipMovement;
    private BotMovement myBotShipMovement;

    private void Start()
    {
        myShipMovement = GetComponentInParent<ShipMovement>();
        myBotShipMovement = GetComponentInParent<BotMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isRaisingSail && sailT > 0)
        {
            // sailT may step slightly past 0 or 1 in the frame that crosses the limit.
            sailT -= Time.deltaTime;
        }
        else if (isLoweringSail && sailT < 1)
        {
            sailT += Time.deltaTime;
        }

        // Both player and bot movement are updated when present, so the same sail drives either
        // kind of ship.
        if (myShipMovement)
        {
            myShipMovement.speedT = sailT;
        }
        if (myBotShipMovement)
        {
            myBotShipMovement.speedT = sailT;
        }
        
        // With sailT 0.5 the sail sits halfway between its up and down scale and position.
        currentSailScale = Vector3.Lerp(sailUpScale, sailDownScale, sailT);
        currentSailPosition = Vector3.Lerp(sailUpPosition, sailDownPosition, sailT);
        transform.localScale = currentSailScale;
        transform.localPosition = currentSailPosition;
    }

    public void SetRaiseSail()
    {
        isRaisingSail = true;
        isLoweringSail = false;
    }

    public void StopRaiseOrLowerSail()
    {
        isRaisingSail = false;
        isLoweringSail = false;
    }

    public void SetLowerSail()
    {
        isRaisingSail = false;
        isLoweringSail = true;
    }
}
