/*
 * Spawns asteroids and power-ups on a circle around the world origin and pushes them toward the
 * center. With randomSpawn on or no levels set, SpawnAstroid reschedules itself with Invoke at a
 * shrinking interval; otherwise RunLevels plays each DefenseLevel's waves in order, announcing
 * each level, and hands off to the ScoreManager when all are done. Both paths end in Spawn, which
 * positions the object and calls its Initialize.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AstroidSpawner : MonoBehaviour
{
	public GameObject astroid;
	public GameObject powerup;
	public Text announceText;

	public DefenseLevel[] levels;
	public int currentLevel = 0;
	Coroutine currentCoroutine;

	public float powerupChance = 0.1f;
	public float spawnDistance = 100;
	public float spawnFrequency = 10;

	public bool randomSpawn = true;

	void Start()
	{
		if (levels.Length == 0 || randomSpawn)
		{
			// The first asteroid comes after half the starting interval, e.g. 5 seconds for the
			// default 10.
			Invoke("SpawnAstroid",spawnFrequency * 0.5f);
		}
		else 
		{
			currentCoroutine = StartCoroutine(RunLevels());	
		}

	}

	IEnumerator ShowLevelMessage(int levelId)
	{
		announceText.text = "Level " + (levelId + 1);
		announceText.CrossFadeAlpha(0,0,true);
		announceText.CrossFadeAlpha(1,0.5f,true);
		yield return new WaitForSeconds(1);
		announceText.CrossFadeAlpha(0,0.5f,true);
	}
	
	/// <summary>
	/// Each level recurses into the next after its last wave, so currentLevel counts cleared levels
	/// and is what the planet reports on game over.
	/// </summary>
	IEnumerator RunLevels()
	{
		if (currentLevel < levels.Length) {

			StartCoroutine(ShowLevelMessage(currentLevel));

			for (int waveNum = 0; waveNum < levels[currentLevel].spawnUnits.Length; waveNum ++) 
			{
				SpawnUnit wave = levels[currentLevel].spawnUnits[waveNum];
				// Waves are timed relative to the previous wave, not to the level start.
				yield return new WaitForSeconds(wave.timeSincePrevious);
				Spawn(wave);
			}

			currentLevel ++;
			yield return StartCoroutine(RunLevels());
		} 
		else 
		{
			End();
		}


	}

	void End()
	{
		ScoreManager.Instance.StartCoroutine(ScoreManager.Instance.EndLevel());
	}

	void Spawn(SpawnUnit unit)
	{
			
			Touchable astro = Instantiate(unit.spawnable);

			float rad = Mathf.Deg2Rad * unit.angle;
			// The angle is in degrees from the +x axis; e.g. 90 degrees with distance 100 gives
			// (0, 100).
			Vector2 point = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * unit.distanceToCenter;
			astro.transform.position = point;
			astro.transform.rotation = Quaternion.Euler(0,0,UnityEngine.Random.Range(0f,360f));
			// The force is rotated by the same angle, so the default (-30, 0) points back at the
			// center: at 90 degrees it becomes (0, -30).
			Vector2 asteroidForce = Quaternion.Euler(0,0,unit.angle) * unit.relative2AngleForce;
			astro.Initialize(asteroidForce, unit.spawnableLevel);

	}

	public void SpawnAstroid()
	{

		SpawnUnit astro = new SpawnUnit();
		astro.angle = UnityEngine.Random.Range(0,360);
		astro.distanceToCenter = spawnDistance;
		astro.spawnable = astroid.GetComponent<AstroidController>();
		astro.spawnableLevel = 3;
		astro.relative2AngleForce = new Vector2 (-30,0);
		Spawn(astro);
		// The interval drops 0.25 per spawn down to 0.5; from 10 it reaches the floor after 38
		// spawns.
		spawnFrequency -= 0.25f;

		if (spawnFrequency < 0.5f)
			spawnFrequency = 0.5f;

		Invoke("SpawnAstroid", spawnFrequency);

		float rand =  UnityEngine.Random.Range(0f,1f);
		// Power-up odds grow with the live asteroid count: with chance 0.1 and 4 asteroids the
		// test is rand < 0.4, and from 10 asteroids on a power-up always spawns.
		if (rand < powerupChance * GameObject.FindGameObjectsWithTag("Astroid").Length) {
			SpawnPickup();
		}
	}

	public void SpawnPickup()
	{
		SpawnUnit pickup = new SpawnUnit();
		pickup.angle = UnityEngine.Random.Range(0,360);
		pickup.distanceToCenter = spawnDistance;
		pickup.spawnable = powerup.GetComponent<PowerupHandler>();
		pickup.spawnableLevel = 3;
		pickup.relative2AngleForce = new Vector2 (-30,0);
		Spawn(pickup);
	}


	public void OnDrawGizmos()
	{

		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, spawnDistance);
	}
}

/// <summary>
/// One spawn instruction, serializable so waves can be edited inside DefenseLevel assets;
/// spawnableLevel is passed to Initialize.
/// </summary>
[Serializable]
	public class SpawnUnit 
	{
		public float angle;
		public float distanceToCenter = 60;
		public Vector2 relative2AngleForce = Vector3.zero;
		public float timeSincePrevious;
		public Touchable spawnable;
		public int spawnableLevel = 3;
	}
