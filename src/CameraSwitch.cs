using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text text;

    private int m_CurrentActiveObject;

    /// <summary>
    /// objects must be non-empty. Counting starts at index 0.
    /// </summary>
    private void OnEnable()
    {
        //Sets the starting text
        text.text = objects[m_CurrentActiveObject].name;
    }

    /// <summary>
    /// Disables all other cameras and enables one at a time.
    /// </summary>
    public void NextCamera()
    {
        // Wraps after the last entry: with 3 objects, 0→1→2→0.
        int nextActiveObject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == nextActiveObject);
        }

        m_CurrentActiveObject = nextActiveObject;

        //Sets the text
        text.text = objects[m_CurrentActiveObject].name;
    }
}
