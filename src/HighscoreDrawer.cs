/*
 * Lists the best saved scores for a mode: it clears old panels tagged Score Panel, reads scores
 * from PlayerPrefs, sorts them high to low and creates one scoreItem under scoreList for each of
 * the top amount.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HighscoreDrawer : MonoBehaviour 
{
	[Tooltip("The parent of the score item")]
	public Transform scoreList;
	[Tooltip("The item to replicate")]
	public GameObject scoreItem;
	[Tooltip("The default maximum amount of scores to draw")]
	public int defaultAmount = 5;

	void Start () 
	{
	    
		DrawScores(defaultAmount, "defense");
	}

	public void DrawScores (int amount = 5, string mode = "defense")
	{
		GameObject[] scorePanels = GameObject.FindGameObjectsWithTag("Score Panel");
		foreach (GameObject sp in scorePanels)
		{
			Destroy(sp);
		}

		int[] scores = GetAllScores(mode);
		// Sort then Reverse gives descending order, e.g. 300, 100, 500 becomes 500, 300, 100.
		Array.Sort(scores);

		Array.Reverse(scores);



		if (scores.Length < amount)
			amount = scores.Length;

		for (int i = 0; i < amount; i++)
		{
			
			GameObject cur = Instantiate(scoreItem);
			cur.GetComponent<RectTransform>().SetParent(scoreList,false);

			cur.GetComponentInChildren<Text>().text = "Score:\t" + scores[i] + "\nMode:\t" + mode;

		}


	}

	public void DrawScores (string mode = "")
	{
		DrawScores(defaultAmount,mode);
	}

	int[] GetAllScores(string mode = "defense")
	{
		List<int> lijstje = new List<int>();

		int curId = 0;
		// Keys are mode + "_score_" + index; reading stops at the first index whose value is not
		// positive, which includes a missing key since GetInt returns 0 for it, so a gap ends the
		// list.
		int curScore = PlayerPrefs.GetInt( mode + "_score_" + curId);
		while ( curScore > 0 ) 
		{
			lijstje.Add(curScore);
			curId++;
			curScore = PlayerPrefs.GetInt(mode + "_score_" + curId);
		}
		return lijstje.ToArray();
	}
}
