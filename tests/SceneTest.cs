using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds objects as a scene holds them, in the engine stand-in, and steps its frames.
public abstract class SceneTest {
	protected const float Frame = 0.02f;

	protected SceneTest() { Engine.Reset(); }

	// Components are added after the parent is set, so the children of a prefab stay assets.
	protected static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged") {
		GameObject gameObject = new GameObject(name) { tag = tag };
		if (parent != null) gameObject.transform.parent = parent.transform;
		gameObject.transform.localPosition = new Vector3(x, y, 0);
		return gameObject;
	}

	// An object with a body and a collider, such as a player, an enemy or a bullet.
	protected static GameObject Body(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged") {
		GameObject gameObject = Make(name, parent, x, y, tag);
		gameObject.AddComponent<Rigidbody2D>();
		gameObject.AddComponent<Collider2D>();
		return gameObject;
	}

	protected static GameObject MainCamera() {
		GameObject camera = Make("Main Camera", tag: "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<Animator>();
		return camera;
	}

	protected static void Run(float seconds) {
		for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Step(Frame);
	}

	// The directions, in whole degrees, that the bullets under the given parent travel in.
	protected static float[] Angles(GameObject parent) {
		return parent.transform.Cast<Transform>().Select(b => (float) Math.Round(Mathf.Atan2(b.rigidbody2D.velocity.y, b.rigidbody2D.velocity.x) * Mathf.Rad2Deg)).ToArray();
	}
}
