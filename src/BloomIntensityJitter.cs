/*
 * Flickers a bloom effect: the loop alternates a random intensity between minValue and maxValue
 * with a return to mediumValue, holding each for a random time between minTime and maxTime
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class BloomIntensityJitter : MonoBehaviour {

	public UnityStandardAssets.ImageEffects.BloomOptimized bloomTarget;
	public float minValue = 1.5f;
	public float mediumValue = 2f;
	public float maxValue = 2.5f;
	public float minTime = 0.1f;
	public float maxTime = 0.2f;
	public bool jittering = true;


	void Start () 
	{
		Jitter();
		StartCoroutine(RandomNumberChanger());
	}
	
	private void Jitter()
	{
		
	bloomTarget.intensity = Random.Range(minValue, maxValue);
	}

	private void JitterLow()
	{
		
		bloomTarget.intensity = Random.Range(minValue, maxValue);
	}
	
	IEnumerator RandomNumberChanger()
	{
		
		// jittering is read only at the top of each cycle, so clearing it lets the current pair of
		// waits finish first.
		while (jittering) 
		{
			yield return new WaitForSeconds(Random.Range(minTime,maxTime));
			Jitter();
			yield return new WaitForSeconds(Random.Range(minTime,maxTime));
			bloomTarget.intensity = mediumValue;
		}
	}
}
