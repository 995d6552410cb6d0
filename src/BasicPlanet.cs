/*
 * The planet the player defends: it tracks health, shows it through a HeartsController, flashes
 * red and shakes on asteroid hits, and explodes and triggers game over when health runs out.
 * Damage flows through the Health setter, so OnCollisionEnter2D only decrements it and the setter
 * chooses between flashing and dying. Power-ups touching the planet are forwarded by type name to
 * every PivotPaddle under it. The color effects use the first two renderers under the Graphics
 * child, the first for emission and the second for outline.
 */
using UnityEngine;
using System.Collections;

public class BasicPlanet : GravitationalBody 
{
    [SerializeField] protected float _radius = 5; // from the center of the object


    #region player-related data
    [Range(0, 360)]
    [SerializeField]
    protected float _playerPosition;

    [Range(0.1f, 180)]
    [SerializeField]
    protected float _playerDegrees =5;
    #endregion

    #region gameData
    [Range(0, 3)]
    [SerializeField]
    int _health = 3;
    #endregion 

	public HeartsController heartGUIController;

	#region getters and setters

    public float Radius
    {
        get { return _radius; }
        protected set { _radius = value; }
    }

    public float PlayerPosition
    {
        get { return _playerPosition; }
        protected set { _playerPosition = value; }
    }

    public float PlayerLength
    {
        // Arc length of the player's span: degrees converted to radians times radius, e.g. 5
        // degrees on radius 5 gives about 0.436; the setter reverses this.
        get { return Mathf.Deg2Rad * PlayerDegrees *  Radius; }
        set { _playerDegrees = Mathf.Rad2Deg * (value/ Radius); }
    }

    public int Health
    {

        get { return _health; }
        set 
		{ 

			//Handle damage
			if (value < _health) 
			{

				if (value <= 0) 
				{
					// Clamped to zero and returned early, so Die runs and _health never goes
					// negative.
					_health = 0;
					Die();
					return;
				} 

				else 
				{
					StartCoroutine(FlashRed(0.2f));
				}

			}
			_health = value; 



		}
    }

    public float PlayerDegrees
    {
        get { return _playerDegrees; }
        set { _playerDegrees = value; }
    }

	#endregion

	public AudioSource hurtSound;
	public GameObject explosion;

	[Tooltip("The default color of the planet")]
	public Color defaultColor;

	Renderer[] renderers;

    // Use this for initialization
    void Start() 
	{
		renderers = transform.FindChild("Graphics").GetComponentsInChildren<Renderer>();
		// Delayed slightly so the HeartsController has run its own Start and filled its image list
		// first.
		Invoke("UpdateGUIHearts", 0.01f);
        

    }	

	void Update()
	{
		// Starts a new fade coroutine every frame; each one nudges the colors toward defaultColor.
		StartCoroutine(FadeToColor(defaultColor));
	}


	void UpdateGUIHearts()
	{

		heartGUIController.SetHearts(Health);
	}


	IEnumerator FadeToColor(Color c)
	{
		
		// Each step moves 10% of the remaining distance every 0.1 s, and the loop ends as soon as
		// either color equals the target.
		while (renderers[0].material.GetColor("_EmissionColor") != c && renderers[1].material.GetColor("_OutlineColor") != c)
		{
			yield return new WaitForSeconds(0.1f);
			renderers[0].material.SetColor("_EmissionColor", Color.Lerp(renderers[0].material.GetColor("_EmissionColor"), c, 0.1f));
			renderers[1].material.SetColor("_OutlineColor", Color.Lerp(renderers[1].material.GetColor("_OutlineColor"), c, 0.1f));
		}
	}

	IEnumerator FlashRed(float time)
	{
		renderers[0].material.SetColor("_EmissionColor", Color.red);
		renderers[1].material.SetColor("_OutlineColor", Color.red);
		yield return new WaitForSeconds(time);
		renderers[0].material.SetColor("_EmissionColor", defaultColor);
		renderers[1].material.SetColor("_OutlineColor", defaultColor);
	}

	public void Die()
	{

		if (ScoreManager.Instance)
		{
			AstroidSpawner spawner = FindObjectOfType<AstroidSpawner>();
			// Reports the spawner's cleared level count, or 0 when no spawner is in the scene.
			ScoreManager.Instance.StartCoroutine(ScoreManager.Instance.GameOver(spawner ? spawner.currentLevel : 0));
		}

		ScreenShake.Instance.Shake(10,3);
		Instantiate(explosion,transform.position, Quaternion.identity);
		Destroy(gameObject);

	}

    public void OnCollisionEnter2D(Collision2D other)
    {
		switch (other.gameObject.tag) 
		{

		case "Astroid":
			// Goes through the Health setter, so reaching zero calls Die here; the lines below
			// still run in this call because Destroy takes effect later in the frame.
			Health--;
			heartGUIController.SetHearts(Health);

			if (Health > 0) {
				hurtSound.Play();
			}

			if (ScreenShake.Instance)
				ScreenShake.Instance.Shake(0.1f,2);

			// The asteroid is unregistered before it is destroyed so its offscreen pointer is
			// freed for reuse.
			OffscreenPointerManager.Instance.RemoveAstroid(other.gameObject);
			Destroy(other.gameObject);

			if (ScoreManager.Instance)
			{
				ScoreManager.Instance.BreakComboChain();
			}
			break;

		case "Powerup":
			PivotPaddle[] paddles = GetComponentsInChildren<PivotPaddle>();
			foreach (PivotPaddle pp in paddles) 
			{
				pp.DoPowerupEffect(other.gameObject.GetComponent<PowerupHandler>().GetPowerType().ToString());
			}

			OffscreenPointerManager.Instance.RemoveAstroid(other.gameObject);
			Destroy(other.gameObject);
			break;

		}
    }

}
