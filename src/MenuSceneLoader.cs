using UnityEngine;

public class MenuSceneLoader : MonoBehaviour
{
    public GameObject menuUI;

    /// <summary>
    /// Stores the menu game object to make the UI persistent.
    /// </summary>
    private GameObject m_Go;

    /// <summary>
    /// m_Go is an instance field, so each loader instance spawns its own menu copy.
    /// </summary>
    private void Awake()
    {
        if (m_Go == null)
        {
            m_Go = Instantiate(menuUI);
        }
    }
}
