/*
 * Reloads the current scene SceneRestartDelay seconds after no object tagged Player exists.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

    public float SceneRestartDelay;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // This is checked every frame, so each frame without a player starts another restart
        // coroutine until the level loads.
        if (player == null)
        {
            StartCoroutine(RestartScene(SceneRestartDelay));
        }
	}

    /// <summary>
    /// The tag lookup runs on every access, so the player's destruction shows up at once.
    /// </summary>
    private GameObject player
    {
        get
        {
            return GameObject.FindGameObjectWithTag("Player");
        }
    }

    private IEnumerator RestartScene(float sDelay)
    {
        yield return new WaitForSeconds(sDelay);

        Application.LoadLevel(Application.loadedLevelName);
    }
}
