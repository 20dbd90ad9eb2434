using UnityEngine;

public class Menu : MonoBehaviour {

	//Pourcentage Offset
	[Range(0f, 1f)]
	public float offset;
	//Pourcentage Buttons
	[Range(0f, 1f)]
	public float buttonWidth;
	//Pourcentage Espacement
	[Range(0f, 1f)]
	public float espacement;
	//NbBoutons
	public int nombreBoutons;
	
	void OnGUI() {
		
		int width = Screen.width;
		int height = Screen.height;
		
		// Offset and spacing are fractions of screen height, button width a fraction of screen
		// width.
		int offset_px = Mathf.FloorToInt(offset * height);
		int buttonWidth_px = Mathf.FloorToInt(buttonWidth * width);
		int espacement_px = Mathf.FloorToInt(espacement * height);
		
		int totalButtonsHeight_px = Screen.height - 2 * offset_px- nombreBoutons*espacement_px;
		// One extra slot is reserved for the title box, so nombreBoutons + 1 boxes share the
		// height.
		// Example: height 600, offset 50 px, 3 buttons, spacing 20 px gives (600-100-60)/4 = 110
		// px each.
		int buttonHeight_px = totalButtonsHeight_px / (nombreBoutons+1);

		GUI.Box(new Rect((width - buttonWidth_px) / 2, offset_px, buttonWidth_px, buttonHeight_px), "Real Tiki's Strategie");
		
		
		for (int i = 1; i <= nombreBoutons; i++)
		{
			if (GUI.Button(new Rect((width - buttonWidth_px) / 2, offset_px + i*(buttonHeight_px+espacement_px), buttonWidth_px, buttonHeight_px), "Go Level " + i))
			{
				// Button i loads scene index i, so levels must sit at indexes 1 to nombreBoutons
				// in the build.
				Application.LoadLevel(i);
			}
		}
	}
}
