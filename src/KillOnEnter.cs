using UnityEngine;

public class KillOnEnter : MonoBehaviour {

	public string[] Tags;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		for (int i = 0; i < Tags.Length; i++) {
			if (other.tag == Tags[i]) {
				// Any number of tags can be listed, and matching one destroys the entering object.
				Destroy(other.gameObject);
			}
		}
	}
}
