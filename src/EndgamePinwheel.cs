/*
 * Ends the game when the player touches this pinwheel. The first Player entry keeps the player
 * across loads, strips the child sprites, and starts two coroutines that run side by side.
 * DropHairball plays the hairball drop, freezes the player and, after 0.2 s, hides every child of
 * the player. EndScene waits GameOverDelay, shows the GameOver object under the screen, waits
 * ZoomDelay, then plays the music prefab once and starts the camera animation.
 */
using UnityEngine;
using System.Collections;

public class EndgamePinwheel : MonoBehaviour
{
    public GameObject OverworldCover;
    public GameObject Player;
    public GameObject MusicPrefab;
    public string NextScene;
    public float ZoomDelay;
    public float GameOverDelay;

    private GameObject hairball;
    private GameObject screen;
    /// <summary>
    /// Set on the first Player entry, so the end sequence starts only once.
    /// </summary>
    private bool endStarted;

    // Use this for initialization
    void Start()
    {
        // Start runs after EndgamePinwheelSpawn has set these fields on a new instance, so these
        // scene lookups replace the values it assigned.
        OverworldCover = GameObject.Find("OverworldCover");
        Player = GameObject.FindGameObjectWithTag("Player");

        hairball = GameObject.Find("Hairball");
        screen = GameObject.Find("Screen");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && !endStarted)
        {
            endStarted = true;
            DontDestroyOnLoad(Player);

            //Remove sprites
            foreach (Transform child in transform)
            {
                // Only the SpriteRenderer components of direct children are removed; the child
                // GameObjects stay.
                Destroy(child.GetComponent<SpriteRenderer>());
            }

            //Start animations
            StartCoroutine(DropHairball());
            StartCoroutine(EndScene(Camera.main.GetComponent<Animator>()));
        }
    }

    private IEnumerator DropHairball()
    {
        hairball.GetComponent<Animator>().SetBool("Drop", true);
        // Turning off CanMove and zeroing velocity hold the player in place while the hairball
        // drops.
        Player.GetComponent<PlayerController>().CanMove = false;
        Player.rigidbody2D.velocity = Vector2.zero;

        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < Player.transform.childCount; i++)
        {
            Player.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    private IEnumerator EndScene(Animator cameraAnim)
    {
        yield return new WaitForSeconds(GameOverDelay);
        screen.transform.FindChild("GameOver").gameObject.SetActive(true);
        yield return new WaitForSeconds(ZoomDelay);

        GameObject music = (GameObject)Instantiate(MusicPrefab);
        music.audio.Play();
        // loop is cleared after Play starts, so the track plays through once.
        music.audio.loop = false;
        cameraAnim.SetBool("DoAnim", true);
    }
}
