/*
 * When a collider with the configured Tag enters, waits Delay seconds, destroys the object tagged
 * Music, then loads SceneName.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneOnEnter : MonoBehaviour {

	public string SceneName;
	public string Tag;
	public float Delay;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == Tag) {
			StartCoroutine(ChangeScene());
		}
	}

	private IEnumerator ChangeScene() {
		yield return new WaitForSeconds(Delay);
		// Removing the music object here stops the current track from going on into SceneName.
		Destroy(GameObject.FindGameObjectWithTag("Music"));
		Application.LoadLevel(SceneName);
	}
}
