using UnityEngine;

public class PlayerSpriteRotation : MonoBehaviour
{
	GameObject Player;
	Vector3 v3Pos;
	float fAngle;
	Animator playerAnim;

	// Use this for initialization
	void Start ()
	{
		playerAnim = GetComponent<Animator> ();
		Player = this.gameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		v3Pos = Camera.main.WorldToScreenPoint(Player.transform.position);
				v3Pos = Input.mousePosition - v3Pos;
				fAngle = Mathf.Atan2(v3Pos.y, v3Pos.x)*Mathf.Rad2Deg;

		if((fAngle >= 0 && fAngle <= 45) ||(fAngle <= 0 && fAngle >= -45)){
			//0 is idle, 1 is right, 2 is left, 3 is up
			playerAnim.SetInteger("direction", 1);
		}
		else if(fAngle >= 45 && fAngle <= 135){
			playerAnim.SetInteger ("direction", 3);

		}
		else if((fAngle > 135 && fAngle < 180) || (fAngle > -180 && fAngle < -135)){
			playerAnim.SetInteger ("direction", 2);

		}
		else{
			playerAnim.SetInteger ("direction", 0);
		}
	}


}
