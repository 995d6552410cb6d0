/*
 * Asset holding one level's waves, which AstroidSpawner plays in array order.
 */
using UnityEngine;

public class DefenseLevel : ScriptableObject {

	public SpawnUnit[] spawnUnits;
}
