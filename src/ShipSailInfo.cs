/*
 * Scales an indicator between minScale and maxScale following a ShipSail's sailT, so it is largest
 * when the sail is fully lowered.
 */
using UnityEngine;

public class ShipSailInfo : MonoBehaviour
{
    public Vector3 minScale;
    public Vector3 maxScale = new Vector3(1,1,1);
    private Vector3 currentScale;

    public ShipSail myShipSale;

    private void Start()
    {
        
    }

    private void Update()
    {
        currentScale = Vector3.Lerp(minScale, maxScale, myShipSale.sailT);
        transform.localScale = currentScale;
    }
}
