// Stand-in for the Unity engine, not Unity's own code: the built-in components that src/ calls, and input.
// Nothing is drawn or heard; each keeps the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine {

	// Mass 1 and no gravity: forces added since the last physics step change the velocity.
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		internal Vector2 force;

		public void AddForce(Vector2 force) { this.force = this.force + force; }

		public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }
	}

	// A box of the size the host gives, centred on the transform's position.
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);

		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class SpriteRenderer : Component {
		public Color color = new Color(1, 1, 1);
		public Material sharedMaterial;
	}

	public class MeshRenderer : Component {
		public string sortingLayerName;
		public int sortingOrder;
	}

	public class TextMesh : Component {
		public Color color;
	}

	public class Material : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { isPlaying = true; }
	}

	// Keeps its bools. The host says, as the controller asset would, which state a bool leads to when set true.
	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, AnimationClip> states = new Dictionary<string, AnimationClip>();
		AnimationClip state;
		double enteredAt;

		public void AddState(string boolName, string tag, float length) {
			states[boolName] = new AnimationClip { name = tag, length = length };
		}

		public bool GetBool(string name) { return bools.ContainsKey(name) && bools[name]; }

		public void SetBool(string name, bool value) {
			bools[name] = value;
			if (value && states.ContainsKey(name)) {
				state = states[name];
				enteredAt = Engine.time;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) {
			return state == null ? new AnimatorStateInfo() : new AnimatorStateInfo { tag = state.name, normalizedTime = (float) ((Engine.time - enteredAt) / state.length) };
		}

		public AnimationInfo[] GetCurrentAnimationClipState(int layer) {
			return state == null ? new AnimationInfo[0] : new[] { new AnimationInfo { clip = state } };
		}

		internal override Component Clone() {
			Animator copy = (Animator) base.Clone();
			copy.bools = new Dictionary<string, bool>(bools);
			return copy;
		}
	}

	public struct AnimatorStateInfo {
		internal string tag;
		public float normalizedTime;

		public bool IsTag(string tag) { return this.tag == tag; }
	}

	public struct AnimationInfo {
		public AnimationClip clip;
	}

	public class AnimationClip : Object {
		public float length;
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
				return camera == null ? null : camera.GetComponent<Camera>();
			}
		}

		// The screen point is taken in world units from the camera's position.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 camera = transform.position;
			return new Vector3(camera.x + position.x, camera.y + position.y, camera.z);
		}
	}

	// Fed by the host.
	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool[] mouseButtons = new bool[3];
		// The buttons as they were at the end of the last frame.
		internal static bool[] lastMouseButtons = new bool[3];
		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) { return axes.ContainsKey(axisName) ? axes[axisName] : 0; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseButtons[button] && !lastMouseButtons[button]; }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";

		// Carried out at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}
}
