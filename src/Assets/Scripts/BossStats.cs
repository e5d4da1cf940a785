/*
 * Tracks boss health, shows it on the BossHealth slider and removes the boss at zero. Start finds
 * its collaborators, fills health and flags the boss as spawned. Each player bullet entering the
 * trigger costs one point and is handed back to the game manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossStats : MonoBehaviour {

	public float maxHealth;
	float currHealth;
	public GameManagerScript gmScript;
	public GameObject healthBarObj;
	Slider healthBar;
	public AudioClip spawn;
	public AudioSource bossSpawn;

	// Use this for initialization
	void Start ()
	{
		bossSpawn = GetComponent<AudioSource> ();

		healthBarObj = GameObject.Find ("BossHealth");
		gmScript = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		healthBar = healthBarObj.GetComponent<Slider>();
		this.currHealth = maxHealth;

		gmScript.current.isBossSpawned = true;
	}

	// Update is called once per frame
	void Update ()
	{

    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Bullet" && coll.gameObject.GetComponent<BulletBehavior>().isPlayer)
        {
            currHealth -= 1;

            // The slider takes a fraction from 0 to 1; e.g. 7 of 10 health gives 0.7.
            healthBar.value = currHealth / maxHealth;


            gmScript.current.returnBullet(coll.gameObject);

            if (currHealth <= 0)
            {
                healthBarObj.SetActive(false);
                Destroy(this.gameObject);
            }
        }
    }

  

}
