using UnityEngine;

public class Weapon : MonoBehaviour
{

	public float fireRate = 0;
	public float damage = 10f;
	//range to our weapon
	public float weaponRange = 100f;
	public LayerMask whatToHit;
	public GameObject bullet;
	public float bulletSpeed;
	public GameObject gameManager;

    public AudioClip shootSound;
    private AudioSource source;

	GameManagerScript gameManagerScript;
	Rigidbody2D bulletRb;

	float timeToFire = 0f;
    Transform firePoint;

	// Use this for initialization	
	void Awake ()
    {
        firePoint = transform.FindChild("FirePoint");
        // Only logged. Shoot still reads firePoint.
        if (firePoint == null)
        {
            Debug.LogError("No fire point!");
        }
		gameManagerScript = gameManager.GetComponent<GameManagerScript>();
        source = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        //not holding LMB, semi-auto
        if (fireRate == 0)
        {
			if (Input.GetKeyDown (KeyCode.Mouse0)) 
			{
				Shoot ();
			}
        }

        //holding LMB, full-auto
        else if (Input.GetKey(KeyCode.Mouse0) && Time.time > timeToFire)
        {
            // Next allowed shot time, e.g. fireRate 4 allows one shot every 0.25 s. Time.time is
            // scaled, so it stops while paused.
            timeToFire = Time.time + 1 / fireRate;
            float randVolume = Random.Range(0.3f, 1f);
            source.PlayOneShot(shootSound, randVolume);
            Shoot();
        }

    }

	//For some reason, spawning in the prefab and edditing the sprite doesn't orient it properly.
    //Solution: Orient properly in empty GameObject, then assign the empty GO pooled bullet prefab.
	void Shoot ()
	{

		//Code for shooting towards mouse
		GameObject bulletObject;
		Vector2 mousePosition;


		mousePosition = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
		Vector2 firePointPosition = new Vector2(firePoint.position.x, firePoint.position.y);

		// The bullet is flagged as the player's, so grass and the player's own hit check treat it
		// accordingly.
		bulletObject = gameManagerScript.getBullet(firePointPosition, true);
		// GetComponentInParent checks this object first, so the aim starts from the weapon's
		// position, not the fire point.
		mousePosition -= new Vector2(GetComponentInParent<Transform>().position.x, GetComponentInParent<Transform>().position.y);
		// Normalizing keeps every bullet at bulletSpeed however far away the mouse is.
		mousePosition.Normalize();
		bulletObject.GetComponent<Rigidbody2D>().velocity = new Vector2(mousePosition.x * bulletSpeed, mousePosition.y * bulletSpeed);
	}


}
