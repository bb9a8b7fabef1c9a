/*
 * Plays the game level through InGame, so each test starts from a freshly laid-out level. Tests
 * place props and obstacles with Place or SpawnObstacle, spawn monsters directly, and steer the
 * player by setting Input.acceleration. Each test then runs frames until a state change and checks
 * score, world speed, animations, sounds and drawn controls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : InGame {
	/// <summary>
	/// Takes the distance part of the score away, leaving the points from pickups and kills; e.g.
	/// score 57 with offset 47.8 gives 57 - 47 = 10.
	/// </summary>
	int Bonus => game.score - (int)world.offset;
	/// <summary>
	/// Gives null once no "Monster" object exists, which lets the leave and crash checks wait for
	/// the vulture to go.
	/// </summary>
	static MonsterController Vulture => GameObject.Find("Monster")?.GetComponent<MonsterController>();

	[Fact]
	public void AppleScoresAndBoostsTheWorldAndSlowsVulturesUntilTheBoostEnds() {
		game.monsters.Spawn();
		Engine.Frame();
		float vSpeed = Vulture.vSpeed;
		Place("A");
		Until(() => game.appleCount == 1);
		Assert.Equal(10, Bonus);
		// While the boost lasts, the world runs at 32 instead of 20 and the vulture is 16 slower.
		Assert.Equal(32, world.speed, 3);
		Assert.Equal(vSpeed - 16, Vulture.vSpeed, 3);
		Assert.Contains("pickupSound", Engine.Heard);
		// Keeps the player from touching anything else while the boost runs out, which it must do
		// between 2.9 and 3.02 seconds.
		player.gameObject.collider.enabled = false;
		Wait(2.9f);
		Assert.Equal(32, world.speed, 3);
		Wait(0.12f);
		Assert.Equal(20, world.speed, 3);
		Assert.Equal(vSpeed, Vulture.vSpeed, 3);
	}

	[Fact]
	public void PickedUpPropDoesNotTriggerAgain() {
		GameObject apple = Place("A");
		Until(() => game.appleCount == 1);
		Assert.False(apple.transform.Find("anim/apple 1").renderer.enabled);
		// Moving the player away for one frame and back makes it enter the apple again; the count
		// and bonus must stay the same.
		player.position = new Vector3(60, 0, 0);
		Engine.Frame();
		player.position = Vector3.zero;
		Wait(0.1f);
		Assert.Equal(1, game.appleCount);
		Assert.Equal(10, Bonus);
	}

	[Fact]
	public void AntlersSmashObstaclesWithABooshAndBlinkBeforeTheyDrop() {
		Renderer antlers = player.Find("deer/COG1/spine/chest/neckbase/neckmid/necktop/head/antlers").renderer;
		Place("N");
		Until(() => game.antlerCount == 1);
		Assert.Equal(10, Bonus);
		Assert.True(antlers.enabled);
		Assert.Equal("charging", Deer);
		GameObject rock = Place("R");
		Until(() => !rock.collider.enabled);
		Assert.Contains("boosh", Engine.Heard);
		Assert.False(rock.transform.Find("obs").renderer.enabled);
		Assert.True(rock.particleEmitter.emit);
		Assert.True(game.isScoring);
		// A smash must not stop the world.
		Wait(0.1f);
		Assert.NotEqual(0, world.speed);
		// The antlers blink before they drop: they turn off, are back on the next frame, and
		// finally stay off once game.antlers clears.
		Until(() => !antlers.enabled, 200);
		Engine.Frame();
		Assert.True(antlers.enabled);
		Until(() => !game.antlers);
		Assert.False(antlers.enabled);
		Assert.Equal("run", Deer);
	}

	[Fact]
	public void GrassSquaresSlowTheWorldAndSpeedVulturesUntilTheLastIsLeft() {
		game.monsters.Spawn();
		Engine.Frame();
		float vSpeed = Vulture.vSpeed;
		// Both grass squares at 4 and 5 reach the player here, so leaving the first must not end
		// the effect while the second still touches.
		player.position = new Vector3(11.5f, 0, 0);
		world.SpawnObstacle(4, "C");
		world.SpawnObstacle(5, "C");
		Until(() => Vulture.vSpeed != vSpeed);
		Assert.Equal(vSpeed * 1.5f, Vulture.vSpeed, 3);
		float before = world.offset;
		Engine.Frame();
		// With grass the world moves 2/3 of its usual 0.4 per frame, about 0.267.
		Assert.Equal(0.4f * 2 / 3, world.offset - before, 3);
		Until(() => Vulture.vSpeed < vSpeed * 1.2f);
		Assert.Equal(vSpeed, Vulture.vSpeed, 3);
		before = world.offset;
		Engine.Frame();
		Assert.Equal(0.4f, world.offset - before, 3);
	}

	[Fact]
	public void MonstersSpawnByScoreBandUpToTheirCaps() {
		foreach (var (score, vultures, wolves) in new[] { (50, 0, 0), (500, 1, 1), (3000, 4, 3) }) {
			Begin();
			// Turning off the player and killRange colliders lets monsters pile up without ending
			// the run, and stopping scoring holds the score in its band.
			player.gameObject.collider.enabled = false;
			GameObject.Find("killRange").collider.enabled = false;
			game.score = score;
			game.isScoring = false;
			int mostVultures = 0, mostWolves = 0;
			for (int i = 0; i < 750; i++) {
				Engine.Frame();
				mostVultures = System.Math.Max(mostVultures, GameObject.FindGameObjectsWithTag("Vulture").Length);
				mostWolves = System.Math.Max(mostWolves, GameObject.FindGameObjectsWithTag("Wolf").Length);
			}
			Assert.Equal(vultures, mostVultures);
			// A band with no wolves must show none; otherwise at least one and at most the cap.
			Assert.InRange(mostWolves, System.Math.Min(wolves, 1), wolves);
		}
	}

	[Fact]
	public void VultureChasesAndSwoopsThenCatchesOrMissesAndLeaves() {
		player.gameObject.collider.enabled = false;
		game.monsters.Spawn();
		Vulture.vSpeed = 8;
		// Sets off from x = ±80 and must swoop somewhere inside ±79.
		Until(() => Vulture.transform.position.z >= -55);
		Assert.Equal(80, System.Math.Abs(Vulture.transform.position.x), 0);
		Until(() => Vulture.transform.Find("vulture").animation.playing == "swooping");
		Assert.InRange(Vulture.transform.position.x, -79, 79);
		Until(() => world.speed == 0, 50);
		Assert.Equal("hit", Vulture.transform.Find("vulture").animation.playing);
		Wait(3.02f);
		Assert.True(Shows("restartStyle"));

		Begin();
		game.monsters.Spawn();
		Vulture.vSpeed = 8;
		player.gameObject.collider.enabled = false;
		Until(() => Vulture.transform.Find("vulture").animation.playing == "swooping");
		// Clearing every obstacle leaves the swoop only a miss to end in, while the tilt moves the
		// player out of its way.
		foreach (Transform piece in ground) Object.Destroy(piece.gameObject);
		Input.acceleration = new Vector3(0, 0.5f, 0);
		Until(() => Vulture.transform.Find("vulture").animation.playing == "miss", 100);
		Until(() => Vulture == null, 300);
		// Exactly one "flapping" sound is expected through the whole miss and departure.
		Assert.Single(Engine.Heard, "flapping");
		Assert.NotEqual(0, world.speed);
	}

	[Fact]
	public void VultureCrashingIntoAnObstacleScoresTwentyAndIsCountedAfterItsCrash() {
		player.gameObject.collider.enabled = false;
		game.monsters.Spawn();
		Vulture.vSpeed = 8;
		Until(() => Vulture.transform.Find("vulture").animation.playing == "pre-swoop");
		Place("R");
		Until(() => Vulture.transform.Find("vulture").animation.playing == "swooping");
		Input.acceleration = new Vector3(0, 0.5f, 0);
		Until(() => Bonus == 20, 100);
		Assert.Equal("crash", Vulture.transform.Find("vulture").animation.playing);
		// The kill is counted only after the crash plays, about a second later.
		Assert.Equal(0, game.vultureCount);
		Wait(1.02f);
		Assert.Equal(1, game.vultureCount);
		Assert.Null(Vulture);
	}

	[Fact]
	public void WolfChargesToTheCentreLineAndCatchesThePlayerOrIsOutrun() {
		player.gameObject.collider.enabled = false;
		game.monsters.SpawnWolf();
		Engine.Frame();
		Transform wolf = GameObject.Find("Wolf").transform;
		Until(() => wolf.gameObject.rigidbody.velocity.x != 0, 10);
		// The wolf runs toward x = 0 from whichever side it spawned, at 250 to 310 units per
		// second.
		Assert.Equal(-System.Math.Sign(wolf.position.x), System.Math.Sign(wolf.gameObject.rigidbody.velocity.x));
		Assert.InRange(System.Math.Abs(wolf.gameObject.rigidbody.velocity.x), 250, 310);
		Until(() => world.speed == 0, 50);
		Assert.Equal("eat-start", wolf.Find("wolf").animation.playing);
		Assert.Contains("wolfKill", Engine.Heard);
		Wait(3.02f);
		Assert.False(game.isRunning);

		Begin();
		game.monsters.SpawnWolf();
		Engine.Frame();
		// Tilts the player away from the wolf's side so it is outrun.
		Input.acceleration = new Vector3(0, GameObject.Find("Wolf").transform.position.x > 0 ? -0.5f : 0.5f, 0);
		Until(() => game.wolfCount == 1, 100);
		Assert.Equal(20, Bonus);
		Assert.NotEqual(0, world.speed);
	}

	[Fact]
	public void MusicButtonTogglesTheMusic() {
		AudioSource music = game.audio;
		Press(30, 610);
		Assert.False(music.isPlaying);
		// Style names carry a leading space as they appear in the drawn output.
		Assert.True(Shows(" muteStyle"));
		Press(30, 610);
		Assert.True(music.isPlaying);
		Assert.True(Shows(" unMuteStyle"));
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestoresMusicOnlyIfItWasOn() {
		Press(100, 610);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shows("box \"Paused\""));
		Assert.False(game.audio.isPlaying);
		float offset = world.offset;
		Wait(0.5f);
		Assert.Equal(offset, world.offset);
		Tap(100, 610);
		Assert.Equal(1, Time.timeScale);
		Assert.True(game.audio.isPlaying);
		// Muting before pausing means resume must leave the music off.
		Tap(30, 610);
		Tap(100, 610);
		Tap(100, 610);
		Assert.Equal(1, Time.timeScale);
		Assert.False(game.audio.isPlaying);
	}
}
