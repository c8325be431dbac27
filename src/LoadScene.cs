/*
 * Loads the scene named in sceneToLoad when LoadSceneNow is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public string sceneToLoad = "MainMenu";

    public void LoadSceneNow()
	{
		SceneManager.LoadScene(sceneToLoad);
	}

}
