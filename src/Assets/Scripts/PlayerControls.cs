/*
 * Moves the player's Rigidbody2D from four configurable keys each frame and plays the walking
 * sound whenever a movement key is held.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
	//keycodes for movement
	public KeyCode Up;
	public KeyCode Down;
	public KeyCode Left;
	public KeyCode Right;

	//speed of movement
	public float speed;
	public float diagSpeedFactor;


	public Rigidbody2D rb2d;
	public PlayerStats ps = new PlayerStats ();
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		//velocity vector to change speed and direction
		Vector2 velocity = rb2d.velocity;


		//movement for diagonals
		if (Input.GetKey (Up) && Input.GetKey (Right)) {
			ps.playAudio ();
			velocity.y = speed * diagSpeedFactor;
			velocity.x = speed * diagSpeedFactor;
			rb2d.velocity = velocity;
		} 
		else if (Input.GetKey (Down) && Input.GetKey (Right)) 
		{
			ps.playAudio ();
			velocity.y = speed * -1 * diagSpeedFactor;
			velocity.x = speed * diagSpeedFactor;
			rb2d.velocity = velocity;
		} 
		else if (Input.GetKey (Down) && Input.GetKey (Left)) 
		{
			ps.playAudio ();
			velocity.y = speed * -1 * diagSpeedFactor;
			velocity.x = speed * -1 * diagSpeedFactor;
			rb2d.velocity = velocity;
		} 
		else if (Input.GetKey (Up) && Input.GetKey (Left)) 
		{
			ps.playAudio ();
			velocity.y = speed * diagSpeedFactor;
			velocity.x = speed * -1 * diagSpeedFactor;
			rb2d.velocity = velocity;
		} 
		//movement for 1 direction at a time
		else if (Input.GetKey (Up)) 
		{
			ps.playAudio ();
			velocity.y = speed;
			rb2d.velocity = velocity;
		} 
		else if (Input.GetKey (Down)) 
		{
			ps.playAudio ();
			velocity.y = speed * -1;
			rb2d.velocity = velocity;
		} 
		else if (Input.GetKey (Left)) 
		{
			ps.playAudio ();
			velocity.x = speed * -1;
			rb2d.velocity = velocity;
		} 
		else if (Input.GetKey (Right)) 
		{
			ps.playAudio ();
			velocity.x = speed;
			rb2d.velocity = velocity;
		}

	}



}
