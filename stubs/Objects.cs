// Stand-in for Unity's object model: Object (Instantiate as a deep copy, Destroy at the end of the
// frame), GameObject, Component with the old shortcut properties, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static Object Instantiate(Object original) => Copy((GameObject)original, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Copy((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent) {
			// The copy keeps the source's name, whereas Unity appends "(Clone)" to the name of an
			// instantiated object.
			var copy = new GameObject(source.name) { tag = source.tag };
			Transform from = source.transform, to = copy.transform;
			to.localScale = from.localScale;
			to.localRotation = from.localRotation;
			to.localPosition = from.localPosition;
			to.SetParent(parent);
			foreach (Component c in source.components.Skip(1)) {
				// MemberwiseClone shares every reference field with the source unless Copied
				// replaces it, whereas Unity copies serialized fields and remaps references into
				// the new hierarchy.
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				clone.Copied();
				copy.components.Add(clone);
			}
			foreach (Transform child in from.children) Copy(child.gameObject, to);
			return copy;
		}

		/// <summary>
		/// Only GameObjects can be destroyed here, and passing a component throws
		/// InvalidCastException, whereas Unity removes just that component.
		/// </summary>
		public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public Animation animation => GetComponent<Animation>();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		internal virtual void Copied() { }

		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public AudioSource audio => gameObject.audio;
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
		public ParticleEmitter particleEmitter => gameObject.particleEmitter;
		public Animation animation => gameObject.animation;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal override void Copied() => started = false;

		public object StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
		public object StartCoroutine(string method) => StartCoroutine((IEnumerator)Engine.Call(this, method));
	}

	public class Transform : Component, IEnumerable {
		Transform above;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			// Parent scale is ignored here, whereas Unity's world position also applies the scale
			// of the parents.
			get => above == null ? localPosition : above.position + above.rotation * localPosition;
			set => localPosition = above == null ? value : Quaternion.Inverse(above.rotation) * (value - above.position);
		}
		public Quaternion rotation {
			get => above == null ? localRotation : above.rotation * localRotation;
			set => localRotation = above == null ? value : Quaternion.Inverse(above.rotation) * value;
		}
		// Like Unity, a new parent keeps the world position and rotation.
		public Transform parent {
			get => above;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				rotation = r;
				position = p;
			}
		}
		internal void SetParent(Transform value) {
			above?.children.Remove(this);
			above = value;
			above?.children.Add(this);
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}
}
