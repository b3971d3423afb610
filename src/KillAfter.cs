using UnityEngine;

public class KillAfter : MonoBehaviour {

	public float Seconds;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The check runs before the decrement, so destruction can come one frame after the time
		// runs out.
		if (Seconds <= 0) {
			Destroy(this.gameObject);
		}

		Seconds -= Time.deltaTime;
	}
}
