/*
 * Each test loads a real scene through the Play helpers, usually with the spawner switched off,
 * then sets state directly on the scene's components or in PlayerPrefs, advances frames and
 * asserts on the result. Load wipes PlayerPrefs and the engine first, so keys written here never
 * carry into the next test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void PlanetHealthHeartsAndBodiesWithoutAPlanet()
	{
		AstroidSpawner spawner = Quiet("endless_mode");
		BasicPlanet planet = Find<BasicPlanet>();
		HeartsController hearts = planet.heartGUIController;
		// Seven hearts still light only three images, and a negative count lights none.
		hearts.SetHearts(7);
		Assert.Equal(3, hearts.GetComponentsInChildren<Image>().Count(i => i.enabled));
		hearts.SetHearts(-1);
		Assert.Equal(0, hearts.GetComponentsInChildren<Image>().Count(i => i.enabled));
		planet.Health = 5;
		Assert.Equal(5, planet.Health);
		planet.Health = 2;
		Assert.Equal(Color.red, planet.GetComponentInChildren<Renderer>().material.GetColor("_EmissionColor"));
		// Negative health reads back as 0, and the planet is gone only after the next frame, which
		// is why the frame is run before the check.
		planet.Health = -3;
		Assert.Equal(0, planet.Health);
		Engine.Frame();
		Assert.False(planet);
		// With no planet left, a launched rock finds no target and stays at rest.
		AstroidController rock = Launch<AstroidController>(spawner.astroid, new Vector3(20, 0), Vector2.zero);
		Engine.Run(1);
		Assert.Null(rock.target);
		Assert.Equal(Vector2.zero, rock.rigidbody2d.velocity);
	}

	[Fact]
	public void ComboTimeoutScoreSlotsHighscoreAndOneScoreManager()
	{
		Quiet("endless_mode");
		ScoreManager score = Find<ScoreManager>();
		PlayerPrefs.SetInt("endless_highscore", 1000);
		score.Score(100);
		score.Score(100);
		// Waiting past comboTimeout resets the combo, so the third 100 counts at multiplier 1.
		Engine.Run(score.comboTimeout + 0.1f);
		score.Score(100);
		Assert.Equal(1, score.comboMultiplier);
		Assert.Equal(400, score.CurrentScore);
		// Slot 0 is taken, so GameOver must write 400 into slot 1.
		PlayerPrefs.SetInt("endless_score_0", 50);
		score.StartCoroutine(score.EndLevel());
		Assert.Equal("Great! Score: 400 - Highscore: 1000", score.announceText.text);
		score.StartCoroutine(score.GameOver(0));
		Assert.Equal(400, PlayerPrefs.GetInt("endless_score_1"));
		ScoreManager second = null;
		// A second ScoreManager logs a warning and is destroyed a frame later, while the first
		// stays Instance.
		Assert.Contains("Second ScoreManager", Log(() => second = new GameObject("Second").AddComponent<ScoreManager>()));
		Engine.Frame();
		Assert.False(second);
		Assert.Same(score, ScoreManager.Instance);
	}

	[Fact]
	public void TheScoreListStopsAtTheFirstFreeSlot()
	{
		Load("menu");
		// Slot 1 stays empty, so the list ends there and never shows the 300 in slot 2.
		PlayerPrefs.SetInt("defense_score_0", 100);
		PlayerPrefs.SetInt("defense_score_2", 300);
		Engine.Frame();
		Assert.Equal(new[] { "Score:\t100\nMode:\tdefense" },
			Find<HighscoreDrawer>().scoreList.GetComponentsInChildren<Text>().Select(t => t.text));
	}

	[Fact]
	public void DefenseEndsWithoutScoreTextsAndSpawnsAtRandomWithoutLevels()
	{
		Load("defense_mode");
		Object.DestroyImmediate(Find<ScoreManager>().gameObject);
		Object.DestroyImmediate(Find<BasicPlanet>().gameObject);
		AstroidSpawner spawner = Find<AstroidSpawner>();
		spawner.levels = new[] { spawner.levels[0] };
		// Defense must still return to the menu with no score manager, no planet and a single
		// level.
		Until(() => Application.loadedLevelName == "menu", 15);

		Load("defense_mode");
		// With no levels, a rock still spawns, on a circle of radius 100.
		Find<AstroidSpawner>().levels = new DefenseLevel[0];
		Until(() => Find<AstroidController>(), 6);
		Assert.Equal(100, Find<AstroidController>().transform.position.magnitude, 2);
	}

	[Fact]
	public void ClockwiseWinsAndPowersDoNotCompound()
	{
		Quiet("endless_mode");
		PivotPaddle pivot = Find<PivotPaddle>();
		ScalePaddle scale = Find<ScalePaddle>();
		// With A and D both held, a tap turns the paddle 2 degrees clockwise.
		Input.SetKey(KeyCode.A, true);
		Assert.Equal(-2, Turn(KeyCode.D), 3);
		Input.SetKey(KeyCode.A, false);
		// Two growScale calls give 1.2, not a compounded scale.
		scale.growScale(10);
		scale.growScale(10);
		Assert.Equal(1.2f, scale.transform.localScale.x, 4);
		// Repeated speed powerups give 4.5 degrees per tap, and after 10 seconds the turn is back
		// to 2.
		pivot.DoPowerupEffect("POWERUP_PADDLE_FASTER");
		pivot.DoPowerupEffect("POWERUP_PADDLE_FASTER");
		pivot.DoPowerupEffect("POWERUP_PADDLE_FAST");
		Assert.Equal(4.5f, Turn(KeyCode.D), 3);
		Engine.Run(10);
		Assert.Equal(2, Turn(KeyCode.D), 3);
	}
}
