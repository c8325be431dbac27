using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;

    private void Awake()
    {
        // PauseMenu must be on this object or a child; it is looked up once.
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    /// <summary>
    /// Loads a scene based on the scene name given.
    /// </summary>
    /// <param name="sceneName"></param>
    public void SceneLoad(string sceneName)
    {
        //turns off menu
        m_PauseMenu.MenuOff();

        // Single-mode load replaces the current scene, which is why the menu is turned off first.
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Loads a url based on the given url name.
    /// </summary>
    /// <param name="url"></param>
    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
}
