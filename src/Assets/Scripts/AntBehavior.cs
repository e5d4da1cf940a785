using UnityEngine;

public class AntBehavior : MonoBehaviour {

	public bool isHidden;
	public SpriteRenderer sprite;

	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isHidden) 
		{
			sprite.enabled = false;
			this.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Grass Patch") 
		{
			isHidden = true;
		}
	}


}
