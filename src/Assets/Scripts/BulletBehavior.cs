/*
 * Hands a bullet back to the game manager once it leaves the camera view or enters a trigger
 * tagged Tree.
 */
using UnityEngine;

public class BulletBehavior : MonoBehaviour 
{
	Rigidbody2D bulletRb;
    public float bulletSpeed;
    Vector2 mousePosition;
	public bool isActive = false;
	public bool isPlayer = false;

    public GameObject gameManager;


    // Use this for initialization
    void Start ()
    {
		
		bulletRb = GetComponent<Rigidbody2D> ();
        mousePosition = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
        mousePosition.Normalize();
		

    }
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 viewpos = Camera.main.WorldToViewportPoint(transform.position);

        // Viewport coordinates span 0 to 1 across the visible screen, so any value outside that
        // range means the bullet is off camera and is returned.
        if(viewpos.x < 0.0f || viewpos.x > 1.0f ||  viewpos.y < 0.0f || viewpos.y > 1.0f)
        {
            gameManager.GetComponent<GameManagerScript>().returnBullet(this.gameObject);
        }
    }

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.tag == "Tree") {
			gameManager.GetComponent<GameManagerScript> ().returnBullet (this.gameObject);
		}
	}
}
