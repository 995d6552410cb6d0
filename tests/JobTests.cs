/*
 * Drives each job of the game end to end: a test loads a scene with Load or Quiet, or builds
 * objects by hand after Engine.Reset, then steps the stub Engine with Frame, Run and Until. Keys,
 * mouse buttons, mouse position and scroll are fed through the static Input, and the checks read
 * public fields, PlayerPrefs, Time, Application and logged text. Time, Input and PlayerPrefs are
 * static, so their values carry from one test to the next within the run. Most tests therefore
 * load a scene or reset the engine before they act. Find, Launch, Angle, Turn, Tap, Log and Until
 * come from the Play class imported statically above.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Play;
using Object = UnityEngine.Object;
using Power = PowerupHandler.powerlist;

/// <summary>One test for each job of the game, through its scripts as the scenes join them.</summary>
public class JobTests
{
	[Fact]
	public void J01_MenuLoadsTheChosenModeAndQuits()
	{
		Load("menu");
		ApplicationManager menu = Find<ApplicationManager>();
		Engine.Frame();
		// The menu gets one frame on its own before the duplicate is added. The next frame must
		// log the duplicate warning and destroy the newcomer component while its GameObject lives
		// on, and Instance must still be the scene's own manager.
		ApplicationManager second = new GameObject("Second").AddComponent<ApplicationManager>();
		Assert.Contains("Two application managers", Log(() => Engine.Frame()));
		Assert.False(second);
		Assert.True(second.gameObject);
		Assert.Same(menu, ApplicationManager.Instance);

		// The asserts below fix the order of the mode flags. Endless with multiplayer picks the
		// two-player endless scene, defense wins over endless, and versus wins over both.
		menu.endless = true;
		menu.multiplayer = true;
		menu.LoadSelectedLevel();
		Assert.Equal("endless_mode_2p", Application.loadedLevelName);
		menu.multiplayer = false;
		menu.defense = true;
		menu.LoadSelectedLevel();
		Assert.Equal("defense_mode", Application.loadedLevelName);
		menu.versus = true;
		menu.LoadSelectedLevel();
		Assert.Equal("versus_mode", Application.loadedLevelName);
		menu.LoadLevel("tutorial");
		Assert.Equal("tutorial", Application.loadedLevelName);
		menu.Quit();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void J02_DefenseRunsItsLevelsThenEnds()
	{
		Load("defense_mode");
		// DestroyImmediate is used rather than Destroy, which in the stub waits for the end of the
		// frame. This way the planet is already gone when the first frame runs.
		Object.DestroyImmediate(Find<BasicPlanet>().gameObject);
		Text announce = Find<AstroidSpawner>().announceText;
		Engine.Frame();
		Assert.Equal("Level 1", announce.text);
		Until(() => Find<AstroidController>());
		// Time is compared to three decimals, so the first spawn must land on one exact frame; any
		// change to the spawner's timing or to the engine's frame length shows up here first.
		Assert.Equal(2.02f, Time.time, 3);
		AstroidController first = Find<AstroidController>();
		Assert.Equal(0, first.transform.position.x, 3);
		Assert.Equal(60, first.transform.position.y, 3);
		Assert.Equal(-30, first.rigidbody2d.velocity.y, 3);
		Assert.Equal(0, first.rigidbody2d.velocity.x, 3);
		Until(() => announce.text == "Level 2");
		Assert.Equal(2, Object.FindObjectsOfType<AstroidController>().Length);
		// The text that replaces "Level 2" is already the end message, so the run has just two
		// levels. With nothing scored, both score and highscore read 0.
		Until(() => announce.text != "Level 2");
		Assert.Equal("Great! Score: 0 - Highscore: 0", announce.text);
		// No input is given; the run must return to the menu scene by itself.
		Until(() => Application.loadedLevelName == "menu");
	}

	[Fact]
	public void J03_EndlessSpawnsFasterAndFasterWithPickups()
	{
		Load("endless_mode");
		AstroidSpawner spawner = Find<AstroidSpawner>();
		// Pickups are switched off so the early spawns are asteroids only, which the check for no
		// PowerupHandler below relies on.
		spawner.powerupChance = 0;
		Until(() => Find<AstroidController>());
		Assert.Equal(5.02f, Time.time, 3);
		AstroidController first = Find<AstroidController>();
		Assert.Equal(6, first.size);
		// Only the distance from the origin is fixed, to two decimals; the direction of the spawn
		// is left free.
		Assert.Equal(100, first.transform.position.magnitude, 2);
		Assert.Equal(9.75f, spawner.spawnFrequency);
		// spawnFrequency holds at 9.75 through the spawns in between. Its first drop is pinned to
		// 14.78 seconds.
		Until(() => spawner.spawnFrequency < 9.75f);
		Assert.Equal(14.78f, Time.time, 3);
		Assert.False(Find<PowerupHandler>());
		// Starting from 0.6, one call to SpawnAstroid must leave exactly 0.5. With powerupChance
		// at 1, that same call must also put a pickup in the scene.
		spawner.spawnFrequency = 0.6f;
		spawner.powerupChance = 1;
		spawner.SpawnAstroid();
		Assert.Equal(0.5f, spawner.spawnFrequency);
		Assert.True(Find<PowerupHandler>());
	}

	[Fact]
	public void J04_KeysTurnTheShieldAroundItsPlanet()
	{
		Quiet("endless_mode");
		Transform paddle = Find<ScalePaddle>().transform, planet = Find<BasicPlanet>().transform;
		Assert.Equal(-90, Angle(paddle, planet), 3);
		Input.SetKey(KeyCode.D, true);
		// Half a second of D turns the shield by 50, from -90 to -40, checked to two decimals.
		Engine.Run(0.5f);
		Input.SetKey(KeyCode.D, false);
		Assert.Equal(-40, Angle(paddle, planet), 2);
		// After the key is released the shield keeps turning, and each frame's step must be 0.99
		// of the one before. For example, a first step of 1 degree must be followed by one of
		// 0.99.
		float before = Angle(paddle, planet);
		Engine.Frame();
		float step = Angle(paddle, planet) - before;
		Engine.Frame();
		Assert.Equal(step * 0.99f, Angle(paddle, planet) - before - step, 3);
		// Turn must give -2 for A, the mirror of the 2 that D gives in the powerup test.
		Assert.Equal(-2, Turn(KeyCode.A), 3);
		// While turning, the shield stays 9 units from the planet's centre.
		Assert.Equal(9, (paddle.position - planet.position).magnitude, 3);
	}

	[Fact]
	public void J05_DeflectingScoresWithCombosAndShattersTheAsteroid()
	{
		AstroidSpawner spawner = Quiet("endless_mode");
		ScoreManager score = Find<ScoreManager>();
		Transform camera = Camera.main.transform;
		// The rock starts at (0, -20) and heads straight up at 30 units a second toward the
		// shield.
		AstroidController rock = Launch<AstroidController>(spawner.astroid, new Vector3(0, -20), new Vector2(0, 30));
		Until(() => score.CurrentScore > 0);
		Assert.True(Find<PaddleController>().pongSound.isPlaying);
		Assert.Equal(new Vector3(0, 0.5f, -10), camera.position);
		// Scoring follows the combo. The first hit gives 100. The second, at 2x, adds 200, making
		// 300. Each hit also shrinks the rock by 2, from 4 to 2.
		Assert.Equal(100, score.CurrentScore);
		Assert.Equal("Score: 100", score.scoreText.text);
		Assert.Equal(4, rock.size);
		// The rock is put back on its start point and speed so the next hit repeats the same path.
		rock.transform.position = new Vector3(0, -20);
		rock.rigidbody2d.velocity = new Vector2(0, 30);
		Until(() => score.CurrentScore > 100);
		Assert.Equal(300, score.CurrentScore);
		Assert.Equal("2x", score.multiplierText.text);
		Assert.Equal(2, rock.size);
		rock.transform.position = new Vector3(0, -20);
		rock.rigidbody2d.velocity = new Vector2(0, 30);
		// The third hit must remove the rock altogether, and its pointer entry with it.
		Until(() => !rock);
		Assert.Empty(Find<OffscreenPointerManager>().targetAstroidRelation);
	}

	[Fact]
	public void J06_AsteroidsHurtThePlanetUntilGameOver()
	{
		AstroidSpawner spawner = Quiet("endless_mode");
		// With currentLevel at 4, the game-over text below must name level 5.
		spawner.currentLevel = 4;
		BasicPlanet planet = Find<BasicPlanet>();
		ScoreManager score = Find<ScoreManager>();
		Transform camera = Camera.main.transform;
		// A score of 100 and a combo of 5 are set beforehand. The hit on the planet must then
		// visibly reset the combo to 1, and the game over must save that 100 as endless_score_0.
		score.Score(100);
		score.comboMultiplier = 5;
		// The rock comes in from the right, heading left, and strikes the planet rather than the
		// shield.
		AstroidController rock = Launch<AstroidController>(spawner.astroid, new Vector3(25, 0), new Vector2(-30, 0));
		Until(() => !rock);
		// One hit takes health from 3 to 2. The heart display must show as many enabled Images as
		// there is health left.
		Assert.Equal(2, planet.Health);
		Assert.Equal(2, planet.heartGUIController.GetComponentsInChildren<Image>().Count(i => i.enabled));
		Assert.True(planet.hurtSound.isPlaying);
		Assert.NotEqual(new Vector3(0, 0, -10), camera.position);
		Assert.Equal(1, score.comboMultiplier);
		Assert.Empty(Find<OffscreenPointerManager>().targetAstroidRelation);
		// Two more hits take health to 0. The planet is then destroyed, an explosion clone is left
		// in the scene, and the game-over panel and text appear.
		for (int hit = 0; hit < 2; hit++)
		{
			rock = Launch<AstroidController>(spawner.astroid, new Vector3(25, 0), new Vector2(-30, 0));
			Until(() => !rock);
		}
		Assert.False(planet);
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Explosion(Clone)");
		Assert.Equal(100, PlayerPrefs.GetInt("endless_score_0"));
		Assert.True(score.highscorePanel.activeSelf);
		Assert.Equal("Game Over, you reached level 5", score.announceText.text);
		Until(() => Application.loadedLevelName == "menu");
	}

	[Fact]
	public void J07_PickupsGiveTheirPowerToEveryPaddleOfThePlanet()
	{
		AstroidSpawner spawner = Quiet("endless_mode");
		Transform paddle = Find<ScalePaddle>().transform;
		MirrorPaddle mirror = Find<PivotPaddle>().mirror;
		// Maps each power to the sprite name its pickup must show after its first frame.
		Dictionary<Power, string> sprites = new Dictionary<Power, string> {
			[Power.POWERUP_PADDLE_MIRROR] = "powerup_mirror", [Power.POWERUP_PADDLE_LARGER] = "powerup_paddle_larger",
			[Power.POWERUP_PADDLE_SMALLER] = "powerup_paddle_smaller", [Power.POWERUP_PADDLE_FASTER] = "powerup_speed_up",
			[Power.POWERUP_PADDLE_SLOWER] = "powerup_slow_down" };
		void Send(Power power)
		{
			// With no velocity the pickup stays put while its own power, sprite and tint are
			// checked. Only smaller and slower are tinted red.
			PowerupHandler pickup = Launch<PowerupHandler>(spawner.powerup, new Vector3(40, 40), Vector2.zero);
			Engine.Frame();
			Assert.Equal(sprites[pickup.powerup_type], pickup.spriteRenderer.sprite.name);
			Assert.Equal(pickup.powerup_type == Power.POWERUP_PADDLE_SMALLER || pickup.powerup_type == Power.POWERUP_PADDLE_SLOWER,
				pickup.spriteRenderer.color == Color.red);
			// The power is then overwritten and the pickup moved to (5.2, 0), where it must be
			// consumed and destroyed.
			pickup.powerup_type = power;
			pickup.transform.position = new Vector3(5.2f, 0);
			Until(() => !pickup);
		}
		Send(Power.POWERUP_PADDLE_MIRROR);
		Send(Power.POWERUP_PADDLE_LARGER);
		// Mirror and larger both wear off within 10 seconds. Larger sets the shield's x scale to
		// 1.2; after Engine.Run(10) the mirror is hidden again and the scale is back to 1.
		Assert.True(mirror.gameObject.activeSelf);
		Assert.Equal(1.2f, paddle.localScale.x, 4);
		Engine.Run(10);
		Assert.False(mirror.gameObject.activeSelf);
		Assert.Equal(1, paddle.localScale.x, 4);
		Send(Power.POWERUP_PADDLE_SMALLER);
		Send(Power.POWERUP_PADDLE_FASTER);
		// Smaller gives an x scale of 0.8, and faster raises Turn from 2 to 3. Both end within 10
		// seconds, after which slower lowers Turn to 1.5.
		Assert.Equal(0.8f, paddle.localScale.x, 4);
		Assert.Equal(3, Turn(KeyCode.D), 2);
		Engine.Run(10);
		Assert.Equal(1, paddle.localScale.x, 4);
		Assert.Equal(2, Turn(KeyCode.D), 2);
		Send(Power.POWERUP_PADDLE_SLOWER);
		Assert.Equal(1.5f, Turn(KeyCode.D), 2);
	}

	[Fact]
	public void J08_VersusSendsAStruckAsteroidToTheOtherPlanet()
	{
		// With two planets, a struck asteroid must be retargeted at the other one. With the second
		// planet destroyed, it must keep its current target.
		foreach (bool twoPlanets in new[] { true, false })
		{
			Load("versus_mode");
			BasicPlanet[] planets = Object.FindObjectsOfType<BasicPlanet>();
			if (!twoPlanets) Object.DestroyImmediate(planets[1].gameObject);
			// The spawner is turned off so the only asteroid is the one launched here.
			Find<AstroidSpawner>().enabled = false;
			Engine.Frame();
			AstroidController rock = Launch<AstroidController>(Find<AstroidSpawner>().astroid, new Vector3(-30, -20), new Vector2(0, 30));
			Engine.Frame();
			rock.SetTarget(planets[0].transform);
			// A size below 6 is taken as proof that the rock was struck, since each hit shrinks
			// it, as J05 shows.
			Until(() => rock.size < 6);
			Assert.Same(twoPlanets ? planets[1].transform : planets[0].transform, rock.target);
		}
	}

	[Fact]
	public void J09_ScoresCombosAndHighscoresAreKeptPerMode()
	{
		Quiet("endless_mode");
		ScoreManager score = Find<ScoreManager>();
		for (int hit = 0; hit < 25; hit++) score.Score(100);
		Assert.Equal(20, score.comboMultiplier);
		// Breaking the chain resets the combo and must store the running score as
		// endless_highscore. defense_highscore stays 0, so each mode keeps its own key.
		score.BreakComboChain();
		Assert.Equal(1, score.comboMultiplier);
		Assert.Equal(score.CurrentScore, PlayerPrefs.GetInt("endless_highscore"));
		Assert.Equal(0, PlayerPrefs.GetInt("defense_highscore"));

		Load("menu");
		int[] saved = { 300, 100, 500, 200 };
		// Four scores are stored as endless_score_0 to endless_score_3 before the drawer's first
		// frame.
		for (int i = 0; i < saved.Length; i++) PlayerPrefs.SetInt("endless_score_" + i, saved[i]);
		HighscoreDrawer drawer = Find<HighscoreDrawer>();
		Engine.Frame();
		// With a count of 3 the drawer lists the best three, highest first. Of 300, 100, 500 and
		// 200 it shows 500, 300 and 200, each as one Text holding score and mode on two
		// tab-separated lines.
		drawer.DrawScores(3, "endless");
		Engine.Frame();
		Assert.Equal(new[] { 500, 300, 200 }.Select(s => "Score:\t" + s + "\nMode:\tendless"),
			drawer.scoreList.GetComponentsInChildren<Text>().Select(t => t.text));
		// Without a count every stored score is drawn, four here.
		drawer.DrawScores("endless");
		Engine.Frame();
		Assert.Equal(4, drawer.scoreList.GetComponentsInChildren<Text>().Length);
	}

	[Fact]
	public void J10_EveryAsteroidGetsAPointerFromThePool()
	{
		AstroidSpawner spawner = Quiet("endless_mode");
		OffscreenPointerManager pointers = Find<OffscreenPointerManager>();
		// The pool starts with five pointer objects, all hidden.
		Assert.Equal(5, pointers.targetPointers.Count);
		Assert.All(pointers.targetPointers, p => Assert.False(p.activeSelf));
		// Six asteroids outnumber the five pointers, so after one frame the pool must have grown
		// to six, all shown.
		List<AstroidController> rocks = Enumerable.Range(0, 6)
			.Select(i => Launch<AstroidController>(spawner.astroid, new Vector3(50 + 10 * i, 40), Vector2.zero)).ToList();
		Engine.Frame();
		Assert.Equal(6, pointers.targetPointers.Count);
		Assert.All(pointers.targetPointers, p => Assert.True(p.activeSelf));
		// A second frame lets the pointers move. Each must then sit at radius times the unit
		// direction from the manager to its asteroid, taken in x and y only.
		Engine.Frame();
		GameObject pointer = pointers.targetAstroidRelation.Single(p => p.Value == rocks[0].gameObject).Key;
		Vector3 direction = rocks[0].transform.position - pointers.transform.position;
		Assert.Equal(new Vector3(direction.x, direction.y).normalized.x * pointers.radius, pointer.transform.position.x, 2);
		Assert.Equal(new Vector3(direction.x, direction.y).normalized.y * pointers.radius, pointer.transform.position.y, 2);
		// Removing an asteroid hides its pointer. The next asteroid must take that same object
		// back, so the pool stays at six.
		pointers.RemoveAstroid(rocks[0].gameObject);
		Assert.False(pointer.activeSelf);
		Launch<AstroidController>(spawner.astroid, new Vector3(0, 50), Vector2.zero);
		Engine.Frame();
		Assert.Equal(6, pointers.targetPointers.Count);
		Assert.True(pointer.activeSelf);
		// Removing the same asteroid again must not throw but log that no relation was found.
		Assert.Contains("Could not destroy pointer astroid relation", Log(() => pointers.RemoveAstroid(rocks[0].gameObject)));
	}

	[Fact]
	public void J11_EscapePausesAndResumes()
	{
		Quiet("endless_mode");
		PauseMenu pause = Find<PauseMenu>();
		Tap(KeyCode.Escape);
		// While paused, timeScale is 0 and a full frame must leave Time.time unchanged.
		Assert.Equal(0, Time.timeScale);
		Assert.True(pause.pauseMenu.activeSelf);
		float time = Time.time;
		Engine.Frame();
		Assert.Equal(time, Time.time);
		Tap(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.False(pause.pauseMenu.activeSelf);
		// Calling PauseGame then ResumeGame directly must leave the same state as two Escape taps.
		pause.PauseGame();
		pause.ResumeGame();
		Assert.Equal(1, Time.timeScale);
		Assert.False(pause.pauseMenu.activeSelf);
		// Losing focus, sent as OnApplicationFocus(false), must pause just as Escape does.
		pause.gameObject.SendMessage("OnApplicationFocus", false);
		Assert.Equal(0, Time.timeScale);
		Assert.True(pause.pauseMenu.activeSelf);
	}

	[Fact]
	public void J12_MuteSwitchesEverySource()
	{
		Quiet("endless_mode");
		AudioManager mute = Find<AudioManager>();
		Assert.NotEmpty(mute.audioSources);
		foreach (AudioSource source in mute.audioSources) source.Play();
		// Switch toggles. The first call stops every source and tints the button red; the second
		// plays them all again and turns it white.
		mute.Switch();
		Assert.All(mute.audioSources, s => Assert.False(s.isPlaying));
		Assert.Equal(Color.red, mute.GetComponent<Image>().color);
		mute.Switch();
		Assert.All(mute.audioSources, s => Assert.True(s.isPlaying));
		Assert.Equal(Color.white, mute.GetComponent<Image>().color);
	}

	[Fact]
	public void J13_TutorialWalksThroughItsSteps()
	{
		Load("tutorial");
		TutorialController tutorial = Find<TutorialController>();
		Engine.Run(1.5f);
		// After 1.5 seconds the tutorial is still on step 0, and its first prompt is read only
		// after one more frame.
		Assert.Equal(0, tutorial.tutorialStep);
		Engine.Frame();
		Assert.Equal("Click or press space", tutorial.announcerText.text);
		Tap(KeyCode.Space);
		Tap(KeyCode.Space);
		Assert.Equal(2, tutorial.tutorialStep);
		Engine.Run(0.6f);
		// With timeScale at 0 a tap of space must not advance the step. A left click then advances
		// it just as space does.
		Time.timeScale = 0;
		Tap(KeyCode.Space);
		Time.timeScale = 1;
		Assert.Equal(2, tutorial.tutorialStep);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Assert.Equal(3, tutorial.tutorialStep);
		// Four more taps, each after 0.6 seconds, bring the tutorial to step 6.
		for (int i = 0; i < 4; i++)
		{
			Engine.Run(0.6f);
			Tap(KeyCode.Space);
		}
		Assert.Equal(6, tutorial.tutorialStep);
		// Holding D must reach step 7, and then holding A step 8, each within the limit passed to
		// Until.
		Input.SetKey(KeyCode.D, true);
		Until(() => tutorial.tutorialStep == 7, 3);
		Input.SetKey(KeyCode.D, false);
		Input.SetKey(KeyCode.A, true);
		Until(() => tutorial.tutorialStep == 8, 6);
		Input.SetKey(KeyCode.A, false);
		Engine.Run(0.6f);
		Tap(KeyCode.Space);
		// One tap here must release exactly one asteroid.
		Assert.Single(Object.FindObjectsOfType<AstroidController>());
		Until(() => tutorial.tutorialStep == 10);
		// At step 10 the planet still has 3 health. By step 11 the health display is hidden.
		Assert.Equal(3, tutorial.planet.Health);
		Until(() => tutorial.tutorialStep == 11);
		Assert.False(tutorial.GUIHealth.activeSelf);
		// Space only advances once canAdvance is set. Two more taps lead to step 13 with health
		// still 3 and the score display hidden, and a last tap must bring in a pickup.
		Until(() => tutorial.canAdvance);
		Tap(KeyCode.Space);
		Engine.Run(0.6f);
		Tap(KeyCode.Space);
		Assert.Equal(13, tutorial.tutorialStep);
		Assert.Equal(3, tutorial.planet.Health);
		Assert.False(tutorial.GUIScore.activeSelf);
		Until(() => tutorial.canAdvance);
		Tap(KeyCode.Space);
		Assert.True(Find<PowerupHandler>());
	}

	[Fact]
	public void J14_ShakesMoveTheCameraAndSplitTheColours()
	{
		Quiet("endless_mode");
		ScreenShake shake = ScreenShake.Instance;
		RGBEffect rgb = shake.rgbEffect;
		Vector3 start = shake.transform.position;
		// For ten frames the camera must stay within 1 of its start and the red shift within 0.02.
		// The bounds carry a little slack for float error.
		shake.Shake(0.5f, 1f);
		for (int i = 0; i < 10; i++)
		{
			Engine.Frame();
			Assert.InRange((shake.transform.position - start).magnitude, 0, 1.0001f);
			Assert.InRange(((Vector3)rgb.redShift).magnitude, 0, 0.0201f);
		}
		// Once the 0.5 seconds are over, the camera must be exactly back on its start and the
		// shift exactly zero, with no tolerance.
		Engine.Run(0.5f);
		Assert.Equal(start, shake.transform.position);
		Assert.Equal(Vector2.zero, rgb.redShift);
		// A shake given as a Vector2 moves the camera by that vector at once, before any frame
		// runs.
		shake.Shake(0.1f, new Vector2(2, 0));
		Assert.Equal(start + new Vector3(2, 0), shake.transform.position);
		Engine.Frame();
		// rgbMaterial is private, so it is read by reflection. After one frame it must be built
		// from rgbShader.
		Material material = (Material)typeof(RGBEffect).GetField("rgbMaterial", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(rgb);
		Assert.Same(rgb.rgbShader, material.shader);
		// For an offset of 2 in x, the channel shifts read 0.01, -0.01 and 0.01 in x, so red and
		// blue share a sign and green takes the other.
		Assert.Equal(0.01f, material.GetVector("_RedShift").x, 4);
		Assert.Equal(-0.01f, material.GetVector("_GreenShift").x, 4);
		Assert.Equal(0.01f, material.GetVector("_BlueShift").x, 4);
		Engine.Run(0.1f);
		Assert.Equal(start, shake.transform.position);
		Assert.Equal(Vector2.zero, rgb.greenShift);
		// Without a shader, the next frame must log a message naming RGBEffect and turn the
		// component off.
		rgb.rgbShader = null;
		Assert.Contains("RGBEffect", Log(() => Engine.Frame()));
		Assert.False(rgb.enabled);
	}

	[Fact]
	public void J15_AmbientEffectsChangeOverTime()
	{
		Engine.Reset();
		GameObject g = new GameObject("Ambient");
		// The object is kept inactive until every component and field is set. Activating it then
		// runs Awake, through SetActive, with those settings in place.
		g.SetActive(false);
		BloomIntensityJitter jitter = g.AddComponent<BloomIntensityJitter>();
		jitter.bloomTarget = g.AddComponent<BloomOptimized>();
		WaveContoller wave = g.AddComponent<WaveContoller>();
		// Setting both bounds to 1 fixes the wave's frequency.
		wave.minFrequency = wave.maxFrequency = 1;
		Animator animator = g.AddComponent<Animator>();
		RotationScript rotation = g.AddComponent<RotationScript>();
		rotation.axis = RotationScript.rotationAxis.z;
		rotation.speed = 90;
		Text text = g.AddComponent<Text>();
		text.text = "Wave {0}";
		ArbitraryNumberReplacer replacer = g.AddComponent<ArbitraryNumberReplacer>();
		replacer.targetText = text;
		replacer.maxTime = 0.1f;
		g.SetActive(true);
		HashSet<string> numbers = new HashSet<string>();
		HashSet<float> intensities = new HashSet<float>();
		// Over 60 frames the bloom intensity must stay between 1.5 and 2.5, take the value 2 at
		// least once, and take at least three distinct values.
		for (int i = 0; i < 60; i++)
		{
			Engine.Frame();
			numbers.Add(text.text);
			intensities.Add(jitter.bloomTarget.intensity);
			Assert.InRange(jitter.bloomTarget.intensity, 1.5f, 2.5f);
		}
		Assert.Contains(2f, intensities);
		Assert.True(intensities.Count > 2);
		Assert.True(numbers.Count > 1);
		// The "{0}" in the text must become a single digit from 2 to 9, and it must change at
		// least once.
		Assert.All(numbers, n => Assert.Matches("^Wave [2-9]$", n));
		Assert.Equal("PushScanline", animator.state);
		// At 90 degrees a second, the 108 degrees checked here match 1.2 seconds over the 60
		// frames, which is 0.02 seconds a frame. The right vector's x is therefore cos 108.
		Vector3 right = g.transform.rotation * Vector3.right;
		Assert.Equal(System.Math.Cos(108 * System.Math.PI / 180), right.x, 2);
	}

	[Fact]
	public void J16_TheCameraPansAndBodiesAreDragged()
	{
		Engine.Reset();
		GameObject camera = new GameObject("Camera", typeof(Camera), typeof(CameraContoller)) { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 0, -10);
		Input.mousePosition = new Vector3(10, 300);
		// With the mouse at x 10 the camera must pan left, past -1, within 0.2 seconds.
		Engine.Run(0.2f);
		Assert.True(camera.transform.position.x < -1);
		float z = camera.transform.position.z;
		Input.mousePosition = new Vector3(400, 300);
		// Back at (400, 300), a scroll of 1 must move the camera forward, to a larger z.
		Input.scrollWheel = 1;
		Engine.Run(0.2f);
		Assert.True(camera.transform.position.z > z);

		// A fresh scene holds only a main camera at z -10 and a draggable body at the origin.
		Engine.Reset();
		new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
		GameObject body = new GameObject("Body", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Draggable));
		Input.mousePosition = new Vector3(400, 300);
		// Pressing the left button over the body must start tracking. Moving the mouse to x 520
		// must then drag the body right past 0.1, and releasing the button stops tracking.
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Assert.True(body.GetComponent<Draggable>().trackMouse);
		Input.mousePosition = new Vector3(520, 300);
		Engine.Run(0.5f);
		Assert.True(body.transform.position.x > 0.1f);
		Input.SetMouseButton(0, false);
		Engine.Frame();
		Assert.False(body.GetComponent<Draggable>().trackMouse);
	}

	[Fact]
	public void J17_SpritesAreFoundByName()
	{
		// Lookup is by name: "Astroids_3" is found, and "Astroids_13" gives null rather than
		// throwing.
		Assert.Equal("Astroids_3", ResourceManager.GetSpriteResource("Astroids_3").name);
		Assert.Null(ResourceManager.GetSpriteResource("Astroids_13"));
		AstroidSpawner spawner = Quiet("endless_mode");
		AstroidController rock = Launch<AstroidController>(spawner.astroid, new Vector3(50, 50), Vector2.zero);
		PowerupHandler pickup = Launch<PowerupHandler>(spawner.powerup, new Vector3(-50, 50), Vector2.zero);
		// After one frame, the launched rock and pickup must show sprites from the asteroid and
		// powerup families.
		Engine.Frame();
		Assert.StartsWith("Astroids_", rock.GetComponent<SpriteRenderer>().sprite.name);
		Assert.StartsWith("powerup_", pickup.spriteRenderer.sprite.name);
	}
}
