/*
 * On an asteroid hit, plays a bounce sound, shakes the screen toward the paddle's parent with half
 * a unit of offset, and adds 100 points when a ScoreManager exists.
 */
using UnityEngine;

public class PaddleController : MonoBehaviour 
{

	public AudioSource pongSound;

	void OnCollisionEnter2D(Collision2D other)
	{
		switch (other.gameObject.tag) 
		{

		case "Astroid":
			pongSound.Play();
			ScreenShake.Instance.Shake(.02f,((transform.parent.position - transform.position).normalized * 0.5f));
			if (ScoreManager.Instance)
			{

				ScoreManager.Instance.Score(100);
			}
			break;
		}


	}
}
