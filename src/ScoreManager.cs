/*
 * Keeps the score, the combo multiplier and a highscore per mode, updates optional UI texts, and
 * ends a level by loading the menu scene. Score is the entry point for points: it sets the
 * multiplier from the time since lastHit and writes through CurrentScore, whose setter stores a
 * new highscore in PlayerPrefs at once. EndLevel and GameOver are coroutines and must be started
 * with StartCoroutine. GameOver also appends the score to a per-mode list in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {
    // Singleton
    private static ScoreManager _instance;
    public static ScoreManager Instance
    {
        get
        {
            // Created on first access when no instance exists. The new object has no UI
            // references, so every display step is skipped.
            if (_instance == null)
            {
                // Instance is null, create a new game object and attach the script to it
                _instance = new GameObject("ScoreManager").AddComponent<ScoreManager>();
            }
            return _instance;
        }
    }

    // Score control
    private int _score;
    private bool _beatHighscore;
    public int CurrentScore
    {
        get
        {
            return _score;
        }
        set
        {
            _score = value;
            // Once set, _beatHighscore stays true for this instance, even if the score later
            // drops.
            if(_score > Highscore)
            {
                Highscore = value;
                _beatHighscore = true;
            }
        }
    }

    // Mode
    public string mode = "defense";
    public int Highscore {
        // Keyed by mode, so the default mode reads "defense_highscore"; a missing key reads 0.
        get { return PlayerPrefs.GetInt(mode + "_highscore", 0); }
        private set { PlayerPrefs.SetInt(mode + "_highscore", value); }
    }

    // Combo control
    public float comboTimeout = 5f;
    public int comboMultiplier = 1;
    /// <summary>
    /// Starts far in the past, so the first Score call falls outside the combo window and gets
    /// multiplier 1.
    /// </summary>
    public float lastHit = -100f;

    // Interface
    public Text announceText;
    public Text multiplierText;
    public Text scoreText;
    public GameObject highscorePanel;


    // Methods
    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Debug.LogWarning("Second ScoreManager created, deleting this script!");
            // Removes only this component and leaves its GameObject in place.
            Destroy(this);
        }
    }

    void Start()
    {
        
    }

    public bool IsHighscore()
    {
        // CurrentScore already updates Highscore, so a new record is remembered when it is beaten.
        return _beatHighscore;
    }

    public IEnumerator EndLevel()
    {

        // Show highscore
        if(announceText)
        {
            if (IsHighscore())
            {
                announceText.text = "New Highscore: " + CurrentScore;
            }
            else
            {
                announceText.text = "Great! Score: " + CurrentScore + " - Highscore: " + Highscore;
            }
            // Alpha is set to 0 at once and then faded to 1 over 0.5 s. The text holds for 4 s and
            // fades out before the 2 s wait and the scene change.
            announceText.CrossFadeAlpha(0, 0.0f, true);
            announceText.CrossFadeAlpha(1, 0.5f, true);
            yield return new WaitForSeconds(4);
            announceText.CrossFadeAlpha(0, 0.5f, true);
        }
        yield return new WaitForSeconds(2f);

        // Go back to title menu
        Application.LoadLevel("menu");
    }

    public IEnumerator GameOver(int levelId)
    {
        // Save score, before ending game
        SaveScore();

        if(highscorePanel)
        {
            highscorePanel.SetActive(true);
        }

        // Show game over
        if (announceText)
        {
            // levelId is shown plus one, so level 0 reads as level 1.
            announceText.text = "Game Over, you reached level " + (levelId + 1);
            announceText.CrossFadeAlpha(0, 0.0f, true);
            announceText.CrossFadeAlpha(1, 0.5f, true);
            yield return new WaitForSeconds(4);
            announceText.CrossFadeAlpha(0, 0.5f, true);
        }
        yield return new WaitForSeconds(2f);

        // Go back to title menu
        Application.LoadLevel("menu");
    }

    /// <summary>
    /// Score points
    /// </summary>
    public void Score(int baseScore)
    {
        // Handle combo multiplier
        if (Time.time < lastHit + comboTimeout)
        {
            if (comboMultiplier < 20) comboMultiplier++;
        }
        else
        {
            comboMultiplier = 1;
        }
        if(multiplierText)
        {
            multiplierText.text = comboMultiplier + "x";
            // Flashes red at once, then fades back to grey over half a second.
            multiplierText.CrossFadeColor(new Color32(200, 20, 20, 255), 0, true, false);
            multiplierText.CrossFadeColor(new Color32(200, 200, 200, 255), 0.5f, true, false);
            
        }
        // Actually add score
        this.CurrentScore += (baseScore * comboMultiplier);
        this.lastHit = Time.time;

        if (scoreText)
        {
            scoreText.text = "Score: " + _score;
            scoreText.CrossFadeColor(new Color32(200, 20, 20, 255), 0, true, false);
            scoreText.CrossFadeColor(new Color32(200, 200, 200, 255), 0.5f, true, false);
        }
    }

    void SaveScore()
    {
        int scoreIndex = 0;
        int score = PlayerPrefs.GetInt(mode + "_score_" + scoreIndex);
        // Finds the first index whose stored value is not above 0 (a missing key reads 0) and
        // writes the score there. With defense_score_0 = 50 and defense_score_1 = 30 stored, it
        // writes defense_score_2.
        while (score > 0)
        {
            scoreIndex++;
            score = PlayerPrefs.GetInt(mode + "_score_" + scoreIndex);
        }
        PlayerPrefs.SetInt(mode + "_score_" + scoreIndex, CurrentScore);
    }

    public void BreakComboChain()
    {
        comboMultiplier = 1;
        // lastHit is set to now, so a Score call within comboTimeout after this raises the
        // multiplier to 2.
        lastHit = Time.time;
        if (multiplierText)
        {
            multiplierText.text = comboMultiplier + "x";
            multiplierText.CrossFadeColor(new Color32(200, 20, 20, 255), 0, true, false);
            multiplierText.CrossFadeColor(new Color32(200, 200, 200, 255), 0.5f, true, false);

        }
    }
}
