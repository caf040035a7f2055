// The host's part for the tests: a fresh engine and game state, objects as a scene would hold them, clicks.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base class for every test class: it gives each test a fresh engine and game state, and helpers
/// that build named objects and send input one frame at a time.
/// </summary>
public abstract class Host
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test. It clears
	/// the static engine and GameConstants state that an earlier test may have changed. The fixed
	/// seed makes random choices repeat from run to run.
	/// </summary>
	protected Host()
	{
		Engine.Reset();
		Random.seed = 4;
		GameConstants.isGamePaused = GameConstants.isGameOver = GameConstants.isShowingObjective = false;
		GameConstants.wasHeadShot = GameConstants.isWrongKilled = GameConstants.isMissionCompleted = false;
		GameConstants.isFireEnabled = true;
		GameConstants.levelNo = 1;
		GameConstants.totalKills = GameConstants.totalHeadshots = GameConstants.totalCash = 0;
	}

	protected static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		return Program.Make(name, parent, x, y, z);
	}

	protected static GameObject Box(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var go = Make(name, parent, x, y);
		go.AddComponent<BoxCollider>();
		return go;
	}

	protected static T With<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// The builder is stored under the level name so the load can run it. The two frames after the
	/// load let the new scene's components update before the caller checks anything.
	/// </summary>
	protected static void Load(string level, System.Action build)
	{
		Engine.scenes[level] = build;
		Application.LoadLevel(level);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// The target's world position is turned into a screen point through Camera.main, so a main
	/// camera must exist. Each change of button state takes exactly one frame.
	/// </summary>
	protected static void Press(GameObject target, bool held)
	{
		Input.SetMouse(Camera.main.WorldToScreenPoint(target.transform.position), held);
		Engine.Frame();
	}

	/// <summary>
	/// A click is a press followed by a release at the same point, so it takes two frames.
	/// </summary>
	protected static void Click(GameObject target)
	{
		Press(target, true);
		Press(target, false);
	}

	protected static bool Logged(string line) { return Engine.log.Contains(line); }
}
