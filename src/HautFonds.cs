/*
 * Cycles a sprite through four states. State 0 waits timeIn steps with alpha 0 and the collider
 * on. State 1 fades in by speedChanging per step up to maxAlpha, with the collider off and
 * walkable true. State 2 waits timeOut steps. State 3 fades out to zero, then returns to 0 with
 * the collider back on. It starts in state 2 with half of timeOut left, so the first fade-out
 * comes early.
 */
using UnityEngine;

public class HautFonds : MonoBehaviour
{
	SpriteRenderer _renderer;
	public bool walkable;
	public int timeIn;
	public int timeOut;
	public float speedChanging;
	public float maxAlpha;
	int state;
	int timer;
	
	void Start ()
	{
		_renderer = GetComponent<SpriteRenderer>();
		state = 2;
		timer = timeOut/2;
	}

	void FixedUpdate ()
	{
		if(timer <= 0)
		{
			if(state == 0)
			{
				state = 1;
				walkable = true;
				GetComponent<BoxCollider>().enabled = false;
			}
			if(state == 2)
			{
				state = 3;
			}
		}
		if(state == 0 || state == 2)
			timer--;
		
		if(state == 1)
		{
			if(_renderer.color.a >= maxAlpha)
			{
				_renderer.color = new Color(255f ,255f ,255f ,maxAlpha);
				state = 2;
				timer = timeOut;
			}
			else
			{
				_renderer.color = new Color(255f ,255f ,255f ,_renderer.color.a + speedChanging);
			}
		}
		if(state ==3 )
		{
			if(_renderer.color.a <= 0f)
			{
				_renderer.color = new Color(255f ,255f ,255f ,0f);
				state = 0;
				walkable = false;
				GetComponent<BoxCollider>().enabled = true;
				timer = timeIn;
			}
			else
			{
				_renderer.color = new Color(255f ,255f ,255f ,_renderer.color.a - speedChanging);
			}
		}
	
	}
}
