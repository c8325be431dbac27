/*
 * Drives a UI image from one cannon's reload progress each frame, filling it by the cannon's
 * reloadingT and keeping the image's original transparency.
 */
using UnityEngine;
using UnityEngine.UI;

public class CannonBallInfo : MonoBehaviour
{
    private float currentFillValue;
    public CannonScript myCannon;
    private Camera mainCam;
    public Image fillImage;

    private float rememberAlpha;

    private void Start()
    {
        rememberAlpha = fillImage.color.a;

        mainCam = Camera.main;
    }

    private void Update()
    {
        fillImage.fillAmount = myCannon.reloadingT;

        // At zero (right after firing or a cancelled reload) a full red bar is shown instead of an
        // empty one.
        if (myCannon.reloadingT <= 0)
        {
            fillImage.color = Color.red;
            fillImage.fillAmount = 1;
        }
        else fillImage.color = Color.white;

        // Color.red and Color.white are opaque, so the alpha saved in Start is put back after each
        // color change.
        Color reAlpha = fillImage.color;
        reAlpha.a = rememberAlpha;

        fillImage.color = reAlpha;
    }
}
