/*
 * Plays the Animator state PushScanline at random intervals between minFrequency and maxFrequency
 * seconds while Automatic is true; each play schedules the next.
 */
using UnityEngine;

public class WaveContoller : MonoBehaviour {

  Animator animator;

	 [SerializeField]
	private bool _automatic = true;
	public bool Automatic{
		get{
			return this._automatic;
		}
		set{
			// Turning Automatic on schedules a play. Turning it off still lets the pending call
			// play once, and the chain stops there.
			if(value)
				Invoke("PushScanline", Random.Range(minFrequency, maxFrequency));
			this._automatic = value;
		}
	}
	public float minFrequency = 5;
	public float maxFrequency = 10;

	// Use this for initialization
	void Start () {
	    animator = GetComponent<Animator>();
		if(this.Automatic)
			Invoke("PushScanline", Random.Range(minFrequency, maxFrequency));
	}

	void PushScanline(){
		animator.Play("PushScanline");
		if( this.Automatic)
			Invoke("PushScanline", Random.Range(minFrequency, maxFrequency));
	}
}
