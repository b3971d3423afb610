using UnityEngine;

public class CameraFollow : MonoBehaviour {

	/// <summary>
	/// A fixed Z keeps the camera in front of the 2D scene whatever the followed object's depth is.
	/// </summary>
	private const float CAMERA_STATIC_Z = -10.0f;

	public GameObject ObjectFollowing;
	public float SmoothingValue = 1.5f;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
		// Snaps straight to the target; SmoothingValue is not used here.
		Vector3 newLocation = ObjectFollowing.transform.position;
		newLocation.z = CAMERA_STATIC_Z;
		transform.position = newLocation;
	}

	public void ChangeObjectFollowing(GameObject obj) {
		ObjectFollowing = obj;
	}
}
