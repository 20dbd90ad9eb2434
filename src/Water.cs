using UnityEngine;

public class Water : MonoBehaviour
{	// Use this for initialization
	void Start ()
	{   
		
	}
	
	// Update is called once per frame
	void Update ()
	{		
		
	}
		
	/// <summary>
	/// Any "Mob" touching this trigger is put into the dying state; the death fade does the rest.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Mob")
		{
			other.gameObject.GetComponent<MobScript>().goDie();
		}
		
	}
	
}
