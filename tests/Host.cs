// Drives the real scripts in the scenes that play/ lays out, one frame at a time.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host {
	protected Host() {
		Scenes.Register();
		Time.timeScale = 1;
		Input.acceleration = Vector3.zero;
		Engine.Tap = null;
		Engine.Heard.Clear();
		Random.seed = 7;
	}

	protected static void Wait(float seconds) {
		for (int i = (int)System.Math.Round(seconds / Engine.Step); i > 0; i--) Engine.Frame();
	}

	protected static void Tap(float x, float y) {
		Engine.Tap = new Vector3(x, y, 0);
		Engine.Frame();
	}

	// Taps, then runs one more frame so the screen shows what the tap did.
	protected static void Press(float x, float y) {
		Tap(x, y);
		Engine.Frame();
	}

	protected static bool Shows(string drawn) => Engine.Drawn.Any(d => d.Contains(drawn));
}

public abstract class InGame : Host {
	protected GameController game;
	protected WorldController world;
	protected Transform player, ground;

	protected InGame() => Begin();

	// Lays out the game level afresh and starts its scripts.
	protected void Begin() {
		Engine.Load(1);
		Engine.Frame();
		game = GameObject.Find("Game").GetComponent<GameController>();
		world = GameObject.Find("World").GetComponent<WorldController>();
		player = GameObject.Find("Player").transform;
		ground = GameObject.Find("Ground").transform;
	}

	protected static string Deer => GameObject.Find("deer").animation.playing;

	// Runs frames until the condition holds; returns how many it took.
	protected static int Until(System.Func<bool> condition, int most = 1000) {
		int frames = 0;
		for (; !condition() && frames < most; frames++) Engine.Frame();
		Assert.True(frames < most);
		return frames;
	}

	protected GameObject Place(string type) {
		world.SpawnObstacle(4, type);
		return ground.Cast<Transform>().Last().gameObject;
	}
}
