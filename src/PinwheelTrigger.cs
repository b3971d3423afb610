using UnityEngine;
using System.Collections;

public class PinwheelTrigger : MonoBehaviour {

	public GameObject OverworldCover;
	public GameObject Player;
    private GameObject music;
	public string NextScene;
	private bool triggered;

	// Use this for initialization
	void Start () {
		OverworldCover = GameObject.Find("OverworldCover");
		Player = GameObject.FindGameObjectWithTag("Player");
        music = GameObject.FindGameObjectWithTag("Music");
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter2D(Collider2D other) {
		// triggered keeps further Player entries from repeating these steps.
		if (other.tag == "Player" && !triggered) {
			triggered = true;
			DontDestroyOnLoad(Player);

			//Remove sprites
			foreach (Transform child in transform) {
				Destroy(child.GetComponent<SpriteRenderer>());
			}

            //Destroy music (to make sure)
            if (music != null)
            {
                music.audio.Stop();
                Destroy(music);
            }

			//Start animations
			Camera.main.GetComponent<Animator>().SetBool("DoAnim", true);
			StartCoroutine(EndScene(Camera.main.GetComponent<Animator>()));
		}
	}

	private IEnumerator EndScene(Animator cameraAnim) {
		yield return new WaitForSeconds(0.2f);
		// After a short 0.2 second wait the cover is removed; the next level loads 1.6 seconds
		// after the touch.
		Destroy(OverworldCover.gameObject);
		yield return new WaitForSeconds(1.4f);
		Application.LoadLevel(NextScene);
	}
}
