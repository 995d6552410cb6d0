/*
 * Keeps one screen pointer per registered asteroid, placed on a circle around this object in the
 * asteroid's direction. Pointers are pooled: Awake makes five hidden ones, AddAstroid pairs an
 * asteroid with a free one or creates a new one, and RemoveAstroid hides the pointer and drops the
 * pair. Update repositions each paired pointer every frame, and Instance finds or creates the
 * manager lazily.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OffscreenPointerManager : MonoBehaviour 
{
	private static OffscreenPointerManager _instance;

	[Tooltip("Radius where the pointers are spawned")]
	public int radius;

	public GameObject targetPointerPrefab;
	public List<GameObject> targetPointers = new List<GameObject>();
	public Dictionary<GameObject, GameObject> targetAstroidRelation = new Dictionary<GameObject, GameObject>();

	public static OffscreenPointerManager Instance
	{
		get 
		{
			if (_instance == null) 
			{
				_instance = FindObjectOfType<OffscreenPointerManager>();
				if (_instance == null) {
					// Falls back to a new GameObject carrying the component when none exists in
					// the scene.
					GameObject go = new GameObject("OffscreenPointerManager", typeof(OffscreenPointerManager));
					_instance = go.GetComponent<OffscreenPointerManager>();
				}
			}
			return _instance;
		}

	}

	void Awake()
	{
		for (int i = 0; i < 5; i++) 
		{
			
			GameObject newPointer = Instantiate(targetPointerPrefab);
			newPointer.transform.SetParent(this.gameObject.transform, false);
			newPointer.SetActive(false);
			targetPointers.Add(newPointer);
		}
	}

	void Update () 
	{
		for (int i = 0; i < targetPointers.Count; i++) 
		{
			GameObject pointer = targetPointers[i];

			GameObject target;
			// Pointers with no pair, or whose asteroid has been destroyed, keep their last
			// position.
			if (targetAstroidRelation.TryGetValue(pointer, out target) && target != null)
			{
				Vector3 dirVector = target.transform.position - this.transform.position;

				dirVector.z = 0; //Doesn't maatter
				// Only the direction is kept; the pointer sits radius units from the manager along
				// it, on the xy plane.
				dirVector = dirVector.normalized * radius;

				Vector2 screenpoint =  RectTransformUtility.WorldToScreenPoint(null,dirVector);
						
				pointer.transform.position = new Vector3(screenpoint.x,screenpoint.y,0);

			}
					


		}
	}
	/// <summary>
	/// Adds a target to the target pointer dictionary. When there aren't enough pointers in the existing pool, it will create new ones.
	/// </summary>
	/// <param name="astroid">The target astroid.</param>
	public void AddAstroid(GameObject astroid)
	{
		
		// Example: with 5 pooled pointers and 5 pairs, adding a sixth asteroid gives 5 < 6, so a
		// new pointer is made and paired directly; otherwise the first inactive pointer is reused.
		if (targetPointers.Count < targetAstroidRelation.Count + 1)
		{
			GameObject newPointer = Instantiate(targetPointerPrefab);
			newPointer.transform.SetParent(this.gameObject.transform, false);
			targetPointers.Add(newPointer);
			targetAstroidRelation.Add(newPointer,astroid);
		} 
		else 
		{
			foreach(GameObject pointer in targetPointers)
			{
				// A pooled pointer counts as free when inactive, which RemoveAstroid ensures by
				// deactivating it before unpairing.
				if (!pointer.activeInHierarchy) 
				{
					pointer.SetActive(true);
					targetAstroidRelation.Add(pointer,astroid);
					break;
				}
			}
		}
	

	}
	/// <summary>
	/// Removes the astroid's indicator.
	/// </summary>
	/// <param name="astroid">Astroid.</param>
	public void RemoveAstroid(GameObject astroid)
	{

		GameObject removeIndicatorFromDict = null;

		// Linear search by value, since the dictionary is keyed by pointer, not by asteroid.
		foreach(GameObject key in targetAstroidRelation.Keys)
		{
			GameObject trackedAstroid;
			targetAstroidRelation.TryGetValue(key,out trackedAstroid);
			if (trackedAstroid != null && trackedAstroid == astroid) 
			{
				if(key)
				{
					key.SetActive(false);
				}
				removeIndicatorFromDict = key;
				// The break comes before removal because changing the dictionary while enumerating
				// its keys would throw.
				break;
			}

		}

		if (removeIndicatorFromDict != null)
			{
				targetAstroidRelation.Remove(removeIndicatorFromDict);
		}
		else 
		{
			// Reached when the asteroid was never paired or was already removed.
			print("Could not destroy pointer astroid relation");
		}
	}


}
