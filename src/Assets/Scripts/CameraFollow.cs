/*
 * Keeps the camera on the object named Player, clamped to a world-space rectangle; LateUpdate runs
 * after the frame's Update calls, so it sees the player's final position.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;

	Vector3 originPos;
	Transform target;
	GameObject gameManager;
	GameManagerScript gmScript;

	GameObject boss;

	// Use this for initialization
	void Start()
	{
		gameManager = GameObject.Find ("GameManager");
		gmScript = gameManager.GetComponent<GameManagerScript> ();

		target = GameObject.Find("Player").transform;
		originPos = transform.localPosition;
	}

	// Update is called once per frame
	void LateUpdate()
	{


		if (target != null) 
		{
			// With xMax 10 and the player at x 12, the camera holds at 10; z stays as is.
			transform.position = new Vector3 (Mathf.Clamp (target.position.x, xMin, xMax), 
				Mathf.Clamp (target.position.y, yMin, yMax), transform.position.z);
			originPos = transform.localPosition;
		}
	}
}
