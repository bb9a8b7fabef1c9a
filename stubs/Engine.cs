// Stand-in for the engine's player loop, the part the host drives: the build's levels and the
// prefabs (laid out by the host), one frame at a time of one fixed step, plain sphere triggers,
// coroutines, and what was heard and drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public const float Step = 0.02f;
		public static Action[] Levels = new Action[0];
		public static Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		public static int Level = -1;
		public static Vector3? Tap;
		public static readonly List<string> Heard = new List<string>(), Drawn = new List<string>();

		internal static int pending = -1;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, double until)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static double clock;

		public static void Load(int level) {
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			routines.Clear();
			touching.Clear();
			doomed.Clear();
			pending = -1;
			Level = level;
			Levels[level]();
		}

		// A prefab is built once, out of the scene, and copied by Instantiate.
		internal static GameObject Prefab(string path) {
			if (!prefabs.TryGetValue(path, out GameObject prefab)) {
				int count = objects.Count;
				// A path with no registered builder throws KeyNotFoundException here, whereas
				// Unity's Resources.Load returns null.
				prefabs[path] = prefab = Prefabs[path]();
				objects.RemoveRange(count, objects.Count - count);
			}
			return prefab;
		}

		public static IEnumerable<T> All<T>() where T : Component =>
			objects.SelectMany(o => o.components.OfType<T>()).ToList();

		public static void Frame() {
			Time.deltaTime = Step * Time.timeScale;
			clock += Time.deltaTime;
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.started)) Call(b, "FixedUpdate");
				Physics();
			}
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.started)) Call(b, "Update");
			foreach (var r in routines.ToList()) {
				routines.Remove(r);
				if (!r.owner.gameObject.destroyed) {
					if (clock + 1e-6 < r.until) routines.Add(r); else Run(r.owner, r.routine);
				}
			}
			foreach (Animation a in All<Animation>()) a.Advance(Time.deltaTime);
			Drawn.Clear();
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.started)) Call(b, "OnGUI");
			Tap = null;
			foreach (GameObject o in doomed) Remove(o);
			doomed.Clear();
			if (pending >= 0) Load(pending);
		}

		static void Remove(GameObject o) {
			o.destroyed = true;
			objects.Remove(o);
			foreach (Transform child in o.transform) Remove(child.gameObject);
			if (o.transform.parent != null) o.transform.SetParent(null);
		}

		internal static object Call(MonoBehaviour b, string method, params object[] args) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			// Disabled behaviours are still called here, whereas Unity skips Start, Update,
			// FixedUpdate and OnGUI on a behaviour whose enabled is false.
			if (m == null || b.gameObject.destroyed) return null;
			return m.Invoke(b, m.GetParameters().Length == args.Length ? args : null);
		}

		// Runs a coroutine up to its next yield; a WaitForSeconds counts scaled time.
		internal static object Run(MonoBehaviour owner, IEnumerator routine) {
			if (routine.MoveNext()) routines.Add((owner, routine, routine.Current is WaitForSeconds w ? clock + w.seconds : clock));
			return routine;
		}

		// Each Rigidbody moves by its velocity; two colliders that start or stop overlapping, one a
		// trigger and one on (or under) a Rigidbody or CharacterController, tell both sides.
		static void Physics() {
			// Bodies move by their velocity alone here, whereas Unity's Rigidbody also falls under
			// gravity by default and is pushed back by solid colliders.
			foreach (Rigidbody body in All<Rigidbody>()) body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			var colliders = All<Collider>().Where(c => c.enabled).ToList();
			var moving = colliders.Where(Moves).ToHashSet();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && (moving.Contains(a) || moving.Contains(b)) && (a.Center - b.Center).magnitude < a.Radius + b.Radius) now.Add((a, b));
				}
			}
			var before = touching;
			touching = now;
			foreach (var (a, b) in now.Where(p => !before.Contains(p))) Tell(a, b, "OnTriggerEnter");
			var live = colliders.ToHashSet();
			foreach (var (a, b) in before.Where(p => !now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2))) Tell(a, b, "OnTriggerExit");
		}

		static bool Moves(Collider c) {
			for (Transform t = c.transform; t != null; t = t.parent) {
				if (t.gameObject.rigidbody != null || t.gameObject.GetComponent<CharacterController>() != null) return true;
			}
			return false;
		}

		static void Tell(Collider a, Collider b, string message) {
			foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, message, b);
			foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, message, a);
		}
	}
}
