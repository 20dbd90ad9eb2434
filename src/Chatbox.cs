/*
 * Collects typed letters into a one-line order and shows it in a box at the bottom of the screen.
 * On Return it sends the order to every object tagged Mob as a StateChange message. Receivers that
 * accept it set OrderWork during that synchronous broadcast, which picks the success or fail
 * sound. The sent text becomes lastMessage, which drifts upward until the next send, and Up Arrow
 * recalls it.
 */
using UnityEngine;

public class Chatbox : MonoBehaviour
{
	string lastMessage = string.Empty;
	[HideInInspector]
	public string currentMessage = string.Empty;
	public int height;
	int moving = 0;
	public int offset;
	GameObject[] Mobs;
	public int timerDuration;
	int timer = 0;
	/// <summary>
	/// Letters added whose keys have stayed down since; another letter typed in between does not
	/// make them new again.
	/// </summary>
	string heldLetters = string.Empty;
	public bool OrderWork;
	public GUIText referenceGuiText;

	// Use this for initialization
	void Start ()
	{
		Mobs = GameObject.FindGameObjectsWithTag("Mob");
	}

	void FixedUpdate ()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.LoadLevel("Menu");
		}
		// Counts down once per physics step and keeps going below zero; addKey accepts a repeat
		// only once it is negative. With timerDuration 10, a held letter is typed again 11 steps
		// later.
		timer--;
		// Each char is cast to its key code, since KeyCode values for lowercase letters and space
		// equal their character codes ('a' is 97, KeyCode.A). The loop walks the string as it was,
		// so reassigning heldLetters inside it does not disturb the walk.
		foreach (char letter in heldLetters)
		{
			if (!Input.GetKey((KeyCode)letter))
			{
				heldLetters = heldLetters.Replace(letter.ToString(), string.Empty);
			}
		}

		if(Input.GetKey(KeyCode.Return) && currentMessage != string.Empty)
		{
			// Cleared first so that only a receiver accepting this message, inside the SendMessage
			// calls below, can turn it true.
			OrderWork = false;
			Mobs = GameObject.FindGameObjectsWithTag("Mob");
			foreach(GameObject Mob in Mobs)
			{
				Mob.SendMessage("StateChange", currentMessage);
			}

			if (OrderWork == true)
			{
			FMOD_StudioSystem.instance.PlayOneShot ("event:/Ordre", Camera.main.transform.position);
			}
			else
			{
			FMOD_StudioSystem.instance.PlayOneShot ("event:/Fail", Camera.main.transform.position);
			}
			OrderWork = false;
			lastMessage = currentMessage;
			moving = 0;
			currentMessage = string.Empty;
		}
		else if(Input.GetKeyDown(KeyCode.Backspace) && currentMessage.Length > 0)
		{
			currentMessage = currentMessage.Substring(0, currentMessage.Length-1);
		}
		else if (Input.GetKey (KeyCode.Space)) {
			addKey (" ");	
	}

		else if (Input.GetKey (KeyCode.A)) {
			addKey ("a");	
		}
		else if (Input.GetKey (KeyCode.B)) {
			addKey ("b");	
		}
		else if (Input.GetKey (KeyCode.C)) {
			addKey ("c");	
		}
		else if (Input.GetKey (KeyCode.D)) {
			addKey ("d");	
		}
		else if (Input.GetKey (KeyCode.E)) {
			addKey ("e");	
		}
		else if (Input.GetKey (KeyCode.F)) {
			addKey ("f");	
		}
		else if ( Input.GetKey (KeyCode.G)) {
			addKey ("g");	
		}
		else if (Input.GetKey (KeyCode.H)) {
			addKey ("h");	
		}
		else if (Input.GetKey (KeyCode.I)) {
			addKey ("i");	
		}
		else if (Input.GetKey (KeyCode.J)) {
			addKey ("j");	
		}
		else if (Input.GetKey (KeyCode.K)) {
			addKey ("k");	
		}
		else if (Input.GetKey (KeyCode.L)) {
			addKey ("l");	
		}
		else if (Input.GetKey (KeyCode.M)) {
			addKey ("m");	
		}
		else if (Input.GetKey (KeyCode.N)) {
			addKey ("n");	
		}
		else if (Input.GetKey (KeyCode.O)) {
			addKey ("o");	
		}
		else if (Input.GetKey (KeyCode.P)) {
			addKey ("p");	
		}
		else if ( Input.GetKey (KeyCode.Q)) {
			addKey ("q");	
		}
		else if (Input.GetKey (KeyCode.R)) {
			addKey ("r");	
		}
		else if (Input.GetKey (KeyCode.S)) {
			addKey ("s");	
		}
		else if (Input.GetKey (KeyCode.T)) {
			addKey ("t");	
		}
		else if (Input.GetKey (KeyCode.U)) {
			addKey ("u");	
		}
		else if (Input.GetKey (KeyCode.V)) {
			addKey ("v");	
		}
		else if (Input.GetKey (KeyCode.W)) {
			addKey ("w");	
		}
		else if (Input.GetKey (KeyCode.X)) 
		{
			addKey ("x");	
		}
		else if (Input.GetKey (KeyCode.Y)) {
			addKey ("y");	
		}
		else if (Input.GetKey (KeyCode.Z)) {
			addKey ("z");	
		}
		else if (Input.GetKey (KeyCode.UpArrow)) {
			currentMessage = lastMessage;	
		}
	}

	void OnGUI()
	{
		GUI.Box (new Rect (offset, Screen.height-offset-height, Screen.width-(2*offset), height), currentMessage);	
		// Grows by one on every OnGUI call, which can happen more than once per frame. GUI y grows
		// downward, so subtracting it makes the echo rise.
		moving++;
		GUI.Box (new Rect (Screen.width/2, Screen.height-offset-height-moving , Screen.width-(2*offset), height), lastMessage, GUIStyle.none);
	}

	void addKey(string letter)
	{
		string derniereChaine = string.Empty;
		if (currentMessage.Length > 0) {
			derniereChaine = currentMessage.Substring(currentMessage.Length-1, 1);	
		}
		// A repeated or still held letter is only accepted once the timer has run out; a different
		// letter is accepted at once and restarts the timer.
		if((letter != derniereChaine && !heldLetters.Contains(letter)) || timer < 0)
		{
			currentMessage += letter;
			timer = timerDuration;
			// Moves the letter to the end of heldLetters, so each letter appears there only once.
			heldLetters = heldLetters.Replace(letter, string.Empty) + letter;
		}
	}
}
