/*
 * Places a grass patch at a random spot and lets an ant hide in it. Once the patch is occupied,
 * player bullets wear it down, and with the default health of 3 the third hit reveals the ant and
 * destroys the patch.
 */
using UnityEngine;

public class GrassBehavior : MonoBehaviour 
{
	public bool isOccupied = false;
	public GameObject occupant;
	public float health = 3f;


	// Use this for initialization
	void Start ()
	{
		// This turns off collisions between layers 0 and 8 for the whole physics scene, not just
		// for this object.
		Physics2D.IgnoreLayerCollision (0, 8, true);
		this.transform.position = RandomizePosition ();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	Vector3 RandomizePosition()
	{
		float randX = Random.Range(-6.9f, 6.8f);
		//change according to y where the wall will be
		float randY = Random.Range (-8.07f, 7.9f);

		Vector3 randomPosition = new Vector3 (randX, randY, 0f);
		return randomPosition;

	}


	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Tree") {
			// Touching a tree rerolls the position; the new spot is random, so it may touch
			// another tree and roll again.
			transform.position = RandomizePosition ();
		} else if (coll.gameObject.tag == "Ant Bazooka") {

			isOccupied = true;
			occupant = coll.gameObject;
			this.gameObject.layer = 0;
		}else if(coll.gameObject.tag == "Bullet" && coll.gameObject.GetComponent<BulletBehavior>().isPlayer && isOccupied){

				health--;

			if (health <= 0) {

				occupant.GetComponent<AntBehavior> ().isHidden = false;
				occupant.GetComponent<SpriteRenderer> ().enabled = true;
				occupant.GetComponent<BoxCollider2D> ().enabled = true;
				Destroy (this.gameObject);

			}

		}
	}
}
