/*
 * Caches every Planet-tagged transform at Start; when an asteroid hits the paddle, passes the
 * first planet that is not the paddle's grandparent to the asteroid's SetTarget.
 */
using UnityEngine;

public class MultiplayerPaddle : MonoBehaviour
{

	Transform[] planets;
	
	void Start()
	{
		GameObject[] allPlanets = GameObject.FindGameObjectsWithTag("Planet");
		planets = new Transform[allPlanets.Length];
		for (int i=0; i<allPlanets.Length; i++)
		{
			planets [i] = allPlanets[i].transform;
		}
	}

	/// <summary>
	/// On collision enter 2d
	/// </summary>
	/// <param name="other">Other.</param>
	void OnCollisionEnter2D(Collision2D other)
	{
		switch (other.gameObject.tag) 
		{
			
		case "Astroid":
			AstroidController astroid = other.gameObject.GetComponent<AstroidController>();
			
			if (astroid != null) 
			{
				foreach (Transform t in planets) 
				{
					
					// Relies on the paddle sitting two levels below its own planet; with two
					// planets this picks the other one.
					if (t != transform.parent.parent) 
					{
						astroid.SetTarget(t);
						break;
					}
				}
				
			}
			break;
			
			
			
		}
		
		
	}
}
