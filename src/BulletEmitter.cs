/*
 * Fires spreads of Bullet prefabs from this object while Fire is set, gated by a cooldown. Each
 * spawned bullet is parented under the Underworld object, rotated by a fan offset added to this
 * object's rotation, and given velocity along its own right axis.
 */
using UnityEngine;
using System.Collections;

public class BulletEmitter : MonoBehaviour {

	public GameObject Bullet;
	public float BulletSpeed;
	public float Cooldown;
	public int BulletsPerFire;
	public float BulletsSplit;
	public bool Fire;

	private bool canFire = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (canFire && Fire) {
			for (int i = 0; i < BulletsPerFire; i++) {
				// Offsets start at -BulletsSplit*(BulletsPerFire/2) and step by BulletsSplit. With
				// 3 bullets and a split of 10 they are -10, 0 and 10. Integer division makes 2
				// bullets give -10 and 0.
				spawnBullet(-BulletsSplit * (BulletsPerFire/2) + (BulletsSplit * i));
			}
		}
		
	}

	private void spawnBullet(float rotOffset) {
		GameObject newBullet = (GameObject) Instantiate(Bullet);
		newBullet.transform.parent = GameObject.Find("Underworld").transform;
		newBullet.transform.eulerAngles = transform.eulerAngles + new Vector3(0, 0, rotOffset);
		newBullet.transform.position = transform.position;
		Vector2 relativeVel = newBullet.transform.right * BulletSpeed;
		newBullet.rigidbody2D.velocity = relativeVel;
		// Every bullet starts a cooldown coroutine, and the first one to run sets canFire false,
		// so the next frame's Update skips firing.
		StartCoroutine(DoFireCooldown());
	}

	private IEnumerator DoFireCooldown() {
		canFire = false;
		yield return new WaitForSeconds(Cooldown);
		canFire = true;
	}
}
