/*
 * Counts the scene's mobs by INTtype (0 tikis, 1 shamans, 2 champions) into three labels. Once all
 * three counts are zero, it shows a lose message and then reloads the current level. Start hides
 * the label of any absent type. ChangeUI, which MobScript calls when a unit finishes dying,
 * recounts and rewrites every label.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIManager : MonoBehaviour
{
	public Text TikisUI;
	public Text MonstersUI;
	public Text BlackKnightUI;
	int TikisNb;
	int MonstersNb;
	int BlackKnightNb;
	public Text YOULOSE;

	GameObject[] mobs;
	/// <summary>
	/// Seconds between showing the lose text and reloading the level.
	/// </summary>
	float TimeToDeath = 1.5f;
	// Use this for initialization
	void Start ()
	{
		YOULOSE.enabled = false;
		mobs = GameObject.FindGameObjectsWithTag("Mob");
		foreach(GameObject mob in mobs)
		{
			if(mob.GetComponent<MobScript>().INTtype == 0)
			{
				TikisNb++;
			}
			if(mob.GetComponent<MobScript>().INTtype == 1)
			{
				MonstersNb++;
			}
			if(mob.GetComponent<MobScript>().INTtype == 2)
			{
				BlackKnightNb++;
			}
		}
		if(TikisNb == 0)
		{
			TikisUI.enabled = false;
		}
		else
		{
			TikisUI.text = "Tikis x " + TikisNb;
		}
		if(MonstersNb == 0)
		{
			MonstersUI.enabled = false;
		}
		else
		{
			MonstersUI.text = "Shamans x " + MonstersNb;
		}
		if(BlackKnightNb == 0)
		{
			BlackKnightUI.enabled = false;
		}
		else
		{
			BlackKnightUI.text = "Champions x " + BlackKnightNb;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(TikisNb == 0 && MonstersNb == 0 && BlackKnightNb == 0)
		{
			YOULOSE.enabled = true;
			// Checked before the decrement, so the reload comes on the first frame after the
			// countdown has reached zero or below.
			if(TimeToDeath <= 0)
			{
				Application.LoadLevel(Application.loadedLevel);
			}
			TimeToDeath -= Time.deltaTime;
		}
	}

	public  void ChangeUI()
	{
		BlackKnightNb = 0;
		MonstersNb = 0;
		TikisNb = 0;
		mobs = GameObject.FindGameObjectsWithTag("Mob");
		foreach(GameObject mob in mobs)
		{
			if(mob.GetComponent<MobScript>().INTtype == 0)
			{
				TikisNb++;
			}
			if(mob.GetComponent<MobScript>().INTtype == 1)
			{
				MonstersNb++;
			}
			if(mob.GetComponent<MobScript>().INTtype == 2)
			{
				BlackKnightNb++;
			}
		}
		// A label hidden in Start stays hidden; only its text changes here.
		TikisUI.text = "Tikis x " + TikisNb;
		MonstersUI.text = "Shamans x " + MonstersNb;
		BlackKnightUI.text = "Champions x " + BlackKnightNb;
	}
}
