/*
 * Swings the object about the z axis and fires bullets from its first child at a fixed interval.
 * Each frame Update sets the rotation, then Shoot counts shootTimer down by frame time. Once the
 * timer falls below zero, Shoot gets a bullet from the game manager, launches it and resets the
 * timer.
 */
using UnityEngine;

public class BossShooter : MonoBehaviour {

	public float rotationOffset;
	public float angle;
	public float speed;
	public float bulletSpeed;
	public GameManagerScript gmScript;

	private float shootTimer = 0f;
	public float shootTimerMax;
	private GameObject firePoint;
	private GameObject bulletObject;

	//Start is called before the first frame update
	void Start()
    {
		firePoint = this.transform.GetChild(0).gameObject;
		gmScript = GameObject.Find ("GameManager").GetComponent<GameManagerScript> ();
    }
	
	//Update is called once per frame
	void Update()
    {
		// Cos keeps the swing within rotationOffset plus or minus angle degrees; e.g. angle 30 and
		// offset 90 sweep between 60 and 120.
		transform.rotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Cos(Time.time * speed) * angle + rotationOffset);
		Shoot();
    }

    void Shoot ()
	{
		if (shootTimer < 0f) {
			bulletObject = gmScript.current.getBullet (firePoint.transform.position, false);
				this.transform.forward.Normalize ();

			// The bullet flies along the fire point's local x axis, so its direction follows the
			// current swing.
			bulletObject.GetComponent<Rigidbody2D> ().velocity = firePoint.transform.right * bulletSpeed;





			shootTimer = shootTimerMax;

		} else {
			shootTimer -= Time.deltaTime;
		}

	}

	private class BulletPattern
	{
		public float rotationOffset;
		public float angle;
		public float speed;
		public float bulletSpeed;

		public float shootTimerMax;

		public BulletPattern(float rotOffset, float angle, float speed, float bulletSpeed, float interval)
		{
			this.rotationOffset = rotOffset;
			this.angle = angle;
			this.speed = speed;
			this.bulletSpeed = bulletSpeed;

			this.shootTimerMax = interval;
		}
	}


}
