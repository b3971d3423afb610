using UnityEngine;

public class Persist : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
}
