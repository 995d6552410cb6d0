/*
 * While the mouse is held on this object's collider, pushes its Rigidbody2D toward the mouse each
 * frame with a force equal to the offset, so farther pulls are stronger; the z part is dropped
 * when the Vector3 becomes a Vector2.
 */
using UnityEngine;

public class Draggable : MonoBehaviour {

	public bool trackMouse;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
		if (trackMouse) 
		{
			GetComponent<Rigidbody2D>().AddForce(Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position);
		}
	}

	void OnMouseDown()
	{
		trackMouse = true;
	}

	void OnMouseUp()
	{
		trackMouse = false;
	}

	void OnDrawGizmos ()
	{
		if (trackMouse) 
			Gizmos.DrawLine(transform.position,Camera.main.ScreenToWorldPoint(Input.mousePosition));
	}
}
