/*
 * Owns the object pools for melee enemies, ranged enemies, ants, bullets and grass, along with the
 * pause menu, the score label and a single boss. Start fills each pool by instantiating prefabs at
 * the manager's position. Other scripts then borrow objects through getEnemy or getBullet, which
 * set a flag and move the object, and hand them back through returnEnemy or returnBullet, which
 * clear the flag and park the object here again. Update toggles pause on Escape, refreshes the
 * score from monsterKills and wakes the boss once the kill count is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour
{
    public List<GameObject> enemyPool;
	public List<GameObject> rangeEnemyPool;
    public List<GameObject> bulletPool;
    public List<GameObject> grassPool;
	public List<GameObject> antPool;

    public int enemyPoolSize = 20;
    public int bulletPoolSize = 20;
    public int grassPoolSize = 10;
	public int antPoolSize = 3;



    public GameObject enemyPrefab;
	public GameObject rangeEnemyPrefab;
    public GameObject bulletPrefab;
	public GameObject bossPrefab;
    public GameObject grassPrefab;
	public GameObject antPrefab;

    public bool bulletPoolWillGrow;

    public GameObject gameOverPanel;
	public GameObject pausePanel;
	bool isPaused = false;

	public int killsToSpawnBoss = 50;
	public GameManagerScript current;
	public int monsterKills;
	GameObject newBoss;

	GameObject bossHealthBar;
	public bool isBossSpawned;

	public Text killLabel;

	void Start ()
    {
		current = this;
        gameOverPanel.SetActive(false);
		pausePanel.SetActive (false);

        // The ranged pool below also uses enemyPoolSize, so both enemy pools hold the same count,
        // 20 by default.
        enemyPool = new List<GameObject>();
        //Fill Pool
        for (int i = 0; i < enemyPoolSize; i++)
        {
            GameObject enemy = (GameObject)Instantiate(enemyPrefab, transform.position, transform.rotation);
            enemyPool.Add(enemy);
        }

		rangeEnemyPool = new List<GameObject>();
		//Fill Pool
		for (int i = 0; i < enemyPoolSize; i++)
		{
			GameObject rangeEnemy = (GameObject)Instantiate(rangeEnemyPrefab, transform.position, transform.rotation);
			rangeEnemyPool.Add(rangeEnemy);
		}



		bulletPool = new List<GameObject>();
        //Fill Pool
        for (int i = 0; i < bulletPoolSize; i++)
        {
            GameObject bullet = (GameObject)Instantiate(bulletPrefab, transform.position, transform.rotation);
            bulletPool.Add(bullet);
        }

		antPool = new List<GameObject> ();
		//Fill Pool
		for(int i = 0; i <antPoolSize; i++){
			GameObject ant = (GameObject)Instantiate (antPrefab, transform.position, transform.rotation);
			antPool.Add (ant);
		}

		grassPool = new List<GameObject> ();
		//Fill Pool
		for (int i = 0; i < grassPoolSize; i++) {
			GameObject grass = (GameObject)Instantiate (grassPrefab, transform.position, transform.rotation);
			grassPool.Add (grass);
		}



		// The health bar is looked up while it is still active, because GameObject.Find skips
		// inactive objects. The cached reference is what lets spawnBoss show it again later.
		bossHealthBar = GameObject.Find("BossHealth");
		bossHealthBar.SetActive (false);

		// The boss is created once at the origin and kept hidden; spawning it only reactivates
		// this instance.
		newBoss = (GameObject)Instantiate (bossPrefab, new Vector3(0f, 0f, 0f), transform.rotation);
		newBoss.SetActive (false);
      
    }


    // Update is called once per frame
    void Update()
    {
		
		//keyboard esc key. opens pause menu
		if (Input.GetKeyDown (KeyCode.Escape) && !isPaused) {
			pausePanel.SetActive (true);
			// A timeScale of 0 stops deltaTime-driven timers and physics, but Update still reads
			// input, so the next Escape reaches the branch below.
			Time.timeScale = 0;
			isPaused = true;
		} 
		else if (Input.GetKeyDown (KeyCode.Escape) && isPaused) {
			pausePanel.SetActive (false);
			Time.timeScale = 1;
			isPaused = false;

		}


		//Update Game score
		killLabel.text = "Score: " + monsterKills.ToString ();

		//spawn boss code
		if (monsterKills == killsToSpawnBoss && !isBossSpawned) {
			spawnBoss ();
		}


    }

	//spawns boss
	public void spawnBoss()
	{
		
		bossHealthBar.SetActive (true);


		newBoss.SetActive (true);



		BossStats bossStats = newBoss.GetComponent<BossStats> ();
		bossStats.bossSpawn.PlayOneShot (bossStats.spawn, 99f);

	}
		

	//gets enemy from pool
    public GameObject getEnemy(Vector2 position, bool isRangeEnemy, bool isAnt)
    {

		// With both flags false the melee pool is used; if both are true the ranged branch wins
		// because it is tested first. Each branch scans up to its configured size, claims the
		// first object whose enemy_script is not active, and returns null once all are in use.
		if (!isRangeEnemy && !isAnt) {
			for (int i = 0; i < enemyPoolSize; i++) {
				if (!enemyPool [i].GetComponent<enemy_script> ().isActive) {
					enemyPool [i].GetComponent<enemy_script> ().isActive = true;
					enemyPool [i].transform.position = position;
					return enemyPool [i];

				}
			}
			return null;
		} else if (isRangeEnemy) {
		
			for (int i = 0; i < enemyPoolSize; i++) {
				if (!rangeEnemyPool [i].GetComponent<enemy_script> ().isActive) {
				
					rangeEnemyPool [i].GetComponent<enemy_script> ().isActive = true;
					rangeEnemyPool [i].transform.position = position;
					return rangeEnemyPool [i];

				}
			}
			return null;
		} else if (isAnt) {

			for (int i = 0; i < antPoolSize; i++) {
				if (!antPool [i].GetComponent<enemy_script> ().isActive) {

					antPool [i].GetComponent<enemy_script> ().isActive = true;
					antPool [i].transform.position = position;
					return antPool [i];

				}
			}
			return null;
		}
		return null;
    }

    public void returnEnemy(GameObject enemy)
    {
        enemy.GetComponent<enemy_script>().isActive = false;
        // Pooled enemies stay enabled; being parked at the manager's position with isActive false
        // is what marks them as free.
        enemy.transform.position = transform.position;
    }

    public GameObject getBullet(Vector2 position, bool isPlayer)
    {
        for (int i = 0; i < bulletPool.Count; i++)
        {
            if (!bulletPool[i].GetComponent<BulletBehavior>().isActive)
            {
                bulletPool[i].GetComponent<BulletBehavior>().isActive = true;
				if (isPlayer) {
					bulletPool [i].GetComponent<BulletBehavior> ().isPlayer = true;
				} else {
					bulletPool [i].GetComponent<BulletBehavior> ().isPlayer = false;
				}

                bulletPool[i].transform.position = position;
                return bulletPool[i];
            }
        }

        // When every bullet is busy and growth is allowed, one more bullet is added and the scan
        // is rerun so the new entry can be claimed; otherwise the caller gets null.
        if(bulletPoolWillGrow)
        {
            GameObject bullet = (GameObject)Instantiate(bulletPrefab, transform.position, transform.rotation);
            bulletPool.Add(bullet);
            return getBullet(position, isPlayer);
        }
      
        return null;
        
    }

    public void returnBullet(GameObject bullet)
    {
        bullet.GetComponent<BulletBehavior>().isActive = false;
        bullet.GetComponent<BulletBehavior>().isPlayer = false;
        bullet.transform.position = transform.position;
        // Zeroing the velocity keeps the parked bullet from drifting away from the pool position.
        bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, 0.0f);
    }

	public void BackToMenu()
	{
		// Time.timeScale is global and survives scene loads, so it is reset here in case the game
		// was paused.
		Time.timeScale = 1;
		SceneManager.LoadScene (0);

	}

	public void Restart()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene (1);

	}
	public void ExitGame()
	{
		Application.Quit ();
	}

	public void ResumeGame()
	{
		pausePanel.SetActive (false);
		Time.timeScale = 1;
		isPaused = false;
	}
}
