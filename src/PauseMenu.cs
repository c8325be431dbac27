using UnityEngine;

/// <summary>
/// The in-game menu; turning it off also unpauses, so the next scene does not start paused.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1;
    }
}
