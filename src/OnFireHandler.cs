/*
 * Fires the player's weapon while the Fire axis is non-zero and the cooldown allows. Each shot
 * spawns BulletsPerFire bullets, fanned by BulletsSplit with random spray, and plays the audio
 * clip once per bullet. Velocity is mirrored by the sign of the player's x scale, so shots go the
 * way the player faces.
 */
using UnityEngine;
using System.Collections;

public class OnFireHandler : MonoBehaviour {

	public GameObject Bullet;
	public float BulletSpeed;
	public float BulletSpray;
	public Vector3 BulletSpawnPosition;
	public float Cooldown;
	public int BulletsPerFire;
	public float BulletsSplit;

	private Transform playerTransform;
	private bool canFire = true;

	// Use this for initialization
	void Start () {
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetAxis("Fire") != 0 && canFire) {
			for (int i = 0; i < BulletsPerFire; i++) {
				// Offsets fan from -BulletsSplit*(BulletsPerFire/2) in BulletsSplit steps; 3
				// bullets at a split of 5 give -5, 0 and 5.
				spawnBullet(-BulletsSplit * (BulletsPerFire/2) + (BulletsSplit * i));

				audio.PlayOneShot(audio.clip);
			}
		}
	}

	private void spawnBullet(float rotOffset) {
		GameObject newBullet = (GameObject) Instantiate(Bullet);
		newBullet.transform.parent = GameObject.Find("Underworld").transform;

		Vector3 rotation = transform.rotation.eulerAngles;
		rotation.z += Random.Range(-BulletSpray/2,BulletSpray/2);
		rotation.z += rotOffset;
		newBullet.transform.eulerAngles = rotation;

		// Both components are multiplied by the facing sign, and then y is multiplied by it again,
		// so only x flips. Facing left (-1), a (3,1) direction becomes (-3,1).
		Vector2 relativeVel = newBullet.transform.right * BulletSpeed * Mathf.Sign(playerTransform.localScale.x);
		relativeVel.y *= Mathf.Sign(playerTransform.localScale.x);
		newBullet.rigidbody2D.velocity = relativeVel;

		// BulletSpawnPosition is added in world space and is not mirrored by the player's facing.
		newBullet.transform.position = transform.position + BulletSpawnPosition + new Vector3(0, 0, -3);

		StartCoroutine(DoFireCooldown());
	}

	private IEnumerator DoFireCooldown() {
		canFire = false;
		yield return new WaitForSeconds(Cooldown);
		canFire = true;
	}
}
