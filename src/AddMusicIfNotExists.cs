/*
 * At start, creates the music prefab only when no object tagged Music already exists.
 */
using UnityEngine;

public class AddMusicIfNotExists : MonoBehaviour {

	public GameObject MusicObject;

	void Start() {
		if (GameObject.FindGameObjectWithTag("Music") == null) {
			Instantiate(MusicObject);
		}
	}
}
