// Stand-in for the Unity engine, not Unity's own code: objects, components and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

#pragma warning disable 660, 661
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object) a == null || a.destroyed, bNull = (object) b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Only GameObjects can be copied here and any other Object fails the cast, where Unity
		/// also copies a component together with its object.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Instantiate((GameObject) original); }

		// Deferred to the end of the frame.
		public static void Destroy(Object obj) {
			if (obj != null) Engine.destroys.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject gameObject = target as GameObject ?? ((Component) target).gameObject;
			gameObject.Root().keep = true;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, asset, keep;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool InScene { get { return !destroyed && activeInHierarchy && !Root().asset; } }

		internal GameObject Root() { return transform.parent == null ? this : transform.parent.gameObject.Root(); }

		internal IEnumerable<GameObject> Tree() {
			return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
		}

		public void SetActive(bool value) {
			activeSelf = value;
			// Only Awake is sent, since this stub never sends OnEnable or OnDisable, which Unity
			// sends when the active state changes.
			Engine.AwakeAll(this);
		}

		// Awake comes at once when the object is active in the scene, else when it is first activated.
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.AwakeAll(this);
			return component;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() {
			return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		// A name, or a "Parent/Child" path; active objects in the scene only.
		public static GameObject Find(string path) {
			string[] names = path.Split('/');
			return Engine.Scene().FirstOrDefault(g => Matches(g.transform, names, names.Length - 1));
		}

		static bool Matches(Transform transform, string[] names, int i) {
			return transform != null && transform.gameObject.name == names[i] && (i == 0 || Matches(transform.parent, names, i - 1));
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			// An undefined tag gives null here, like a tag no object carries, where Unity throws
			// for a tag that is not defined.
			return Engine.Scene().FirstOrDefault(g => g.tag == tag);
		}
	}

	public class Component : Object {
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		public T GetComponentInParent<T>() {
			T found = GetComponent<T>();
			return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
		}

		// The copy that Instantiate makes: every field, and a life of its own.
		internal virtual Component Clone() {
			// Lists and other reference fields stay shared with the original, where Unity's
			// Instantiate gives serialized lists and arrays copies of their own.
			Component copy = (Component) MemberwiseClone();
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal float localAngle;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			// Scale is not kept and localScale stays as it was, where Unity's parent setter keeps
			// the world scale too.
			set {
				Vector3 worldPosition = position, worldAngles = eulerAngles;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = worldPosition;
				eulerAngles = worldAngles;
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles {
			get { return new Vector3(0, 0, localAngle + (parent == null ? 0 : parent.eulerAngles.z)); }
			set { localAngle = value.z - (parent == null ? 0 : parent.eulerAngles.z); }
		}

		public Quaternion rotation {
			get { return Quaternion.AngleAxis(eulerAngles.z, Vector3.forward); }
			set { eulerAngles = value.eulerAngles; }
		}

		public Vector3 right { get { return Rotate(new Vector3(1, 0, 0), eulerAngles.z); } }

		Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + Rotate(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z), localAngle);
			return parent == null ? local : parent.TransformPoint(local);
		}

		Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = Rotate((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition, -localAngle);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		static Vector3 Rotate(Vector3 v, float degrees) {
			double angle = degrees * Math.PI / 180;
			return new Vector3((float) (v.x * Math.Cos(angle) - v.y * Math.Sin(angle)), (float) (v.x * Math.Sin(angle) + v.y * Math.Cos(angle)), v.z);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// A direct child by name, inactive ones too.
		public Transform FindChild(string name) { return children.FirstOrDefault(child => child.gameObject.name == name); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
