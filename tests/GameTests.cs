/*
 * Runs the game scene frame by frame and checks its rules from outside. Ground rows scroll in and
 * past the player while the score follows the world's offset, tilt steers within a dead zone and a
 * bound, and a tap jumps only from the ground. Crashes stop the world and end the game after three
 * seconds, the game-over picture depends on the score, generated rows keep one connected road, and
 * a boost times out. Several facts disable the player's collider so that Engine.Physics reports no
 * crash.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : InGame {
	Transform[] Row => ground.Cast<Transform>().Where(t => t.gameObject.name != "feetPrint").ToArray();

	[Fact]
	public void GroundTurnsScoresAndRowsPassThePlayer() {
		Wait(0.48f);
		Assert.Empty(Row);
		Assert.Equal((int)world.offset, game.score);
		// The score must equal the world offset truncated to an int, and must be 9 or 10 at this
		// point.
		Assert.InRange(game.score, 9, 10);
		Wait(0.04f);
		Transform[] row = Row;
		Assert.NotEmpty(row);
		Assert.All(row, t => Assert.InRange(t.position.z, 200, 270));
		// With the player's collider disabled, Engine.Physics leaves it out, so the row passes the
		// player without a crash.
		player.gameObject.collider.enabled = false;
		Wait(1.4f);
		Assert.All(row, t => Assert.InRange(t.position.z, -100, -1));
		Wait(1.4f);
		Assert.All(row, t => Assert.Null(t.parent));
	}

	[Fact]
	public void TiltSteersPastTheDeadZoneUpToTheBoundAndLeavesFootprints() {
		Input.acceleration = new Vector3(0, 0.05f, 0);
		Wait(0.1f);
		Assert.Equal(0, player.position.x);
		Input.acceleration = new Vector3(0, -0.5f, 0);
		Engine.Frame();
		Assert.Equal(15, player.position.x, 3);
		Wait(0.5f);
		Assert.Equal(90, player.position.x, 3);
		Input.acceleration = new Vector3(0, 0.2f, 0);
		Engine.Frame();
		// From the bound at 90, a tilt of 0.2 brings x back by 6 in one frame, whereas a tilt of
		// -0.5 moved it 15.
		Assert.Equal(84, player.position.x, 3);
		Assert.Contains(ground.Cast<Transform>(), t => t.gameObject.name == "feetPrint" && t.renderer.material.color.a == 0.7f);
	}

	[Fact]
	public void TapJumpsOnceUntilLanded() {
		Tap(480, 300);
		Engine.Frame();
		Assert.Equal(15, player.position.y, 3);
		Assert.Equal("jump", Deer);
		Tap(480, 300);
		Wait(0.1f);
		Assert.Equal(52.5f, player.position.y, 3);
		Wait(0.2f);
		Assert.Equal(0, player.position.y);
		Tap(480, 300);
		Engine.Frame();
		Assert.Equal(15, player.position.y, 3);
	}

	[Fact]
	public void CrashStopsTheWorldAndEndsTheGameThreeSecondsLater() {
		foreach (var (type, crash) in new[] { ("R", "crash-tree"), ("L", "crash-log") }) {
			Begin();
			world.SpawnObstacle(4, type);
			int frames = 0;
			for (; Deer != crash && frames < 100; frames++) Engine.Frame();
			// The loop stops at 100 frames, so a crash that never comes fails this range check
			// instead of looping forever.
			Assert.InRange(frames, 55, 70);
			Assert.Equal(0, world.speed);
			Assert.Contains("dieSound", Engine.Heard);
			game.StartCoroutine(game.PlayerKill());
			Assert.Equal(crash, Deer);
			Wait(2.96f);
			Assert.True(Shows("pauseStyle"));
			Assert.False(Shows("jumpStyle"));
			Wait(0.04f);
			Assert.True(Shows("restartStyle"));
			Assert.Equal("gameOver", Engine.Heard.Last());
		}
	}

	[Fact]
	public void GameOverShowsTheBandPictureAndCountsAndRestartsOrExits() {
		// The pictures split at 1000 and 2000: 999 gives gameOver1, 1999 gives gameOver2, and 2000
		// and above give gameOver3.
		foreach (var (score, picture) in new[] { (999, "gameOver1"), (1999, "gameOver2"), (2000, "gameOver3"), (3500, "gameOver3") }) {
			Begin();
			game.StartCoroutine(game.PlayerCrash("Vertical"));
			Wait(3.02f);
			game.score = score;
			game.wolfCount = 3;
			Engine.Frame();
			Assert.True(Shows($"texture {picture} "));
			Assert.True(Shows($"\"Score: {score}\""));
			Assert.True(Shows("\"x 3\""));
		}
		Tap(700, 500);
		Assert.Equal(1, Engine.Level);
		Engine.Frame();
		// Engine.Load marks the old objects destroyed, so the fresh controller is looked up by
		// name.
		GameController again = GameObject.Find("Game").GetComponent<GameController>();
		again.StartCoroutine(again.PlayerCrash("Vertical"));
		Wait(3.02f);
		Tap(700, 600);
		Assert.Equal(0, Engine.Level);
	}

	[Fact]
	public void RowsKeepOneRoadOfAtLeastMinimumWidthThatShiftsByOneLaneAtMost() {
		player.gameObject.collider.enabled = false;
		game.isScoring = false;
		var seen = new System.Collections.Generic.HashSet<Transform>();
		int rows = 0, start = 0, width = 6;
		while (rows < 60) {
			Engine.Frame();
			var fresh = Row.Where(t => t.gameObject.name != "SideTreeA" && seen.Add(t)).ToList();
			if (fresh.Count == 0) continue;
			rows++;
			// Lanes are 22.9 apart and centred on x 0: x -68.7 rounds to -3 and gives lane 1, and
			// x 68.7 gives lane 7.
			int Lane(Transform t) => (int)System.Math.Round(t.position.x / 22.9f) + 4;
			var grass = fresh.Where(t => t.GetComponent("GroundSquareController") != null).Select(Lane).ToList();
			var road = Enumerable.Range(1, 7).Except(grass).ToList();
			// The road lanes, those with no GroundSquareController, must be contiguous, so their
			// count equals their span.
			Assert.Equal(road.Count, road.Last() - road.First() + 1);
			Assert.InRange(road.Count, world.minRoadWidth, 7);
			Assert.InRange(road.First() - 1 - start, -1, 1);
			Assert.InRange(road.Count - width, -1, 1);
			// Exactly one fresh object may lie off the grass lanes, and it must be on the road.
			Assert.Contains(Lane(Assert.Single(fresh.Except(fresh.Where(t => grass.Contains(Lane(t)))))), road);
			(start, width) = (road.First() - 1, road.Count);
		}
	}

	[Fact]
	public void BoostEndsAfterThreeSecondsButAStoppedWorldStaysStopped() {
		player.gameObject.collider.enabled = false;
		world.Boost();
		Wait(2.98f);
		Assert.Equal(32, world.speed, 3);
		Engine.Frame();
		// At 2.98 seconds the boosted speed of 32 still holds; one more frame reaches three
		// seconds and the speed returns to 20.
		Assert.Equal(20, world.speed, 3);
		world.Boost();
		world.Stop();
		Wait(3.1f);
		Assert.Equal(0, world.speed);
	}
}
