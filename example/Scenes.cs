// The scenes of the game, built from its scripts as the editor's scenes hold them, for the host to run.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene is made in code from the level name that was loaded, with its references set by hand.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Top-level objects of the scene being built, held inactive so that the scripts on them are
	/// switched on only once every field is filled in.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>Builds the scene of that name and wakes it, as loading it does; false for a name it does not know.</summary>
	public static bool Build(string level)
	{
		// Strips the suffixes to get the mode: "versus_2p" gives "versus", "endless_mode" gives
		// "endless", and "_2p" at the end of the name means two players.
		string mode = level.Replace("_2p", "").Replace("_mode", "");
		if (mode == "menu") Menu();
		else if (mode == "tutorial") Tutorial();
		else if (mode == "defense" || mode == "endless" || mode == "versus") Game(mode, level.EndsWith("_2p"));
		else return false;
		// Switches the whole scene on at once, then empties the list so the next build starts
		// clean.
		foreach (GameObject root in roots) root.SetActive(true);
		roots.Clear();
		AudioManager audio = Object.FindObjectOfType<AudioManager>();
		// Gathered after activation, so the mute's AudioManager in a game scene holds every
		// AudioSource in the scene.
		if (audio) audio.audioSources = Object.FindObjectsOfType<AudioSource>();
		return true;
	}

	/// <summary>A scene object, asleep until the scene is built; or a prefab, out of the scene.</summary>
	static GameObject Obj(string name, Transform parent = null, string tag = "Untagged", bool ui = false, bool prefab = false)
	{
		GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		g.tag = tag;
		g.prefab = prefab;
		// Keeps the local position, so a child starts at its parent; a parented object is not
		// added to the roots and follows its root instead.
		if (parent) g.transform.SetParent(parent, false);
		else if (!prefab)
		{
			g.SetActive(false);
			roots.Add(g);
		}
		return g;
	}

	static Text Label(string name, Transform parent) => Obj(name, parent, ui: true).AddComponent<Text>();

	static void Menu()
	{
		Obj("ApplicationManager").AddComponent<ApplicationManager>();
		// The drawer lists its scores under Scores, one copy of ScoreItem each, and the host reads
		// the Text inside each copy.
		HighscoreDrawer drawer = Obj("Canvas", ui: true).AddComponent<HighscoreDrawer>();
		drawer.scoreList = Obj("Scores", drawer.transform, ui: true).transform;
		drawer.scoreItem = Obj("ScoreItem", tag: "Score Panel", ui: true, prefab: true);
		Label("Score", drawer.scoreItem.transform);
	}

	static void Game(string mode, bool twoPlayers)
	{
		Transform canvas = Common(mode, out Text announce);
		AstroidSpawner spawner = Obj("AstroidSpawner").AddComponent<AstroidSpawner>();
		spawner.announceText = announce;
		// The two prefabs are set before the levels below are made, because Level reads the
		// asteroid's controller.
		spawner.astroid = Body<AstroidController>("Astroid");
		spawner.powerup = Body<PowerupHandler>("Powerup");
		spawner.randomSpawn = mode != "defense";
		// Defense plays two fixed levels: asteroids from 90° and 270°, then from 0° and 180°. The
		// other modes spawn at random and have no levels.
		spawner.levels = spawner.randomSpawn ? new DefenseLevel[0] : new[] { Level(spawner, 90, 270), Level(spawner, 0, 180) };
		bool versus = mode == "versus";
		// In versus the planets sit at x = -30 and x = 30; otherwise there is one planet at the
		// origin.
		BasicPlanet planet = Planet("Planet", versus ? new Vector3(-30, 0) : Vector3.zero, canvas);
		Shield(planet, false, KeyCode.A, KeyCode.D, versus);
		if (versus) planet = Planet("Planet 2", new Vector3(30, 0), canvas);
		// The second player uses the arrow keys. In "endless_2p" this shield goes on top of the
		// same planet, and in "versus_2p" it goes on the bottom of Planet 2. Versus without "_2p"
		// leaves Planet 2 with no shield.
		if (twoPlayers) Shield(planet, !versus, KeyCode.LeftArrow, KeyCode.RightArrow, versus);
		GameObject pause = Obj("PauseMenu");
		pause.AddComponent<PauseMenu>().pauseMenu = Obj("Paused", canvas, ui: true);
		// The pause panel starts hidden.
		pause.GetComponent<PauseMenu>().pauseMenu.SetActive(false);
		GameObject mute = Obj("Mute", canvas, ui: true);
		mute.AddComponent<Image>();
		// This is the AudioManager that Build fills with the scene's sources.
		mute.AddComponent<AudioManager>();
	}

	static void Tutorial()
	{
		Transform canvas = Common("tutorial", out Text announce);
		BasicPlanet planet = Planet("Planet", Vector3.zero, canvas);
		Shield(planet, false, KeyCode.A, KeyCode.D, false);
		GameObject g = Obj("Tutorial");
		TutorialController tutorial = g.AddComponent<TutorialController>();
		// A trigger circle of radius 15 around the tutorial object, plus the two box triggers
		// below.
		g.AddComponent<CircleCollider2D>().radius = 15;
		g.GetComponent<CircleCollider2D>().isTrigger = true;
		// Boxes 6 by 5 at x = -12 and x = 12, centred 5.5 below the object.
		tutorial.leftCollider = Trigger(g, -12);
		tutorial.rightCollider = Trigger(g, 12);
		tutorial.announcerText = announce;
		tutorial.astroidPrefab = Body<AstroidController>("Astroid");
		tutorial.pickupPrefab = Body<PowerupHandler>("Powerup");
		tutorial.GUIHealth = planet.heartGUIController.gameObject;
		// Found by name: the "Score" label that Common put on the canvas.
		tutorial.GUIScore = canvas.FindChild("Score").gameObject;
		tutorial.planet = planet;
	}

	/// <summary>The camera with its effects, the offscreen pointers and the score texts of a game's scene.</summary>
	static Transform Common(string mode, out Text announce)
	{
		GameObject camera = Obj("Main Camera", tag: "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		// At the default 600-pixel height, one pixel spans 2 × 60 / 600 = 0.2 world units.
		camera.AddComponent<Camera>().orthographicSize = 60;
		ScreenShake shake = camera.AddComponent<ScreenShake>();
		shake.rgbEffect = camera.AddComponent<RGBEffect>();
		// Without a shader, PostEffectsBase's material check returns null and marks the effect
		// unsupported.
		shake.rgbEffect.rgbShader = new Shader { name = "RGBShift" };
		Transform canvas = Obj("Canvas", ui: true).transform;
		OffscreenPointerManager pointers = Obj("Pointers", canvas, ui: true).AddComponent<OffscreenPointerManager>();
		pointers.radius = 250;
		pointers.targetPointerPrefab = Obj("Pointer", ui: true, prefab: true);
		pointers.targetPointerPrefab.AddComponent<Image>();
		ScoreManager score = Obj("ScoreManager").AddComponent<ScoreManager>();
		score.mode = mode;
		score.announceText = announce = Label("Announce", canvas);
		score.scoreText = Label("Score", canvas);
		score.multiplierText = Label("Multiplier", canvas);
		score.highscorePanel = Obj("Highscore", canvas, ui: true);
		score.highscorePanel.SetActive(false);
		return canvas;
	}

	/// <summary>
	/// A prefab tagged with its own name, holding the script, a circle collider and a sprite.
	/// </summary>
	static GameObject Body<T>(string tag) where T : Touchable
	{
		GameObject g = Obj(tag, tag: tag, prefab: true);
		g.AddComponent<T>();
		g.AddComponent<CircleCollider2D>();
		g.AddComponent<SpriteRenderer>();
		return g;
	}

	static DefenseLevel Level(AstroidSpawner spawner, params float[] angles)
	{
		DefenseLevel level = ScriptableObject.CreateInstance<DefenseLevel>();
		// One asteroid per angle, each 2 s after the one before it.
		level.spawnUnits = angles.Select(a => new SpawnUnit
		{
			angle = a, timeSincePrevious = 2, relative2AngleForce = new Vector2(-30, 0),
			spawnable = spawner.astroid.GetComponent<AstroidController>()
		}).ToArray();
		return level;
	}

	static BasicPlanet Planet(string name, Vector3 position, Transform canvas)
	{
		GameObject g = Obj(name, tag: "Planet");
		g.transform.position = position;
		// The planet's collider has radius 5, inside the paddles at 9.
		g.AddComponent<CircleCollider2D>().radius = 5;
		BasicPlanet planet = g.AddComponent<BasicPlanet>();
		Transform graphics = Obj("Graphics", g.transform).transform;
		Obj("Surface", graphics).AddComponent<SpriteRenderer>();
		Obj("Outline", graphics).AddComponent<SpriteRenderer>();
		planet.hurtSound = g.AddComponent<AudioSource>();
		planet.explosion = Obj("Explosion", prefab: true);
		GameObject hearts = Obj(name + " Hearts", canvas, ui: true);
		// Three heart images under a canvas object named after the planet, such as "Planet 2
		// Hearts"; the host counts the enabled ones.
		for (int i = 0; i < 3; i++) Obj("Heart", hearts.transform, ui: true).AddComponent<Image>();
		planet.heartGUIController = hearts.AddComponent<HeartsController>();
		return planet;
	}

	/// <summary>The shield: a pivot at the planet, the paddle on one side (top or bottom) and the hidden mirror on the other.</summary>
	static void Shield(BasicPlanet planet, bool top, KeyCode clockwise, KeyCode counterClockwise, bool versus)
	{
		PivotPaddle pivot = Obj("Shield", planet.transform).AddComponent<PivotPaddle>();
		pivot.moveClockwise = clockwise;
		pivot.moveCounterClockwise = counterClockwise;
		// The paddle sits 9 below or above the pivot, and the mirror sits on the opposite side.
		Paddle("Paddle", pivot.transform, top ? 9 : -9, versus).AddComponent<ScalePaddle>();
		GameObject mirror = Paddle("Mirror", pivot.transform, top ? -9 : 9, versus);
		pivot.mirror = mirror.AddComponent<MirrorPaddle>();
		// The mirror starts hidden.
		mirror.SetActive(false);
	}

	static GameObject Paddle(string name, Transform pivot, float y, bool versus)
	{
		GameObject g = Obj(name, pivot, "Player");
		// Set in world space after parenting: for a planet at (-30, 0), a bottom paddle lands at
		// (-30, -9).
		g.transform.position = pivot.position + new Vector3(0, y);
		g.AddComponent<BoxCollider2D>().size = new Vector2(6, 1);
		g.AddComponent<PaddleController>().pongSound = g.AddComponent<AudioSource>();
		// Versus paddles get the extra MultiplayerPaddle script.
		if (versus) g.AddComponent<MultiplayerPaddle>();
		return g;
	}

	static BoxCollider2D Trigger(GameObject g, float x)
	{
		// Adds another collider to the same object instead of a child, so its triggers reach the
		// tutorial's own scripts.
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.offset = new Vector2(x, -5.5f);
		box.size = new Vector2(6, 5);
		return box;
	}
}
