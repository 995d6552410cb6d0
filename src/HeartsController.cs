/*
 * Shows health as a row of heart images found among its children, all hidden at Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HeartsController : MonoBehaviour {

	List<Image> heartImages = new List<Image>();

	// Use this for initialization
	void Start ()
	{

		Image[] images = GetComponentsInChildren<Image>();
		foreach (Image i in images)
		{
			i.enabled = false;
			heartImages.Add(i);
		}

	}

	public void SetHearts(int health)
	{
		// Health is capped at the image count, e.g. 7 with 5 images shows 5; zero or negative
		// health shows none.
		int clampedHealth = heartImages.Count;
		if (health <= heartImages.Count)
			clampedHealth = health;

		foreach (Image im in heartImages)
		{
			im.enabled = false;
		}

		for (int i = 0; i <clampedHealth; i++) 
		{
			heartImages[i].enabled = true;

		}

	}
}
