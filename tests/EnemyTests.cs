/*
 * Drives the enemy-side scripts through small scenes, one per xunit fact. Each builds its objects
 * with SceneTest's helpers and the static builders here, advances the engine with Run by frames or
 * seconds, then asserts on health, materials, velocities, children of Underworld and objects that
 * compare equal to null. Destroy only takes effect at the end of a frame, so checks for a removed
 * object come after a Run. Scripts that spawn put their copies under an object named Underworld,
 * which a test makes whenever it counts them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Bullets and damage, the enemy gun, waves, exploding enemies, hazards and clean-up.
public class EnemyTests : SceneTest {
	static GameObject Shot(float x, float speed, float force = 0) {
		GameObject shot = Body("Bullet", x: x, tag: "Bullet");
		shot.rigidbody2D.velocity = new Vector2(speed, 0);
		Bullet bullet = shot.AddComponent<Bullet>();
		bullet.Damage = 1;
		bullet.Force = force;
		return shot;
	}

	/// <summary>
	/// The target's collider keeps the default 1 by 1 size, and its Health starts at 2, so two hits
	/// of Damage 1 bring it to zero.
	/// </summary>
	static HealthCounter Target(Material normal, Material flash) {
		GameObject target = Make("Enemy", x: 1);
		target.AddComponent<Collider2D>();
		target.AddComponent<SpriteRenderer>().sharedMaterial = normal;
		HealthCounter health = target.AddComponent<HealthCounter>();
		health.Health = 2;
		health.FlashMaterial = flash;
		return health;
	}

	[Fact]
	public void BulletHitTakesDamageOffFlashesTheSpriteAndIsDestroyed() {
		Material normal = new Material(), flash = new Material();
		HealthCounter health = Target(normal, flash);
		GameObject shot = Shot(0.5f, 1);

		// The shot starts half a unit from the target, inside its collider, so the hit comes in
		// the first frame's physics step. The shot is destroyed at that frame's end and so
		// compares equal to null.
		Run(Frame);
		Assert.Equal(1, health.Health);
		Assert.True(health.Alive);
		Assert.True(shot == null);
		Assert.Same(flash, health.GetComponent<SpriteRenderer>().sharedMaterial);
		// Together these bound the flash: it is still on 0.04 s after the hit frame and back to
		// normal one frame later.
		Run(0.04f);
		Assert.Same(flash, health.GetComponent<SpriteRenderer>().sharedMaterial);
		Run(Frame);
		Assert.Same(normal, health.GetComponent<SpriteRenderer>().sharedMaterial);
	}

	[Fact]
	public void SecondHitDuringAFlashDoesNotExtendItAndZeroHealthIsDead() {
		Material normal = new Material(), flash = new Material();
		HealthCounter health = Target(normal, flash);
		// Speed 0 keeps each shot on the target, and the second lands two frames after the first,
		// during its flash.
		Shot(0.5f, 0);
		Run(2 * Frame);
		Shot(0.5f, 0);
		Run(2 * Frame);
		Assert.Equal(0, health.Health);
		Assert.False(health.Alive);
		// Four frames after the first hit the normal material is back, so the second hit did not
		// restart the flash.
		Assert.Same(normal, health.GetComponent<SpriteRenderer>().sharedMaterial);
	}

	[Fact]
	public void BulletMeetingTheScreenEdgePushesTheScreenItsWay() {
		GameObject screen = Make("Screen");
		screen.AddComponent<Rigidbody2D>();
		// The edge is a child of the screen's Rigidbody2D object, so its collider counts for the
		// screen's body, not the shot's, and a contact forms.
		Make("Edge", screen, x: -0.5f, tag: "ScreenEdge").AddComponent<Collider2D>();
		GameObject shot = Shot(-1, -10, 100);

		Run(2 * Frame);
		// Force 100 is added in the contact frame and applied in the next physics step. Velocity
		// plus force times deltaTime, with mass 1, gives −100 × Frame.
		Assert.Equal(-100 * Frame, screen.rigidbody2D.velocity.x, 3);
		Assert.True(shot == null);
		// An enemy's shot is turned round to travel left, and still pushes left.
		Shot(-1, -10, 100).transform.eulerAngles = new Vector3(0, 0, 180);
		Run(2 * Frame);
		// The second push adds another −100 × Frame to a velocity that has had no other force.
		Assert.Equal(-200 * Frame, screen.rigidbody2D.velocity.x, 3);
	}

	[Fact]
	public void EmitterFiresAnEvenSpreadOncePerCooldownWhileFireIsSet() {
		GameObject underworld = Make("Underworld");
		BulletEmitter emitter = Make("Emitter").AddComponent<BulletEmitter>();
		// Facing 90 degrees with BulletsPerFire 3 and BulletsSplit 10 gives the angles 80, 90 and
		// 100 checked below.
		emitter.transform.eulerAngles = new Vector3(0, 0, 90);
		emitter.Bullet = Engine.Prefab("Bullet");
		emitter.Bullet.AddComponent<Rigidbody2D>();
		emitter.BulletSpeed = 5;
		emitter.BulletsPerFire = 3;
		emitter.BulletsSplit = 10;
		emitter.Cooldown = 1;

		Run(Frame);
		Assert.Equal(0, underworld.transform.childCount);
		emitter.Fire = true;
		Run(Frame);
		Assert.Equal(new[] { 80f, 90f, 100f }, Angles(underworld));
		// After the first volley, 0.9 s is still under the Cooldown of 1, so no new shots. The 0.2
		// s after it passes the cooldown and brings a second volley of three.
		Run(0.9f);
		Assert.Equal(3, underworld.transform.childCount);
		Run(0.2f);
		Assert.Equal(6, underworld.transform.childCount);
		emitter.Fire = false;
		// With Fire off, two more seconds bring nothing new.
		Run(2);
		Assert.Equal(6, underworld.transform.childCount);
	}

	static Spawn Spawner() {
		Spawn spawn = Make("Spawner", x: 5).AddComponent<Spawn>();
		spawn.Prefab = Engine.Prefab("Enemy");
		spawn.Prefab.AddComponent<Rigidbody2D>();
		spawn.Prefab.AddComponent<RunForward>().Speed = 2;
		return spawn;
	}

	[Fact]
	public void SpawnerSendsItsWaveOneEveryDelayTurnedRoundAndRunning() {
		GameObject underworld = Make("Underworld");
		Spawn spawn = Spawner();
		spawn.NumToSpawn = 2;
		spawn.Delay = 1;
		spawn.SpawnFacingRight = true;

		// With Delay 1 there is nothing at 0.9 s and the first enemy by 1.1 s. It has run at most
		// 0.1 s at speed 2 left of x 5, hence the range 4.5 to 5.
		Run(0.9f);
		Assert.Equal(0, underworld.transform.childCount);
		Run(0.2f);
		Assert.Equal(1, underworld.transform.childCount);
		Transform enemy = underworld.transform.GetChild(0);
		Assert.InRange(enemy.position.x, 4.5f, 5);
		// In the endless test below, SpawnFacingRight is left unset and the copy runs at +2
		// instead.
		Assert.Equal(-1, enemy.localScale.x);
		Assert.Equal(-2, enemy.rigidbody2D.velocity.x);
		// By 4.1 s a third delay would have passed too, but NumToSpawn 2 caps the wave.
		Run(3);
		Assert.Equal(2, underworld.transform.childCount);
	}

	[Fact]
	public void EndlessSpawnerGoesOnPastItsCountWithRandomDelays() {
		GameObject underworld = Make("Underworld");
		Spawn spawn = Spawner();
		spawn.NumToSpawn = 1;
		spawn.Endless = true;
		spawn.RandomDelay = true;
		spawn.RandDelayMin = 0.5f;
		spawn.RandDelayMax = 1;

		// Five seconds of delays drawn from 0.5 to 1 s allow about five to ten spawns, and the
		// asserted 4 to 10 leaves room for the first delay. Endless carries it past NumToSpawn 1.
		Run(5);
		Assert.InRange(underworld.transform.childCount, 4, 10);
		Assert.InRange(spawn.Delay, 0.5f, 1);
		Assert.Equal(2, underworld.transform.GetChild(0).rigidbody2D.velocity.x);
	}

	static GameObject Enemy() {
		GameObject enemy = Make("Enemy");
		enemy.AddComponent<Rigidbody2D>();
		enemy.AddComponent<RunForward>().Speed = 2;
		Make("Sprite", enemy).AddComponent<Animator>();
		GameObject trigger = Make("Trigger", enemy);
		trigger.AddComponent<Collider2D>();
		trigger.AddComponent<AudioSource>();
		ExplodeOnTrigger explode = trigger.AddComponent<ExplodeOnTrigger>();
		explode.Tags = new List<string> { "Bullet", "Player" };
		explode.ExplodeAnimLength = 0.5f;
		explode.ExplosionForce = new Vector2(100, 50);
		return enemy;
	}

	[Fact]
	public void EnemyExplodesOnATaggedContactAndPushesTheOtherAway() {
		// The player overlaps the Trigger child. ExplosionForce (100, 50) applied through one
		// physics step gives the velocity (100 × Frame, 50 × Frame).
		GameObject enemy = Enemy(), player = Body("Player", x: 0.5f, tag: "Player");

		Run(2 * Frame);
		Assert.True(enemy.GetComponentInChildren<AudioSource>().isPlaying);
		Assert.Null(enemy.GetComponent<RunForward>());
		Assert.True(enemy.GetComponentInChildren<Animator>().GetBool("Explode"));
		Assert.Equal(new Vector2(100 * Frame, 50 * Frame), player.rigidbody2D.velocity);
		// Half a second is the ExplodeAnimLength, after which the enemy is gone.
		Run(0.5f);
		Assert.True(enemy == null);
	}

	[Fact]
	public void EnemyExplodesOnlyOnceAndPushesLeftWhatComesFromTheLeft() {
		Enemy();
		GameObject first = Body("Bullet", x: -0.5f, tag: "Bullet");
		// The first bullet, left of the trigger, touches it in the first frame, and the second is
		// made only after the explosion has begun.
		Run(Frame);
		GameObject second = Body("Bullet", x: -0.5f, tag: "Bullet");
		Run(2 * Frame);
		// Coming from the left, the first bullet gets the x force negated, −100 × Frame, while the
		// second gets no push at all.
		Assert.Equal(-100 * Frame, first.rigidbody2D.velocity.x, 3);
		Assert.Equal(0, second.rigidbody2D.velocity.x);
	}

	[Fact]
	public void HazardDestroysOnlyListedTagsAndKillAfterRunsOut() {
		GameObject spikes = Make("Spikes");
		spikes.AddComponent<Collider2D>();
		spikes.AddComponent<KillOnEnter>().Tags = new[] { "Player" };
		// Player and crate start at the origin inside the spikes' collider. The spikes have no
		// Rigidbody2D, so each contact pairs the spikes with a body's collider.
		GameObject player = Body("Player", tag: "Player"), crate = Body("Crate");
		KillAfter smoke = Make("Smoke").AddComponent<KillAfter>();
		smoke.Seconds = 0.5f;

		// Smoke's Seconds is 0.5, so it is still there at 0.4 s and gone by 0.6 s.
		Run(0.4f);
		Assert.True(player == null);
		Assert.False(crate == null || smoke == null);
		Run(0.2f);
		Assert.True(smoke == null);
	}
}
