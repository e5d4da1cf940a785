using UnityEngine;
using UnityEngine.UI;

public class enemy_script : MonoBehaviour {
	private Vector2 playerPosition;
	private GameObject playerObject;
	public float maxSpeed;
	private float speed;
	public int health;
	public bool isActive;
	public GameObject gameManager;
	private Vector2 direction;
	private Vector2 currentPos;
	public GameObject healthPrefab;
	public AudioClip takeDmg;
	public AudioSource source;
	public AudioSource death;
	public AudioClip deathSound;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.Find ("GameManager");
		playerObject = GameObject.FindWithTag ("Player");
		health = 3;
		speed = maxSpeed;
		source = GetComponent<AudioSource> ();
		// GetComponent returns the same first AudioSource as above, so the hit and death sounds
		// share one source, and any inspector value for either field is replaced here.
		death = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		// As long as the enemy is active and the player object exists
		// set playerPosition to a vector2 to be the player position
		// calculate new movement direction as vector2 and normalize it
		// set velocity based on direction, then run rotation check
		if (isActive && playerObject != null) {
			playerPosition = new Vector2(playerObject.transform.position.x, playerObject.transform.position.y);
			currentPos = new Vector2 (transform.position.x, transform.position.y);
			direction = playerPosition - currentPos;
			// Normalizing makes speed independent of distance. When both positions match, the
			// vector stays zero and the enemy stops.
			direction.Normalize();
			GetComponent<Rigidbody2D> ().velocity = new Vector2(direction.x*speed, direction.y*speed);

			if(playerPosition.x > transform.position.x) {
				// A 180° turn about Y mirrors the sprite to face a player on its right.
				transform.localRotation = Quaternion.Euler(0, 180, 0);
			}
			else {
				transform.localRotation = Quaternion.Euler (0, 0, 0);
			}
		}
		// otherwise initialize health to full
		else {
			// Resetting health while inactive means a pooled enemy always comes back with 3
			// health.
			health = 3;
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		// Check for proper collider: is bullet and is player bullet
		// decrement health on each bullet collision, then play bullet sound
		// and return the bullet to the game manager
		if (coll.gameObject.tag == "Bullet" && coll.gameObject.GetComponent<BulletBehavior>().isPlayer) {
			health--;
			source.PlayOneShot(takeDmg);
			gameManager.GetComponent<GameManagerScript>().returnBullet(coll.gameObject);

			// if this was the enemy's killing blow
			// roll a chance at a powerup
			// play death sound, return self to the game manager, and increment kills
			if (health <= 0) {
				// Integer Random.Range excludes the upper bound, so this picks from 0 to 19 and
				// drops a health pickup on a 1 in 20 (5%) chance.
				if(Random.Range(0,20) == 1) {
					Instantiate (healthPrefab, transform.position, transform.rotation);
				}
				death.PlayOneShot(deathSound);
				gameManager.GetComponent<GameManagerScript>().returnEnemy(gameObject);
				gameManager.GetComponent<GameManagerScript> ().monsterKills++;
			}
		}
	}

	void OnCollisionEnter2D(Collision2D coll) {
		// Stop moving while touching the player
		if (coll.gameObject.tag == "Player") {
			speed = 0f;
		}
	}

	void OnCollisionExit2D(Collision2D coll) {
		// Go back to full speed if not touching player
		if(coll.gameObject.tag == "Player") {
			speed = maxSpeed;
		}
	}
}
