// Does Unity's part for one level: builds the scene's objects with the scripts on them, steps frames,
// feeds input as a player would, and prints what happens once a second.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program {
	/// <summary>
	/// The local position is set after parenting, so x is measured from the parent. The Gun at 0.5
	/// sits half a unit right of the Player. Set before parenting, the parent setter would keep it
	/// as a world position instead.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, string tag = "Untagged") {
		GameObject gameObject = new GameObject(name) { tag = tag };
		if (parent != null) gameObject.transform.parent = parent.transform;
		gameObject.transform.localPosition = new Vector3(x, 0, 0);
		return gameObject;
	}

	static void Overworld() {
		// Main looks Underworld up by name each frame, and the bullets and running enemies it
		// counts are Underworld's children. The Rigidbody2D on Screen makes RightEdge's collider
		// part of the screen's body for trigger contacts.
		GameObject underworld = Make("Underworld"), screen = Make("Screen");
		screen.AddComponent<Rigidbody2D>();
		Make("RightEdge", screen, 16, "ScreenEdge").AddComponent<Collider2D>().size = new Vector2(1, 10);
		Make("OverworldCover");
		Make("GameController").AddComponent<GameController>().SceneRestartDelay = 2;

		GameObject player = Make("Player", tag: "Player");
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<Collider2D>();
		player.AddComponent<PlayerController>();
		GameObject body = Make("Body", player);
		body.AddComponent<SpriteRenderer>();
		body.AddComponent<Animator>();
		body.AddComponent<PlayerAnimationHandler>();
		GameObject gun = Make("Gun", player, 0.5f);
		gun.AddComponent<RotateToMouse>();
		gun.AddComponent<AudioSource>();
		OnFireHandler fire = gun.AddComponent<OnFireHandler>();
		// Prefabs stay out of the scene, so their scripts get no Awake or Start until Instantiate
		// copies them. The tag, scale, children and component fields set here are carried into
		// each copy.
		fire.Bullet = Engine.Prefab("Bullet");
		fire.Bullet.tag = "Bullet";
		fire.Bullet.AddComponent<Rigidbody2D>();
		fire.Bullet.AddComponent<Collider2D>().size = new Vector2(0.2f, 0.2f);
		fire.Bullet.AddComponent<Bullet>().Force = 5;
		fire.BulletSpeed = 12;
		fire.BulletsPerFire = 1;
		fire.BulletSpawnPosition = new Vector3(0.6f, 0, 0);
		fire.Cooldown = 0.25f;

		GameObject camera = Make("Main Camera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<Animator>();
		camera.AddComponent<CameraFollow>().ObjectFollowing = player;

		Spawn wave = Make("BombSpawner", x: 10).AddComponent<Spawn>();
		wave.Prefab = Engine.Prefab("Bomb");
		wave.Prefab.transform.localScale = new Vector3(-1, 1, 1);
		wave.Prefab.AddComponent<Rigidbody2D>();
		wave.Prefab.AddComponent<RunForward>().Speed = 1.5f;
		Make("Sprite", wave.Prefab).AddComponent<Animator>();
		GameObject trigger = Make("Trigger", wave.Prefab);
		trigger.AddComponent<Collider2D>();
		trigger.AddComponent<AudioSource>();
		ExplodeOnTrigger explode = trigger.AddComponent<ExplodeOnTrigger>();
		// Every clone shares this one list, since component copies are memberwise.
		explode.Tags = new List<string> { "Bullet", "Player" };
		explode.ExplodeAnimLength = 0.3f;
		explode.ExplosionForce = new Vector2(50, 20);
		wave.NumToSpawn = 3;
		wave.Delay = 1;

		MakePinwheel maker = Make("PinwheelMaker").AddComponent<MakePinwheel>();
		maker.BombSpawner = wave.gameObject;
		maker.PinwheelPrefab = Engine.Prefab("Pinwheel");
		maker.PinwheelPrefab.transform.localPosition = new Vector3(12, 0, 0);
		maker.PinwheelPrefab.AddComponent<Collider2D>();
		maker.PinwheelPrefab.AddComponent<PinwheelTrigger>();
		Make("Blades", maker.PinwheelPrefab).AddComponent<SpriteRenderer>();
	}

	static void Main() {
		// LoadLevel only marks the level pending. This first Step runs Overworld at its end, and
		// the new scripts get Start on the next Step.
		Engine.Levels["Overworld"] = Overworld;
		Application.LoadLevel("Overworld");
		Engine.Step(0.02f);
		// The loop runs at most 600 frames of 0.02 s, which is twelve seconds, and stops as soon
		// as another level is loaded.
		for (int frame = 1; frame <= 600 && Application.loadedLevelName == "Overworld"; frame++) {
			GameObject underworld = GameObject.Find("Underworld");
			bool pinwheel = underworld.GetComponentInChildren<PinwheelTrigger>() != null;
			// Stand, aim ahead at the wave and fire; once the pinwheel is there, walk into it.
			Input.axes["Horizontal"] = pinwheel ? 1 : 0;
			Input.axes["Fire"] = pinwheel ? 0 : 1;
			// ScreenToWorldPoint adds this to the camera's position, so the aim point is five
			// units right of the camera.
			Input.mousePosition = new Vector3(5, 0, 0);
			Engine.Step(0.02f);
			// Every 50 frames is once a second, and a level change prints one last line.
			if (frame % 50 == 0 || Application.loadedLevelName != "Overworld") {
				Vector3 position = GameObject.Find("Player").transform.position;
				int bullets = 0, enemies = 0;
				// Underworld was found before the step. If that step loaded another level,
				// Underworld was destroyed and compares equal to null, so nothing is counted.
				if (underworld != null) {
					bullets = underworld.GetComponentsInChildren<Bullet>().Length;
					enemies = underworld.GetComponentsInChildren<RunForward>().Length + GameObject.Find("BombSpawner").GetComponent<Spawn>().NumToSpawn;
				}
				Console.WriteLine("{0,5:0.0}s  player ({1:0.0}, {2:0.0})  bullets in flight {3}  enemies left {4}  pinwheel {5}  level {6}",
					frame * 0.02f, position.x, position.y, bullets, enemies, pinwheel ? "yes" : "no", Application.loadedLevelName);
			}
		}
	}
}
