/*
 * Spins the object each frame around one local axis chosen in the Inspector.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour {
	public enum rotationAxis { x, y, z }

	[Tooltip("The axis to rotate around")]
	public rotationAxis axis;
	[Tooltip("The rotation speed")]
	public float speed;

	// Update is called once per frame
	void Update () {
		Vector3 axisVector = Vector3.zero;
		switch(axis){
		case rotationAxis.x:
			axisVector = Vector3.right;
			break;
		case rotationAxis.y:
			axisVector = Vector3.up;
			break;
		case rotationAxis.z:
			axisVector = Vector3.forward;
			break;
		}
		// Scaling by Time.deltaTime makes speed a rate in degrees per second.
		this.transform.Rotate(axisVector * this.speed * Time.deltaTime);
	}
}
