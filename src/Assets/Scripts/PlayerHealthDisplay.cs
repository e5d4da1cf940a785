/*
 * Shows player health as child symbols of this object, added one at a time and removed in groups.
 */
using UnityEngine;

public class PlayerHealthDisplay : MonoBehaviour
{
    public GameObject healthPrefab;
    
	
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        
    }

    public void AddHealth()
    {
        GameObject healthSymbol = (GameObject)Instantiate(healthPrefab, transform.position, transform.rotation);
        healthSymbol.transform.parent = this.transform;
    }

    public void DecreaseHealth(int num)
    {
        int childNum = this.gameObject.transform.childCount;
		// Removes one symbol per 10 points of num, capped at the child count; e.g. num 25 removes
		// two.
		for (int i = 0; i <  num / 10 && i < childNum; i++)
        {
            Destroy(gameObject.transform.GetChild(i).gameObject);        
        }
    }
}
