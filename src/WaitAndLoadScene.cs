/*
 * Loads the scene named in sceneToLoad half a second after this object starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaitAndLoadScene : MonoBehaviour
{
    public string sceneToLoad = "MainMenu";

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitAndLoad());
    }

    IEnumerator WaitAndLoad()
	{
        // WaitForSeconds uses scaled time, so a time scale of 0 holds the load.
        yield return new WaitForSeconds(0.5f);

		SceneManager.LoadScene(sceneToLoad);
	}

}
