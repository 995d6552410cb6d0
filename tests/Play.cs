using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game's scenes, built as the example builds them, on the engine stand-in.</summary>
static class Play
{
	public static void Load(string level)
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Assert.True(Scenes.Build(level));
	}

	/// <summary>The scene with its spawner switched off, so that only what the test sends comes.</summary>
	public static AstroidSpawner Quiet(string level)
	{
		Load(level);
		AstroidSpawner spawner = Find<AstroidSpawner>();
		spawner.enabled = false;
		Engine.Frame();
		return spawner;
	}

	public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	/// <summary>Runs frames until done; fails after that many seconds of frames.</summary>
	public static void Until(Func<bool> done, float seconds = 60)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < seconds * 50, "timed out");
			Engine.Frame();
		}
	}

	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	/// <summary>Presses the key for one frame.</summary>
	public static void Tap(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Frame();
		Input.SetKey(key, false);
	}

	public static T Launch<T>(GameObject prefab, Vector3 at, Vector2 impulse, int level = 3) where T : Touchable
	{
		T body = Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<T>();
		body.Initialize(impulse, level);
		return body;
	}

	/// <summary>Degrees that the (first) paddle turns counter-clockwise around its planet while the key is tapped.</summary>
	public static float Turn(KeyCode key)
	{
		Transform paddle = Find<ScalePaddle>().transform, planet = Find<BasicPlanet>().transform;
		float before = Angle(paddle, planet);
		Tap(key);
		return ((Angle(paddle, planet) - before) % 360 + 540) % 360 - 180;
	}

	/// <summary>Degrees counter-clockwise from the x axis, of t around the centre.</summary>
	public static float Angle(Transform t, Transform centre)
	{
		Vector3 d = t.position - centre.position;
		return (float)(Math.Atan2(d.y, d.x) * 180 / Math.PI);
	}
}
