/*
 * Asks the game manager for an enemy every timerMax seconds, at a random point just outside the
 * camera view. A random first delay staggers spawners that share a timerMax.
 */
using UnityEngine;

public class EnemySpawn : MonoBehaviour
{
    float timer;
    public float timerMax;
    public GameObject gameManager;
    public bool isRangeEnemy;
    public bool isAnt;

    GameManagerScript gameManagerScript;

    void Start()
    {
        timer = Random.Range(0f, timerMax);
        gameManagerScript = gameManager.GetComponent<GameManagerScript>();
    }

    void Update()
    {
        timer -= Time.deltaTime;

        if (timer < 0)
        {
            timer = timerMax;
            Vector3 enemyPosition = GetSpawnLocation();
			gameManagerScript.getEnemy (enemyPosition, isRangeEnemy, isAnt);
        }
    }

    Vector3 RandomizeLocation()
    {
        float randX = Random.Range(-0.1f, 1.1f);
        float randY = Random.Range(-0.1f, 1.1f);

        Vector3 randomPoint = new Vector3(randX, randY, 0f);
        return randomPoint;
    }

    Vector3 GetSpawnLocation()
    {
        Vector3 randomViewportPoint = RandomizeLocation();

        // Redraws until the point lies outside the open 0 to 1 viewport square. Draws in -0.1 to
        // 1.1 confine it to a thin band around the edges; e.g. (1.05, 0.4) lands just right of the
        // screen.
        while(randomViewportPoint.x > 0 && randomViewportPoint.x < 1 
            && randomViewportPoint.y > 0 && randomViewportPoint.y < 1)
        {
            randomViewportPoint = RandomizeLocation();
        }

        Vector3 spawnPoint = Camera.main.ViewportToWorldPoint(randomViewportPoint);
        return spawnPoint;
    }
}
