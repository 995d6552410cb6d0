/*
 * Treats the target Text's starting content as a format string and keeps refilling its {0} slot
 * with a random integer from 2 to 9, at random intervals between minTime and maxTime seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ArbitraryNumberReplacer : MonoBehaviour {

	public Text targetText;
	public bool changing = true;
	string original = string.Empty;
	public float minTime = 0.1f;
	public float maxTime = 1f;

	void Start () 
	{
		original = targetText.text;
		RandomNumberizor();
		StartCoroutine(RandomNumberChanger());
	}

	private void RandomNumberizor()
	{
		targetText.text = string.Format(original, string.Empty + Random.Range(2,10));
	}

	IEnumerator RandomNumberChanger()
	{
		
		// changing is checked only after each wait, so clearing it stops the loop after one more
		// update.
		while (changing) 
		{
			yield return new WaitForSeconds(Random.Range(minTime,maxTime));
			RandomNumberizor();
		}
	}
}
