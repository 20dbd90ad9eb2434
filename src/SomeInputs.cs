/*
 * Logs each character typed in a frame. On Z, S, D or Q it sends a fixed order string to every
 * object tagged Mob as a StateChange message, searching the tag again on each press.
 */
using UnityEngine;

public class SomeInputs : MonoBehaviour {

	public GameObject[] Mobs;
		
	void Start ()
	{
		
		Mobs = GameObject.FindGameObjectsWithTag("Mob");
	}
	

	void Update ()
	{
		if (Input.anyKeyDown)
		{
			// inputString holds every character typed since the last frame, so several can be
			// logged at once.
			foreach (char c in Input.inputString) {
				Debug.Log(c);
			}

		}
		// Only one order is sent per frame; the chain checks Z, S, D and then Q.
		if (Input.GetKeyDown (KeyCode.Z))
		{
			Mobs = GameObject.FindGameObjectsWithTag("Mob");
			string order = "Orc go forward";
			foreach(GameObject Mob in Mobs)
			{
				Mob.SendMessage("StateChange", order);
			}
		}
		else if (Input.GetKeyDown (KeyCode.S))
		{
			Mobs = GameObject.FindGameObjectsWithTag("Mob");
			string order = "Orc go back";
			foreach(GameObject Mob in Mobs)
			{
				Mob.SendMessage("StateChange", order);
			}
		}
		else if (Input.GetKeyDown (KeyCode.D))
		{
			Mobs = GameObject.FindGameObjectsWithTag("Mob");
			string order ="Orc go right";
			foreach(GameObject Mob in Mobs)
			{
				Mob.SendMessage("StateChange", order);
			}
		}
		else if (Input.GetKeyDown (KeyCode.Q))
		{
			Mobs = GameObject.FindGameObjectsWithTag("Mob");
			string order ="Orc attack";
			foreach(GameObject Mob in Mobs)
			{
				Mob.SendMessage("StateChange", order);
			}
		}
	}
	void OnGUI () {

	}
	
}
