// Stand-in for the Unity engine, not Unity's own code: the host's side. It keeps the scene's objects, steps
// frames as Unity's player loop does (Start, physics with trigger contacts, Update, coroutines, end of frame),
// and loads the levels whose objects the host builds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		// Builds a level's objects, as the scene file would; the host registers one for each level.
		public static Dictionary<string, Action> Levels = new Dictionary<string, Action>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroys = new List<Object>();
		internal static string pendingLevel;
		internal static double time;
		static int frame;
		static List<Routine> routines = new List<Routine>();
		static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double until;
		}

		public static void Reset() {
			objects.Clear();
			destroys.Clear();
			routines.Clear();
			contacts.Clear();
			Levels.Clear();
			pendingLevel = null;
			time = frame = 0;
			Application.loadedLevelName = "";
			Input.axes.Clear();
			Input.mouseButtons = new bool[3];
			Input.lastMouseButtons = new bool[3];
			Input.mousePosition = new Vector3();
		}

		// An object kept out of the scene as an asset: no messages, not found, survives loads.
		public static GameObject Prefab(string name) {
			GameObject prefab = new GameObject(name);
			prefab.asset = true;
			return prefab;
		}

		/// <summary>
		/// Each call is one frame with exactly one FixedUpdate and one physics step of the same
		/// deltaTime, where Unity may run fixed steps zero or several times per frame at its own
		/// fixed timestep.
		/// </summary>
		public static void Step(float deltaTime) {
			frame++;
			time += deltaTime;
			Time.deltaTime = deltaTime;

			for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0; ) {
				foreach (MonoBehaviour behaviour in fresh.Where(b => b.gameObject.InScene)) {
					behaviour.started = true;
					Send(behaviour, "Start");
				}
			}

			Broadcast("FixedUpdate");
			Physics(deltaTime);
			Resume(r => r.body.Current is WaitForFixedUpdate);
			Broadcast("Update");
			Resume(r => (r.body.Current == null || r.body.Current is WaitForSeconds) && r.frame < frame && time + 1e-5 >= r.until);
			Resume(r => r.body.Current is WaitForEndOfFrame);

			foreach (Object target in destroys.ToList()) {
				Component component = target as Component;
				if (component == null) {
					DestroyNow((GameObject) target);
				} else {
					component.gameObject.components.Remove(component);
					component.destroyed = true;
				}
			}
			destroys.Clear();
			Input.mouseButtons.CopyTo(Input.lastMouseButtons, 0);

			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.asset && !g.keep).ToList()) {
					DestroyNow(root);
				}
				if (Levels.ContainsKey(level)) Levels[level]();
				Application.loadedLevelName = level;
				foreach (MonoBehaviour behaviour in Behaviours()) {
					// The argument is the level's position among the registered Levels keys, where
					// Unity passes the level's build index.
					Send(behaviour, "OnLevelWasLoaded", Levels.Keys.ToList().IndexOf(level));
				}
			}
		}

		internal static List<GameObject> Scene() { return objects.Where(g => g.InScene).ToList(); }

		static List<MonoBehaviour> Behaviours() { return Scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

		static void Broadcast(string message) {
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
				if (behaviour.gameObject.InScene) Send(behaviour, message);
			}
		}

		// Messages are found by name, private ones included; one argument is passed where the method takes it.
		static void Send(MonoBehaviour behaviour, string message, object argument = null) {
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
				// An exception thrown by a message escapes Step and ends the frame there, where
				// Unity logs it and goes on with the other scripts.
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
		}

		internal static void AwakeAll(GameObject gameObject) {
			foreach (MonoBehaviour behaviour in gameObject.Tree().Where(g => g.InScene).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) {
				if (!behaviour.awoken) {
					behaviour.awoken = true;
					Send(behaviour, "Awake");
				}
			}
		}

		static void Physics(float deltaTime) {
			foreach (Rigidbody2D body in Scene().SelectMany(g => g.components.OfType<Rigidbody2D>())) {
				if (!body.isKinematic) {
					body.velocity = body.velocity + body.force * deltaTime;
					body.transform.position = body.transform.position + (Vector3) (body.velocity * deltaTime);
				}
				body.force = Vector2.zero;
			}

			// Trigger contacts: two active colliders on different bodies whose bounds overlap.
			List<Collider2D> colliders = Scene().SelectMany(g => g.components.OfType<Collider2D>()).ToList();
			HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Bounds a = colliders[i].bounds, b = colliders[j].bounds;
					if (Body(colliders[i]) != Body(colliders[j]) && Math.Abs(a.center.x - b.center.x) < (a.size.x + b.size.x) / 2
						&& Math.Abs(a.center.y - b.center.y) < (a.size.y + b.size.y) / 2) {
						touching.Add(Tuple.Create(colliders[i], colliders[j]));
					}
				}
			}
			foreach (Tuple<Collider2D, Collider2D> pair in touching.Except(contacts).ToList()) {
				Touch(pair, "OnTriggerEnter2D");
			}
			foreach (Tuple<Collider2D, Collider2D> pair in contacts.Except(touching).ToList()) {
				if (colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)) Touch(pair, "OnTriggerExit2D");
			}
			contacts = touching;
		}

		static Rigidbody2D Body(Collider2D collider) { return collider.GetComponentInParent<Rigidbody2D>(); }

		static void Touch(Tuple<Collider2D, Collider2D> pair, string message) {
			foreach (MonoBehaviour behaviour in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList()) {
				Send(behaviour, message, pair.Item2);
			}
			foreach (MonoBehaviour behaviour in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToList()) {
				Send(behaviour, message, pair.Item1);
			}
		}

		// Runs at once up to the first yield; null and WaitForSeconds resume after Update, the others at their point.
		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Advance(new Routine { owner = owner, body = body });
		}

		static void Advance(Routine routine) {
			if (!routine.body.MoveNext()) return;
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.frame = frame;
			routine.until = time + (wait == null ? 0 : wait.seconds);
			routines.Add(routine);
		}

		// A routine that yields again while its point is served waits for the next one; it ends with its owner.
		static void Resume(Func<Routine, bool> due) {
			foreach (Routine routine in routines.Where(due).ToList()) {
				routines.Remove(routine);
				// A routine is dropped only when its owner is destroyed, and it keeps running
				// while the owner's object is inactive, where Unity stops an object's coroutines
				// when it is deactivated.
				if (routine.owner != null) Advance(routine);
			}
		}

		internal static GameObject Instantiate(GameObject original) {
			GameObject copy = Copy(original, null);
			copy.name = original.name + "(Clone)";
			// The clone is always active, where Unity gives it the original's active state.
			copy.activeSelf = true;
			AwakeAll(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent) {
			GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.parentTransform = parent;
			if (parent != null) parent.children.Add(copy.transform);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localAngle = original.transform.localAngle;
			foreach (Component component in original.components.Where(c => !(c is Transform))) {
				Component clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copy.transform);
			}
			return copy;
		}

		static void DestroyNow(GameObject gameObject) {
			foreach (Transform child in gameObject.transform.children.ToList()) {
				DestroyNow(child.gameObject);
			}
			if (gameObject.transform.parentTransform != null) gameObject.transform.parentTransform.children.Remove(gameObject.transform);
			gameObject.destroyed = true;
			gameObject.components.ForEach(c => c.destroyed = true);
			objects.Remove(gameObject);
		}
	}
}
