/*
 * Pans the camera against mouse motion while the left button is held, and steps its orthographic
 * size by zoomSpeed per scroll tick. Bounds are checked before each step, so with size 9.5,
 * zoomSpeed 1 and zoomMax 10, one tick reaches 10.5.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour {
	public float moveSpeed;
	public float zoomSpeed;
	public float zoomMin;
	public float zoomMax;
	
	void Update()
	{
		if (Input.GetMouseButton(0))
		{
			transform.Translate(-Input.GetAxisRaw("Mouse X") * moveSpeed,  -Input.GetAxisRaw("Mouse Y") * moveSpeed, 0);
		}
		
		
		
		if (Input.GetAxis("Mouse ScrollWheel") < 0 && camera.orthographicSize < zoomMax)
		{
			camera.orthographicSize += zoomSpeed;
		}
		
		else if(Input.GetAxis("Mouse ScrollWheel") > 0 && camera.orthographicSize > zoomMin)
		{
			camera.orthographicSize -= zoomSpeed;
			
		}
	}
}
