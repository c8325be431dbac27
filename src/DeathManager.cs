/*
 * Runs a match's ship lifecycle. Awake registers the first instance as the shared one and can
 * schedule the opening spawn. After 1.5 seconds that spawn reads the player count, resets scores,
 * spawns one ship per player, fills each player's lives, briefly freezes the ships and adds bots.
 * Each death reported through SpawnNewShipForPlayer spends a life. It then either respawns the
 * player after a delay, as a pirate once the lives are gone, or ends the game when fewer than two
 * players still have lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DMTC;

public class DeathManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first DeathManager to wake. Later ones leave it alone and spawn nothing.
    /// </summary>
    public static DeathManager instance = null;
    public GameObject[] playerShips;
    public GameObject botShip;
    /// <summary>
    /// Lives per player, indexed by player index. The array is created only when the opening spawn
    /// runs, so SpawnNewShipForPlayer needs that to have happened first.
    /// </summary>
    public int[] livesLeft;

    private int playerCount;
    private GameObject[] spawnPositions;
    /// <summary>
    /// Set once the end is decided. Pending spawn coroutines check it after their wait and then
    /// spawn nothing.
    /// </summary>
    private bool gameHasEnded;
    public bool allowBots;

    public bool isTutorial;
    
    public int maxLives = 2;
    public bool spawnInitialPlayerShips = true;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            spawnPositions = GameObject.FindGameObjectsWithTag("SpawnPosition");
            if (spawnInitialPlayerShips)
                SpawnInitialShips();
        }
    }
    /// <summary>
    /// Spawns the initial ships for the game session.
    /// This method initializes the player ships and potentially other initial ships in the game.
    /// </summary>
    public void SpawnInitialShips()
    {
        StartCoroutine(WaitAndSpawnInitialShips());
    }

    IEnumerator WaitAndSpawnInitialShips()
    {
        // maxLives and allowBots are read after this wait rather than in Awake.
        yield return new WaitForSeconds(1.5f);
        playerCount = PlayerCountManager.instance.playerCount;
        // The tutorial has no ScoreManager.
        ScoreManager scoreManager = FindObjectOfType<ScoreManager>();
        if (scoreManager)
        {
            scoreManager.InitializeScores();
        }
        
        // Each spawn coroutine yields at its wait before spawning, so livesLeft is filled before
        // any ship appears.
        for (int i = 0; i < playerCount; i++)
        {
            StartCoroutine(WaitAndSpawnShip(i, 0, false));
        }
        livesLeft = new int[playerCount];
        for (int i = 0; i < livesLeft.Length; i++)
        {
            livesLeft[i] = maxLives;
        }
        // After 0.5 seconds this disables every ShipMovement present at that moment and re-enables
        // those same ones 2 seconds later. Ships spawned in between are not frozen.
        StartCoroutine(StopShipsAndLetThemMoveAgain());

        // A single player always gets two bots at once, whether or not allowBots is set.
        if (playerCount == 1)
        {
            SpawnNewBotShip(0);
            SpawnNewBotShip(0);
        }

        // Three more bots arrive staggered, at random times between 20 and 30, 35 and 40, and 60
        // and 80 seconds.
        if (allowBots)
        {
            SpawnNewBotShip(Random.Range(20, 30));
            SpawnNewBotShip(Random.Range(35, 40));
            SpawnNewBotShip(Random.Range(60, 80));
        }
        // Switches from the orbiting camera to the play camera once the ships are scheduled.
        Camera.main.GetComponentInParent<RotateAround>().enabled = false;
        FindObjectOfType<DMTCamera>().enabled = true;
    }

    IEnumerator StopShipsAndLetThemMoveAgain()
    {
        yield return new WaitForSeconds(0.5f);
        ShipMovement[] shipMovements = FindObjectsOfType<ShipMovement>();
        for (int i = 0; i < shipMovements.Length; i++)
        {
            shipMovements[i].enabled = false;
        }
        yield return new WaitForSeconds(2);

        for (int i = 0; i < shipMovements.Length; i++)
        {
            shipMovements[i].enabled = true;
        }
    }

    public void SpawnNewBotShip(float waitingTime)
    {
        StartCoroutine(WaitAndSpawnBotShip(waitingTime));
    }

    public void SpawnNewShipForPlayer(int playerIndex, float waitingTime)
    {
        // The life is spent before the check, so the dying player's count already includes this
        // loss.
        livesLeft[playerIndex] -= 1;
        // Take three players with 2 lives each: at [0,2,2] two players still have lives, so the
        // game goes on and player 0 returns as a pirate. With two players, [0,2] ends the game,
        // and tutorials always respawn.
        if (!CheckOnlyOnePlayerLeft() || isTutorial)
        {
            if (livesLeft[playerIndex] > 0)
            {
                StartCoroutine(WaitAndSpawnShip(playerIndex, waitingTime, false));
            }
            else
            {
                StartCoroutine(WaitAndSpawnShip(playerIndex, waitingTime, true));
            }            
        }
        else
        {
            Debug.Log("End Game");
            gameHasEnded = true;
            // Invoke calls EndGame by name 3 seconds later.
            Invoke("EndGame", 3);
        }
    }

    public void EndGame()
    {
        ScoreManager scoreManager = FindObjectOfType<ScoreManager>();
        PlayerScoreText[] playerScoreTexts = FindObjectsOfType<PlayerScoreText>();
        for (int i = 0; i < playerScoreTexts.Length; i++)
        {
            Debug.Log(playerScoreTexts[i].playerIndex);
            Debug.Log(scoreManager.playerScores.Length);
            // A score text whose index has no score entry keeps its text.
            if(playerScoreTexts[i].playerIndex < scoreManager.playerScores.Length)
            {
                playerScoreTexts[i].SetPlayerScoreText(scoreManager.playerScores[playerScoreTexts[i].playerIndex]);
                Debug.Log("Player: " + playerScoreTexts[i].playerIndex + ", Score: " + scoreManager.playerScores[playerScoreTexts[i].playerIndex]);
            }
        }

        // Finds the panel by object name, so an object with that name must exist in the scene.
        GameObject.Find("EndScorePanel").GetComponent<AnimationManager>().OpenPanel();

        ShipMovement[] shipMovements = FindObjectsOfType<ShipMovement>();
        for (int i = 0; i < shipMovements.Length; i++)
        {
            shipMovements[i].enabled = false;
        }
    }

    private bool CheckOnlyOnePlayerLeft()
    {
        int playersLeft = 0;
        // Counts players with at least one life. Zero or one such player both count as only one
        // left.
        for (int i = 0; i < livesLeft.Length; i++)
        {
            if (livesLeft[i] > 0)
            {
                playersLeft += 1;
            }
        }
        if (playersLeft >= 2)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    IEnumerator WaitAndSpawnShip(int playerIndex, float waitingTime, bool newShipIsPirateShip)
    {
        yield return new WaitForSeconds(waitingTime);
        // Checks again after the wait, so a respawn scheduled before the end spawns nothing.
        if (!gameHasEnded)
        {
            spawnPositions = GameObject.FindGameObjectsWithTag("SpawnPosition");
            Transform spawnPos;

            if (!isTutorial)
            {
                // Outside the tutorial, the ship spawns at a random point at least 230 units from
                // every ship. In the tutorial it spawns at the last checkpoint.
                List<Transform> spawnpoints = GetFurthestSpawnpoints(230); // 230 = mindistance of each player too far away
                spawnPos = spawnpoints[Random.Range(0, spawnpoints.Count)];
            }
            else
            {
                spawnPos = CheckPoint.lastCheckPoint.transform;
            }

            GameObject tempShip;
            if (newShipIsPirateShip == false)
            {
                tempShip = Instantiate(playerShips[playerIndex], spawnPos.position, Quaternion.identity);
            }
            else
            {
                tempShip = Instantiate(playerShips[playerIndex], spawnPos.position, Quaternion.identity);
                // Both branches use the player's own prefab, and a pirate differs only by this
                // call.
                tempShip.GetComponent<ShipInputController>().SetIsPirate();
            }
            // Binds the new ship to this player's index.
            tempShip.GetComponent<ShipInputController>().controllerID = playerIndex;
            tempShip.transform.rotation = spawnPos.rotation;
        }
        
    }


    IEnumerator WaitAndSpawnBotShip(float waitingTime)
    {
        // A tutorial never spawns a bot.
        if (!isTutorial)
        {
            yield return new WaitForSeconds(waitingTime);

            if (!gameHasEnded)
            {
                spawnPositions = GameObject.FindGameObjectsWithTag("SpawnPosition");
                List<Transform> spawnpoints = GetFurthestSpawnpoints(230); // 230 = mindistance of each player too far away

                Transform spawnPos = spawnpoints[Random.Range(0, spawnpoints.Count)];
                GameObject tempShip = Instantiate(botShip, spawnPos.position, Quaternion.identity);
                tempShip.transform.rotation = spawnPos.rotation;

            }
        }
    }

    /// <summary>
    /// Returns, in spawnPositions order, every spawn position at least minDistanceFromShips from
    /// all Player- and Ship-tagged objects. Callers refresh spawnPositions first.
    /// </summary>
    private List<Transform> GetFurthestSpawnpoints(float minDistanceFromShips)
    {
        List<Transform> allowedSpawnPositions = new List<Transform>();
        GameObject[] enemyShips = GameObject.FindGameObjectsWithTag("Player");
        GameObject[] otherShips = GameObject.FindGameObjectsWithTag("Ship");
        bool okPosition = true;

        for (int i = 0; i < spawnPositions.Length; i++)
        {
            okPosition = true;
            for (int j = 0; j < enemyShips.Length; j++)
            {
                if (Vector3.Distance(spawnPositions[i].transform.position, enemyShips[j].transform.position) < minDistanceFromShips)
                {
                    okPosition = false;
                }
            }
            for (int j = 0; j < otherShips.Length; j++)
            {
                if (Vector3.Distance(spawnPositions[i].transform.position, otherShips[j].transform.position) < minDistanceFromShips)
                {
                    okPosition = false;
                }
            }
            if (okPosition)
            {
                allowedSpawnPositions.Add(spawnPositions[i].transform);
            }
        }
        // If none qualify, it retries with the distance 10 lower, so 230 falls to 220, then 210,
        // and so on until some point qualifies.
        if (allowedSpawnPositions.Count <= 0)
        {
            minDistanceFromShips -= 10;
            return GetFurthestSpawnpoints(minDistanceFromShips);
        }
        else
        {
            return allowedSpawnPositions;
        }
    }

}
