// Stand-in for Unity's built-in components. Every collider is a sphere; Renderer.isVisible is
// "enabled and inside the fixed view box of the stand-in camera": x -150..150, y -150..250,
// z -100..320 (world units; the player runs at the origin). Sound, particles and animation only
// keep what was asked, for the host to show.
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Behaviour {
		public bool isTrigger;
		internal virtual Vector3 Center => transform.position;
		internal virtual float Radius => 0;
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 Center => transform.position + transform.rotation * center;
		internal override float Radius => radius;
	}

	public class CharacterController : Collider {
		public float radius = 0.5f;
		internal override float Radius => radius;
		public void Move(Vector3 motion) => transform.position = transform.position + motion;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Material {
		public Color color = new Color(1, 1, 1);
	}

	public class Renderer : Behaviour {
		public Material material = new Material();
		internal override void Copied() => material = new Material { color = material.color };
		public bool isVisible {
			get {
				Vector3 p = transform.position;
				return enabled && p.x >= -150 && p.x <= 150 && p.y >= -150 && p.y <= 250 && p.z >= -100 && p.z <= 320;
			}
		}
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class AnimationState {
		public string name;
		public float speed = 1, length = 1;
		public int layer;
		public WrapMode wrapMode;
	}

	// One clip plays at a time; queued clips follow one that ends. A clip the scene did not give is
	// a blank one of a second.
	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<string> queued = new List<string>();
		public string playing;
		float time;

		internal override void Copied() {
			states = new Dictionary<string, AnimationState>(states);
			queued = new List<string>();
		}

		public AnimationState this[string name] {
			get {
				if (!states.TryGetValue(name, out AnimationState state)) states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public bool isPlaying => playing != null;
		public void Play(string name) {
			queued.Clear();
			Start(name);
		}
		public void CrossFade(string name, float fadeLength = 0.3f) => Play(name);
		public void PlayQueued(string name) {
			if (playing == null) Start(name); else queued.Add(name);
		}
		public void Stop(string name) {
			if (playing == name) playing = null;
		}

		void Start(string name) {
			playing = this[name].name;
			time = 0;
		}

		internal void Advance(float deltaTime) {
			if (playing == null) return;
			AnimationState state = this[playing];
			time += deltaTime * state.speed;
			if (time < state.length || state.wrapMode == WrapMode.Loop || state.wrapMode == WrapMode.ClampForever) return;
			playing = null;
			if (queued.Count > 0) {
				Start(queued[0]);
				queued.RemoveAt(0);
			}
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;
		public void Play() {
			isPlaying = true;
			Engine.Heard.Add(clip?.name ?? gameObject.name);
		}
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip sound) => Engine.Heard.Add(sound?.name ?? gameObject.name);
	}

	public class ParticleEmitter : Behaviour {
		public bool emit;
		public int emitted;
		public void Emit() => emitted++;
	}

	public class Texture2D : Object {
		public Texture2D(string name) { this.name = name; }
	}

	public class GUIStyle {
		public string name;
		public GUIStyle(string name) { this.name = name; }
	}
}
