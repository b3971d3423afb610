using UnityEngine;

public class Bullet : MonoBehaviour {

	public float Force;
	public float Damage;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "ScreenEdge") {
			Vector2 force = transform.right * Force;
			// Turns the push to match the bullet's travel direction, whichever way it is rotated, so
			// a leftward bullet pushes the screen left.
			force.x = Mathf.Abs(force.x) * Mathf.Sign(transform.rigidbody2D.velocity.x);
			GameObject.Find ("Screen").rigidbody2D.AddForceAtPosition(force, transform.position);
		}
		else if (other.transform.GetComponent<HealthCounter>() != null) {
			other.transform.GetComponent<HealthCounter>().Hit(Damage);
		}

		// The bullet is destroyed on any trigger contact, including ones that deal no damage.
		Destroy(gameObject);

	}
}
