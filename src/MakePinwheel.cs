/*
 * Once the BombSpawner's Spawn component reports a NumToSpawn of zero, waits 1.5 s and creates one
 * pinwheel under the Underworld object. That pinwheel's PinwheelTrigger will load LevelOne.
 */
using UnityEngine;
using System.Collections;

public class MakePinwheel : MonoBehaviour {

	public GameObject PinwheelPrefab;
	public GameObject BombSpawner;

	private bool startedCoroutine = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (BombSpawner.GetComponent<Spawn>().NumToSpawn == 0) {
			if (!startedCoroutine) {
				StartCoroutine(SpawnPinwheel(1.5f));
			}
		}
	}

	IEnumerator SpawnPinwheel(float delay) {
		// Set before the wait, so Update, which keeps seeing zero, starts no further spawns.
		startedCoroutine = true;

		yield return new WaitForSeconds(delay);

		Transform pinwheel = ((GameObject)Instantiate(PinwheelPrefab)).transform;
		pinwheel.parent = GameObject.Find("Underworld").transform;
		Vector3 pos = pinwheel.localPosition;
		// Only z of the local position is reset to 0; x and y keep the prefab's values relative to
		// Underworld.
		pos.z = 0;
		pinwheel.localPosition = pos;

		pinwheel.GetComponent<PinwheelTrigger>().NextScene = "LevelOne";
	}
}
