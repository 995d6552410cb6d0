/*
 * Runs a scripted tutorial in which each step shows a message and may spawn bodies, show GUI or
 * set the planet's health. Click or Space moves on while canAdvance is true. Steps that wait for
 * an action clear canAdvance and are resumed by OnTriggerEnter2D, when the paddle moves or an
 * asteroid or pickup arrives, or by a blinking coroutine. The first step shows 1.5 s after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


[RequireComponent(typeof(Rigidbody2D))]
public class TutorialController  : MonoBehaviour{
	
	/// <summary>
	/// Index of the next step to run. NextStepInTutorial post-increments it, so it stays one ahead
	/// of the message on screen.
	/// </summary>
	public int tutorialStep = 0;
	int messageIndex = 0;
	float startTime;
	string[] messages = new string[]{
		"Click or press space",
		"Welcome to our game. Let's first start with a little introduction to get you up to speed.",
		"If all went well, you should be able to see a planet in the center of the screen.",
		"You need to defend this planet at all costs.",
		"Why? Because the people on this planet own you a sh*t ton of money. Dead people can't pay you any money you know.",
		"Let's start easy. Try to move your defensive shield to the right with the 'D' key.",
		"Ok, awesome! Now try to move the shield to the left with the 'A' key.",
		"Very good, you're learning quickly I see. The goal is to defend the planet from all the astroids.",
		"Prepare, because here they come!",
		"Very good. During the couse of your play you will also take some damage like this...",
		"As you can see in the upper left corner of the screen, there are some hearts.",
		"These represent how many astroids the planet can still take before blowing up.",
		"In the upper left corner you'll see your score, this will increase by bouncing astroids.",
		"There are also upgrades and downgrades, you can pick these up by letting them collide with the planet.",
		"That is mostly all for now. Good luck!"
	};
	public bool canAdvance = true;
	public float clickDelay = 0.5f;
	public Text announcerText;
	public BoxCollider2D leftCollider, rightCollider;
	public GameObject astroidPrefab, pickupPrefab;
	public GameObject GUIHealth, GUIScore;
	public BasicPlanet planet;
	void Start(){
		
		startTime = Time.time;
		announcerText.gameObject.SetActive(false);
		announcerText.text = string.Empty;
		Invoke("NextStepInTutorial", 1.5f);
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0) ||Input.GetKeyDown(KeyCode.Space)){
			// clickDelay debounces input, and nothing moves on while timeScale is 0.
			if(Time.time - startTime > clickDelay && Time.timeScale > 0){
				NextStepInTutorial();
				startTime = Time.time;
			}
		}
	}

	void NextStepInTutorial(){
		// Blocks clicks and pending Invoke calls alike until a trigger or coroutine sets
		// canAdvance back to true.
		if(canAdvance == false){
			return;
		}

		switch(tutorialStep++){
			case 0:
				ShowMessage(0);
			break;
			case 1:
				ShowMessage(1);
			break;
			case 2:
				ShowMessage(2);
			break;
			case 3:
				ShowMessage(3);
			break;
			case 4:
				ShowMessage(4);
				canAdvance = true;
			break;
			case 5:
				ShowMessage(5);
				// Waits for the paddle: OnTriggerEnter2D moves on when tutorialStep is 6 and the
				// player is more than 5 units right of this object.
				canAdvance = false;
			break;
			case 6:
				ShowMessage(6);
				canAdvance = false;
				break;
			case 7:
				ShowMessage(7);
				canAdvance = true;
				break;
			case 8:
				ShowMessage(8);
				canAdvance = false;
				SpawnAstroid(astroidPrefab, Vector2.up*40);
				break;
			case 9:
				ShowMessage(9);
				canAdvance = true;
				SpawnAstroid(astroidPrefab, Vector2.right*40);
				SpawnAstroid(astroidPrefab, -Vector2.right*40);
				GUIHealth.SetActive(true);
				// The health display and the planet's health both start at 3, so the two asteroids
				// spawned above can show damage.
				GUIHealth.GetComponent<HeartsController>().SetHearts(3);
				planet.Health = 3;
				break;
			case 10:
				canAdvance = false;
				ShowMessage(10);
				// BlinkHearts allows advancing again after five blink cycles of 1 s each.
				StartCoroutine(BlinkHearts());
				break;
			case 11:
				ShowMessage(11);
				canAdvance = true;
				break;
			case 12:
				planet.Health = 3;
				ShowMessage(12);
				canAdvance = false;
				StartCoroutine(BlinkScore());
				break;
			case 13:
				ShowMessage(13);
				canAdvance = false;
				SpawnAstroid(pickupPrefab, Vector2.up*40);
				break;
			case 14:
				ShowMessage(14);
				planet.Health = 3;

				SpawnAstroid(astroidPrefab, Vector2.up*40);
				SpawnAstroid(astroidPrefab, -Vector2.up*40);
				SpawnAstroid(astroidPrefab, Vector2.right*40);
				SpawnAstroid(astroidPrefab, -Vector2.right*40);
				break;
		}
	}


	void ShowMessage( int i){
		if(i > messages.Length)
			return;
		announcerText.gameObject.SetActive(true);
		announcerText.text = messages[i];
	}

	void SpawnAstroid(GameObject touchable, Vector2 pos) {
		
		// Spawns at pos offset from this object and pushes the new body toward it with an impulse
		// of size 20 at level 2. The prefab must carry a Touchable.
		GameObject newAstroid = (GameObject)Instantiate(touchable, transform.position + (Vector3)pos, Quaternion.identity);
		Touchable touch = newAstroid.GetComponent<Touchable>();
		touch.Initialize((transform.position - newAstroid.transform.position).normalized * 20f, 2);
	}

	IEnumerator BlinkHearts(){
		for(int i = 0; i < 5; i++){
			GUIHealth.SetActive(false);
			yield return new WaitForSeconds(0.5f);
			GUIHealth.SetActive(true);
			GUIHealth.GetComponent<HeartsController>().SetHearts(3);
			yield return new WaitForSeconds(0.5f);
		}
		canAdvance = true;
	}
	IEnumerator BlinkScore(){
		for(int i = 0; i < 5; i++){
			GUIScore.SetActive(false);
			yield return new WaitForSeconds(0.5f);
			GUIScore.SetActive(true);
			yield return new WaitForSeconds(0.5f);
		}
		canAdvance = true;
	}
	void OnTriggerEnter2D(Collider2D other){
		switch(other.gameObject.tag){
		case "Player":
			// An x offset beyond 5 units tells a right move from a left one. The tutorialStep
			// checks let each move advance only once, because the step number changes after the
			// first advance.
			if(other.transform.position.x - transform.position.x >5)
			{
				if(tutorialStep == 6)
				{
					canAdvance = true;
					NextStepInTutorial();
				}
			}
			else if(other.transform.position.x - transform.position.x < -5)
			{
				if(tutorialStep == 7)
				{
					canAdvance = true;
					NextStepInTutorial();
				}
			}
			break;
		case "Astroid":
			canAdvance = true;
			// Any asteroid entering the trigger schedules the next step 2 s later; a pickup waits
			// 4 s.
			Invoke("NextStepInTutorial", 2);
			break;
		case "Powerup":
			canAdvance = true;
			Invoke("NextStepInTutorial", 4);
			break;
		}
	}
}
