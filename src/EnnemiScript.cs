using UnityEngine;

public class EnnemiScript : MonoBehaviour
{
	public int Strenght;
	int Life;
	public bool IsDying;
	// Use this for initialization
	void Start ()
	{
	
	}
	/// <summary>
	/// Fades alpha by 0.1 per fixed step with collisions off, so destruction comes after about 10
	/// steps.
	/// </summary>
	void UGONNADIEBIATCH()
	{
		GetComponent<BoxCollider>().enabled = false;
		GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 0.1f);
		
		if(GetComponent<SpriteRenderer>().color.a <= 0)
		{
			Destroy(gameObject);
		}
		
	}
	// Update is called once per frame
	void FixedUpdate ()
	{
		if(IsDying)
		{
			UGONNADIEBIATCH();
		}
		
	}
}
