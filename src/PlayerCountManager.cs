using UnityEngine;

/// <summary>
/// Holds the number of players in the match; only the first instance registers.
/// </summary>
public class PlayerCountManager : MonoBehaviour
{
    public static PlayerCountManager instance = null;
    public int playerCount = 2;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
