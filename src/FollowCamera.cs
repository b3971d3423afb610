using UnityEngine;

//Follows camera to always be in view
public class FollowCamera : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
		// Copies Z as well, so this object sits at the camera's depth.
		transform.position = Camera.main.transform.position;
	}
}
