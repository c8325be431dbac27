using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reloads the active scene by name, which resets all of its objects.
/// </summary>
public class RestartScene : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    public void RestartNow()
	{
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

}
