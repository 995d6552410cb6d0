/*
 * Holds the chosen game mode and the multiplayer flag, and turns them into a scene name to load.
 * The defense, versus and endless properties act as one choice: setting any of them clears the
 * other two flags and sets currentGameMode, which LoadSelectedLevel later reads. One instance is
 * published through the static Instance field.
 */
using UnityEngine;

public class ApplicationManager : MonoBehaviour {

	public enum gameMode 
	{
		versus, defense, endless		
	}
	public gameMode currentGameMode;
	public static ApplicationManager Instance;


	#region public values
	bool _defense;
	/// <summary>
	/// Assigning false still makes defense the current mode and clears the other two flags; versus
	/// and endless behave the same way.
	/// </summary>
	public bool defense 
	{
		get 
		{ 
			return _defense; 
		}
		set 
		{ 
			_defense = value; 
			_versus = false; 
			_endless = false;
			currentGameMode = gameMode.defense;
		}
	}
	bool _versus;
	public bool versus 
	{
		get 
		{ 
			return _versus; 
		}
		set
		{ 
			_versus = value; 
			_endless = false; 
			_defense = false;
			currentGameMode = gameMode.versus;
		}
	}
	
	bool _endless;
	public bool endless 
	{
		get 
		{ 
			return _endless; 
		}
		set 
		{ 
			_endless = value; 
			_versus = false; 
			_defense = false;
			currentGameMode = gameMode.endless;
		}
	}
	bool _multiplayer;
	public bool multiplayer 
	{
		get 
		{ 
			return _multiplayer; 
		}
		set 
		{ 
			_multiplayer = value; 
		}
	}
	#endregion
	void Start () 
	{

		// The first manager to run Start becomes Instance; a later one logs an error and removes
		// only this component, leaving its GameObject in place.
		if (Instance == null)
			Instance = this;
		
		else if (Instance != this) {
			Debug.LogError("Two application managers in scene, can only be one!");
			Destroy(this);
		}

	}

	public void LoadSelectedLevel()
	{
		// The scene name is the mode name plus an optional suffix, e.g. endless with multiplayer
		// set gives "endless_mode_2p"; "main" is kept only if currentGameMode matches no case.
		string gotolevel = "main";
		switch (currentGameMode)
		{

		case gameMode.defense:
			gotolevel = "defense_mode";
			break;
		case gameMode.endless:
			gotolevel = "endless_mode";
			break;
		case gameMode.versus:
			gotolevel = "versus_mode";
			break;
		}

		if (multiplayer)
		{
			gotolevel += "_2p";
		}
		Application.LoadLevel(gotolevel);
	}
	
	public void LoadLevel(string level)
	{
		Application.LoadLevel(level);
	}
	
	public void Quit()
	{
		Application.Quit();
	}

}
