// The build's scene list, laid out in code as Unity's editor would have saved it: level 0 the
// opening, 1 the game, 2 the menu, and the prefabs that Resources.Load names. Textures, styles and
// sound clips are blank placeholders named after the field they fill.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Fills the two Engine tables the rest of the run reads: Levels, whose array index is the level
/// number that Engine.Load and Application.LoadLevel take, and Prefabs, path-keyed builders that
/// Engine.Prefab calls once on the first Resources.Load and then copies. Register must run before
/// Engine.Load, which indexes Levels directly. Each level and prefab builder composes GameObjects
/// through small helpers that create, parent and place objects, then give them renderers, trigger
/// spheres, sound sources and placeholder assets.
/// </summary>
public static class Scenes {
	public static void Register() {
		// Order fixes the numbering: Load(0) runs Opening, Load(1) Game and Load(2) Menu, and an
		// index of 3 or more throws IndexOutOfRangeException in Engine.Load.
		Engine.Levels = new Action[] { Opening, Game, Menu };
		// Each foreach iteration has its own rock variable, so each lambda keeps its own name:
		// "Obstacles/Tree_2" builds an object named Tree_2 of type Vertical, while the logs below
		// get Horizontal.
		foreach (string rock in new[] { "Rock_1", "Rock_2", "Rock_3", "Tree_1", "Tree_2", "Tree_3", "Bush_1", "Bush_2" })
			Engine.Prefabs["Obstacles/" + rock] = () => Obstacle(rock, "Vertical");
		foreach (string log in new[] { "log_1", "Log_2" })
			Engine.Prefabs["Obstacles/" + log] = () => Obstacle(log, "Horizontal");
		// Trigger returns the collider, so .gameObject leads back to the new object to take the
		// script and be returned; the radius 12 sphere has no body, so it reports only overlaps
		// with moving colliders such as the player's.
		Engine.Prefabs["Ground/GroundCollider"] = () => Trigger(Make("GroundCollider"), 12).gameObject.AddComponent<GroundSquareController>().gameObject;
		Engine.Prefabs["Scenery/SideGrass"] = () => Shown("SideGrass", null);
		Engine.Prefabs["Scenery/SideTreeA"] = () => Shown("SideTreeA", null);
		Engine.Prefabs["Props/feetPrint"] = () => Shown("feetPrint", null);
		Engine.Prefabs["Props/Apple"] = () => Prop("Apple");
		Engine.Prefabs["Props/Antlers"] = () => Prop("Antlers");
		Engine.Prefabs["Monster"] = Monster;
		Engine.Prefabs["Wolf"] = Wolf;
	}

	static void Opening() {
		GameObject opening = Make("Opening");
		opening.AddComponent<OpeningScript>();
		Animation intro = opening.AddComponent<Animation>();
		// The indexer creates the "intro" state on first use; a length of 4 with the default wrap
		// mode makes Animation.Advance stop it after 4 seconds of scaled time, 200 frames at the
		// 0.02 step.
		intro["intro"].length = 4;
		intro.Play("intro");
		Sound(opening, "intro");
		Sound(opening, "squawk");
	}

	static void Menu() => Dress(Make("Menu").AddComponent<MainMenuController>());

	static void Game() {
		GameObject game = Make("Game", tag: "Game");
		Dress(game.AddComponent<GameController>());
		// Play records "music" in Engine.Heard while the level is being built, so the first wait
		// report lists it; the other two sources only hold their clips.
		Sound(game, "music").Play();
		Sound(game, "boosh");
		Sound(game, "gameOver");

		GameObject player = Make("Player", tag: "Player");
		Dress(player.AddComponent<PlayerController>());
		// The CharacterController makes the player and every collider under it count as moving,
		// which Engine.Physics requires before it reports any trigger overlap.
		player.AddComponent<CharacterController>().radius = 5;
		Sound(player, "deerSounds");
		player.AddComponent<ParticleEmitter>();
		GameObject deer = Make("deer", player.transform);
		deer.AddComponent<Animation>();
		deer.AddComponent<ParticleEmitter>().emit = true;
		Transform bone = deer.transform;
		// Walks down the path, making each name a child of the one before, so head ends six levels
		// below COG1 and the antlers hang under head.
		foreach (string name in "COG1/spine/chest/neckbase/neckmid/necktop/head".Split('/')) bone = Make(name, bone).transform;
		// The antlers start with a disabled Renderer, so Renderer.isVisible is false for them
		// until something enables it.
		Shown("antlers", bone).renderer.enabled = false;
		Shown("shadow", player.transform);
		Make("killPoint", player.transform, at: new Vector3(0, 3, 0));
		// killRange has no body of its own; Moves climbs its parents to the player's
		// CharacterController, so this radius 12 trigger still reports overlaps.
		Trigger(Make("killRange", player.transform, "PlayerKillRange"), 12);

		Make("World", tag: "World").AddComponent<WorldController>();
		// A sphere of radius 600 centred at y -600 has its top at y 0, where the player runs;
		// because it is neither a trigger nor moving, it reports only against a trigger on a
		// moving object.
		Make("Ground", at: new Vector3(0, -600, 0)).AddComponent<SphereCollider>().radius = 600;
		Make("MonsterSpawn", tag: "MonsterSpawn", at: new Vector3(0, 40, -150)).AddComponent<MonstersController>();
		// The two wolf spawns mirror each other at x 90 and -90, both 85 ahead in z.
		Make("WolfSpawn", tag: "WolfSpawn", at: new Vector3(90, 0, 85));
		Make("WolfSpawn", tag: "WolfSpawn", at: new Vector3(-90, 0, 85));
	}

