using UnityEngine;

/// <summary>
/// Tutorial checkpoint: the last one a player's ship sailed through is where ships appear.
/// </summary>
public class CheckPoint : MonoBehaviour
{
    public static CheckPoint lastCheckPoint = null;

    private void Awake()
    {
        // The first checkpoint gives the first ships a place to appear.
        if (lastCheckPoint == null)
        {
            lastCheckPoint = this;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            lastCheckPoint = this;
        }
    }
}
