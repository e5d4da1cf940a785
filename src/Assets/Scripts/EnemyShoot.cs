/*
 * Fires pooled bullets from this enemy at the object tagged Player on a repeating countdown, but
 * only while the enemy's enemy_script marks it active. The bullets come from the GameManager's
 * shared pool and fly along the normalized direction from the enemy to the player.
 */
using UnityEngine;

public class EnemyShoot : MonoBehaviour 
{

	GameObject playerObject;
	Rigidbody2D bulletRb;
    public GameObject gameManager;
    GameManagerScript gameManagerScript;

    public float bulletSpeed;
    Transform firePoint;

    public float currentTime;
    public float timerMax = 3.0f;

    void Update ()
	{
        // The shot fires on the frame the timer reaches zero. The timer only runs down while the
        // enemy is active, so with timerMax 3 an active enemy fires every 3 seconds and an
        // inactive one holds its count.
        if(currentTime <= 0)
        {
            currentTime = timerMax;
            Shoot();
        }
        else if(this.GetComponent<enemy_script>().isActive)
        {
            currentTime -= Time.deltaTime;
        }
    }
    

	void Start () 
	{
		firePoint = transform.FindChild("FirePoint");
		playerObject = GameObject.FindWithTag("Player");

        gameManager = GameObject.Find("GameManager");
        gameManagerScript = gameManager.GetComponent<GameManagerScript>();
    }

	void Shoot ()
	{
		if (playerObject != null && this.GetComponent<enemy_script>().isActive) {
			//Code for Aiming on player, just need From enemy to player to bullet
			GameObject bulletObject;
			Vector2 playerDirection;
			Vector2 playerPosition = new Vector2 (playerObject.transform.position.x, playerObject.transform.position.y);

			bulletObject = gameManagerScript.getBullet (transform.position, false);
			playerDirection = playerPosition - new Vector2 (GetComponentInParent<Transform> ().position.x, GetComponentInParent<Transform> ().position.y);
			playerDirection.Normalize ();
			bulletObject.GetComponent<Rigidbody2D> ().velocity = new Vector2 (playerDirection.x * bulletSpeed, playerDirection.y * bulletSpeed);
		}
    }
}
