using UnityEngine;

/// <summary>
/// Damages the ship it hits and credits the shooter with the points, then is destroyed.
/// </summary>
public class CannonBall : MonoBehaviour
{
    public float damage = 1;
    public bool isPirateBall;
    public int myPlayerIndex;

    private void OnCollisionEnter(Collision other)
    {
        ShipHealth shipHealth = other.gameObject.GetComponent<ShipHealth>();
        if (shipHealth)
        {
            float points = shipHealth.TakeDamage(damage);

            // Pirates and bots (index -1) score nothing.
            ScoreManager scoreManager = FindObjectOfType<ScoreManager>();
            if (!isPirateBall && myPlayerIndex >= 0 && scoreManager)
            {
                scoreManager.IncreasePlayerScore(myPlayerIndex, points);
            }
        }
        Destroy(gameObject);
    }
}
