using UnityEngine;

public class UpdateShowCanvas : MonoBehaviour
{
	public GameObject canvasToActivate;
    public string rewardPatchCode = "SlideUpdateNew";
	
    // Start is called before the first frame update
    void Start()
    {
        // The sentinel marks a key never written, so the canvas is shown once per key.
        if (PlayerPrefs.GetInt(rewardPatchCode, -32340) == -32340)
        {
			canvasToActivate.SetActive(true);
			PlayerPrefs.SetInt(rewardPatchCode, 1);
        }
    }

}
