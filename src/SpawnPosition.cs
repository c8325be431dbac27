using UnityEngine;

/// <summary>
/// Empty marker component; spawn points are found by the "SpawnPosition" tag.
/// </summary>
public class SpawnPosition : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
