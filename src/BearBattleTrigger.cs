/*
 * When a collider whose tag contains "Screen" enters this trigger, it runs a timed sequence. The
 * sequence removes the main camera's CameraFollow, waits DelayBeforeZoom, makes the screen body
 * kinematic, waits DelayBeforeEnter, then loads the TeddyBossBattle scene.
 */
using UnityEngine;
using System.Collections;

public class BearBattleTrigger : MonoBehaviour
{
    public float DelayBeforeZoom;
    public float DelayBeforeEnter;

    public float CameraZoomTo;
    public float CameraZoomY;
    public float CameraZoomSpeed;

    private GameObject screen;
    private GameObject player;

    // Use this for initialization
    void Start ()
    {
        screen = GameObject.FindGameObjectWithTag("Screen");
        player = GameObject.Find("Player");
    }
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        // Contains matches any tag that has Screen in it, not only a tag that is exactly Screen.
        if (other.tag.Contains("Screen"))
        {
            StartCoroutine(StartBossBattle(DelayBeforeZoom, DelayBeforeEnter));
        }
    }

    IEnumerator StartBossBattle(float zoomWait, float enterWait)
    {
        //Disable camera follow
        Destroy(Camera.main.GetComponent<CameraFollow>());

        yield return new WaitForSeconds(zoomWait);

        // A kinematic body is no longer moved by forces, so the screen holds still while the scene
        // waits to change.
        screen.rigidbody2D.isKinematic = true;

        yield return new WaitForSeconds(enterWait);

        Application.LoadLevel("TeddyBossBattle");
    }
}
