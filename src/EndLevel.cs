using UnityEngine;

/// <summary>
/// Any trigger entering this collider loads the next scene in build order.
/// </summary>
public class EndLevel : MonoBehaviour
{   // Use this for initialization
	void Start ()
	{   
		
	}
	
	// Update is called once per frame
	void Update ()
	{		
		
	}
		
	void OnTriggerEnter()
	{
		Application.LoadLevel(Application.loadedLevel+1);
		
	}
	
}
