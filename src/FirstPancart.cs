/*
 * Hides a sign on the first Return press by lowering its sprite alpha by speed every frame and
 * copying that colour to the text; the object is destroyed once the text alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstPancart : MonoBehaviour {

	bool disappearing = false;
	public Text _text;
	public SpriteRenderer _renderer;
	public float speed;
	
	// Update is called once per frame
	void Update ()
	{
		if(disappearing)
		{
			if(_text.color.a <= 0)
			{
				Destroy(gameObject);
			}
			else
			{
				_renderer.color = new Color(255 ,255 ,255 ,_renderer.color.a -  speed);
				_text.color = _renderer.color;
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Return))
			{
				disappearing  = true;
			}
		}
	}
}