	static GameObject Obstacle(string name, string type) {
		GameObject obstacle = Make(name);
		obstacle.AddComponent<ObstacleController>().type = type;
		obstacle.AddComponent<ParticleEmitter>();
		Trigger(obstacle, 8);
		Shown("obs", obstacle.transform);
		return obstacle;
	}

	static GameObject Prop(string tag) {
		GameObject prop = Make(tag);
		// Apple and Antlers both get the same visual child, named "apple 1"; the tag argument both
		// names and tags the pickup child, which holds the script, the sound and the radius 8
		// trigger.
		Shown("apple 1", Make("anim", prop.transform).transform);
		GameObject pickup = Make("pickup", prop.transform, tag);
		Dress(pickup.AddComponent<PowerupController>());
		Sound(pickup, "pickup");
		Trigger(pickup, 8);
		return prop;
	}

	static GameObject Monster() {
		GameObject monster = Make("Monster");
		Dress(monster.AddComponent<MonsterController>());
		monster.AddComponent<Rigidbody>();
		Sound(monster, "flapping");
		monster.AddComponent<ParticleEmitter>();
		Trigger(monster, 6);
		GameObject vulture = Make("vulture", monster.transform);
		vulture.AddComponent<Animation>();
		// The Vulture tag goes on the rendered bone object, not on the Monster root, which stays
		// Untagged.
		Shown("boneCOG", vulture.transform).tag = "Vulture";
		Shown("shadow", monster.transform);
		// This second trigger sits on a MonsterCollide-tagged child and counts as moving because
		// its parent, the monster, has a Rigidbody.
		Trigger(Make("collide", monster.transform, "MonsterCollide"), 6);
		return monster;
	}

	static GameObject Wolf() {
		GameObject wolf = Make("Wolf", tag: "Wolf");
		wolf.AddComponent<WolfController>();
		wolf.AddComponent<Rigidbody>();
		Trigger(wolf, 10);
		Sound(wolf, "laugh");
		Sound(wolf, "wolfKill");
		GameObject mesh = Make("wolf", wolf.transform);
		mesh.AddComponent<Animation>();
		Shown("wolf", mesh.transform);
		return wolf;
	}

	/// <summary>
	/// The parent is set before localPosition, so at is measured from the parent; with no parent it
	/// is the world position.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, string tag = "Untagged", Vector3 at = default) {
		// The constructor registers the object in Engine.objects, which is why Engine.Prefab trims
		// off whatever objects a prefab builder made.
		var made = new GameObject(name) { tag = tag };
		made.transform.parent = parent;
		made.transform.localPosition = at;
		return made;
	}

	static GameObject Shown(string name, Transform parent) {
		GameObject shown = Make(name, parent);
		shown.AddComponent<Renderer>();
		return shown;
	}

	static SphereCollider Trigger(GameObject owner, float radius) {
		SphereCollider trigger = owner.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		trigger.radius = radius;
		return trigger;
	}

	static AudioSource Sound(GameObject owner, string clip) {
		AudioSource source = owner.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip);
		return source;
	}

	// Fills each public texture, style and sound field with a placeholder named after it.
	static void Dress(MonoBehaviour script) {
		// GetFields with no flags returns only public fields, and each type test is an exact
		// match, so private fields and fields of any other declared type are left as they are.
		foreach (FieldInfo field in script.GetType().GetFields()) {
			if (field.FieldType == typeof(Texture2D)) field.SetValue(script, new Texture2D(field.Name));
			if (field.FieldType == typeof(GUIStyle)) field.SetValue(script, new GUIStyle(field.Name));
			if (field.FieldType == typeof(AudioClip)) field.SetValue(script, new AudioClip(field.Name));
		}
	}
}
