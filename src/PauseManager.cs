/*
 * Pauses by setting the time scale to 0 and resumes by setting it to 1. Any other copy forwards
 * its calls to the first instance, which alone holds the pause state.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    public static PauseManager instance = null;
    private Rigidbody[] rememberCannonBallBodies;
    private Vector3[] ballVelocities;
    private bool isPaused;


    /// <summary>
    /// The first instance registers itself here and resets time to normal speed.
    /// </summary>
    private void Start()
    {
        if (instance == null)
        {
            instance = this;
            UnpauseGame();
        }
    }
    
    public void PauseOrUnpauseGame()
    {
        if (instance == this)
        {
            // isPaused changes only here, so direct PauseGame or UnpauseGame calls leave the
            // toggle state as it was.
            if (isPaused)
            {
                UnpauseGame();
                isPaused = false;
            }
            else
            {
                PauseGame();
                isPaused = true;
            }
        }
        else
        {
            instance.PauseOrUnpauseGame();
        }
    }

     public void PauseGame()
    {
        if (instance == this)
        {
            Time.timeScale = 0;
        }
        else
        {
            instance.PauseGame();
        }
    }

    public void UnpauseGame()
    {
        if (instance == this)
        {
            Time.timeScale = 1;
        }
        else
        {
            instance.UnpauseGame();
        }
    }
}
