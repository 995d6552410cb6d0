/*
 * Pans the camera when the mouse nears a window edge and moves it along z with the scroll wheel,
 * easing the real position toward a target each frame.
 */
using UnityEngine;

public class CameraContoller : MonoBehaviour 
{
	Vector3 target;
	public int panAreaOffset = 100;
	public int panSpeed = 5;
	public int zoomSpeed = 5;
	public float smoothness = 0.2f;

	void Start () 
	{
	    target = transform.position;
	}
	
	void Update () 
	{
	    
		Vector3 mp = Input.mousePosition;
		//Do not process when outside window
		if (mp.x < 0 || mp.x > Camera.main.pixelWidth ||
		    mp.y < 0 || mp.y > Camera.main.pixelHeight)
			return;

		// The edge band is panAreaOffset pixels wide; e.g. with 100, a mouse x of 50 pans left by
		// panSpeed units every frame.
		if(Input.mousePosition.x - panAreaOffset < 0)
		{
			target -= Vector3.right * panSpeed;
		}
		else if(Input.mousePosition.x + panAreaOffset > Camera.main.pixelWidth)
		{
			target += Vector3.right * panSpeed;
		}
		if(Input.mousePosition.y - panAreaOffset < 0)
		{
			target -= Vector3.up * panSpeed;
		}
		else if(Input.mousePosition.y + panAreaOffset > Camera.main.pixelHeight)
		{
			target += Vector3.up * panSpeed;
		}
		//Scroll
		target += Vector3.forward * Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;

		// Eases toward the target by a fixed fraction per frame, so the glide speed depends on
		// frame rate.
		transform.position = Vector3.Slerp(transform.position, target, smoothness);
	}
}
