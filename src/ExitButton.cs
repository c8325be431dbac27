using UnityEngine;

/// <summary>
/// Button hook that quits the application.
/// </summary>
public class ExitButton : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    public void ExitNow()
	{
		Application.Quit();
	}

}
