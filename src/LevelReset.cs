/*
 * On a pointer click, reloads the first currently loaded scene by its name.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelReset : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData data)
    {
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }

    private void Update()
    {
        
    }
}
