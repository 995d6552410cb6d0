using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public GameObject pauseMenu;
	bool isPause;

	// Update is called once per frame
	void Update () {
	    
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			// Escape toggles the state, and PauseGame or ResumeGame then set the flag again
			// themselves.
			isPause = !isPause;

			if (isPause)
			{
				PauseGame();
			}

			else
			{
				ResumeGame();
			}
		}
	}

	/// <summary>
	/// Sets the time scale of the game back to normal and disables the pause menu
	/// </summary>
	public void ResumeGame()
	{
		isPause = false;
		Time.timeScale = 1f;
		pauseMenu.SetActive(isPause);
	}

	/// <summary>
	/// Pauses the game and enables the paused menu
	/// </summary>
	public void PauseGame()
	{
		isPause = true;
		Time.timeScale = 0;
		pauseMenu.SetActive(isPause);
	}

	/// <summary>
	/// Losing focus always pauses. Regaining focus does not resume, so the player must resume from
	/// the menu or with Escape.
	/// </summary>
	void OnApplicationFocus(bool focusStatus) 
	{
		if (!focusStatus)
		{
			PauseGame();
		}
	}
}
