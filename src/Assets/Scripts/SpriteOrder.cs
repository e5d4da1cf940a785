using UnityEngine;

public class SpriteOrder : MonoBehaviour 
{
		SpriteRenderer spriteRenderer;

	// Use this for initialization
	void Start () 
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		spriteRenderer.sortingOrder = (int)(Camera.main.WorldToScreenPoint(spriteRenderer.bounds.min).y *-1); 
	}
}
