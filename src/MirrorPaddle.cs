using UnityEngine;

public class MirrorPaddle : MonoBehaviour {

	// Use this for initialization
	public void Start () {
	
	}
	/// <summary>
	/// Shows the mirror and hides it after timeActive seconds. Each call replaces the pending hide.
	/// </summary>
	public void activateMirror(float timeActive) {
		gameObject.SetActive (true);
		CancelInvoke ("deactivateMirror");
		Invoke ("deactivateMirror", timeActive);				
	}
	public void deactivateMirror() {
		gameObject.SetActive (false);

	}
}
