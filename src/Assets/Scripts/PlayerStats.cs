/*
 * Tracks player health, hit invulnerability and hurt sounds: an enemy bullet costs 20, enemy
 * contact costs 10 and a health pack gives 10, and each change is mirrored on the
 * PlayerHealthDisplay. A hit starts invulnerableTimer, which Update counts down while Blink
 * flashes the sprite. At zero health the game over panel is shown and the player is destroyed.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour 
{
	public GameObject gameManager;
	GameManagerScript gameManagerScript;
	GameObject mainCamera;
	bool isInvulnerable = false;
	public float maxInvulnerableTime;
	private float invulnerableTimer;

	public int health = 100;
	private SpriteRenderer sprite;
	public AudioClip takeDmg;
	public AudioSource source;
	public AudioClip sound;
	public AudioSource walkSource;


	public GameObject playerHealth;
	PlayerHealthDisplay playerHealthDisplay;

	// Use this for initialization
	void Start ()
	{
		gameManagerScript = gameManager.GetComponent<GameManagerScript>();
		mainCamera = GameObject.FindWithTag ("MainCamera");

		sprite = GetComponent<SpriteRenderer>();

        playerHealthDisplay = playerHealth.GetComponent<PlayerHealthDisplay>();
        // The display gets one unit per 10 health, so the default of 100 adds 10 units.
        for(int i = 0; i < health / 10; i++)
        {
            playerHealthDisplay.AddHealth();
        }

		source = GetComponent<AudioSource>();
		// Both fields take the same first AudioSource found on this object.
		walkSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
        if(invulnerableTimer > 0)
        {
			invulnerableTimer -= Time.deltaTime;
            isInvulnerable = true;
            Blink(sprite);

        }
        else
        {
            isInvulnerable = false;
            sprite.enabled = true;
        }


		
		//Player dies, end game
		if (health <= 0) 
		{

			gameManagerScript.gameOverPanel.SetActive (true);
			Destroy (this.gameObject);

		}	

	}




	void Blink(SpriteRenderer sprite)
	{
		// The sprite toggles in quarter-second bands of remaining time: shown above 0.75, hidden
		// down to 0.5, shown down to 0.25, and hidden down to 0.
		if (invulnerableTimer > 0 && invulnerableTimer <= 0.25) {
			sprite.enabled = false;
		} else if (invulnerableTimer > 0.25 && invulnerableTimer <= 0.50) {
			sprite.enabled = true;
		} else if (invulnerableTimer > 0.50 && invulnerableTimer <= 0.75) {
			sprite.enabled = false;		
		} else if (invulnerableTimer > 0.75) {
			sprite.enabled = true;		
		}

	}
		   	

	void OnTriggerEnter2D(Collider2D collision)
	{
        //Restore health
        if(collision.gameObject.tag == "Health Pack")
        {
            playerHealthDisplay.AddHealth();
            // Health is not capped, so packs can raise it above the starting 100.
            health += 10;
            Destroy(collision.gameObject);
        }

        if (!isInvulnerable && collision.gameObject.tag == "Bullet" && !collision.gameObject.GetComponent<BulletBehavior>().isPlayer)
		{
			health -= 20;

            playerHealthDisplay.DecreaseHealth(20);
            
			gameManagerScript.returnBullet (collision.gameObject);

		    
			// The flag is set here rather than waiting for Update, so a second hit arriving before
			// the next frame is ignored.
			isInvulnerable = true;
			invulnerableTimer = maxInvulnerableTime;


			float randVolume = Random.Range (0.3f, 1f);

			source.PlayOneShot (takeDmg, randVolume);
			

		}
    }



	void OnCollisionEnter2D(Collision2D collision)
	{

		if (!isInvulnerable && collision.gameObject.tag == "Enemy") 
		{
			health -= 10;
			playerHealthDisplay.DecreaseHealth(10);

			float randVolume = Random.Range (0.3f, 1f);

			source.PlayOneShot (takeDmg, randVolume);
			isInvulnerable = true;
			invulnerableTimer = maxInvulnerableTime;
		}
	}

    
    public void playAudio()
	{
		if (!walkSource.isPlaying) {
			
			walkSource.PlayOneShot (sound, 0.2f);	
		}
	}
    
		   
}
