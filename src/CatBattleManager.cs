/*
 * Runs a two-stage cat boss fight. Start hides the head, tongue and foot, then finds the pinwheel
 * spawner. It reuses a music clone that is already in the scene, or creates one that is kept
 * across scene loads. After CatEnterDelay the head appears. When the head's health reaches zero,
 * ChangeToFoot plays its exit animation and swaps in the foot; when the foot's health reaches
 * zero, EndBattle plays its explode animation, stops and destroys the music, and triggers the
 * pinwheel spawn.
 */
using UnityEngine;
using System.Collections;

public class CatBattleManager : MonoBehaviour
{
    public float CatEnterDelay;
    public float FootEnterDelay;
    public float FootAnimDelay;
    public float HairballDelay;
    public GameObject MusicPrefab;

    private Transform head;
    private Transform foot;
    private GameObject music;

    private HealthCounter headHealthCounter;
    private HealthCounter footHealthCounter;
    private EndgamePinwheelSpawn pinwheelSpawn;
    private bool headDead = false;
    private bool footDead = false;

    // Use this for initialization
    void Start()
    {
        //Get body parts
        head = transform.FindChild("Head");
        headHealthCounter = head.GetComponentInChildren<HealthCounter>();
        head.gameObject.SetActive(false);
        head.FindChild("Tongue").gameObject.SetActive(false);

        foot = transform.FindChild("Foot");
        footHealthCounter = foot.GetComponent<HealthCounter>();
        foot.gameObject.SetActive(false);

        pinwheelSpawn = GameObject.Find("PinwheelSpawn").GetComponent<EndgamePinwheelSpawn>();
        // Instantiate names copies with a (Clone) suffix, so this finds a copy of MusicPrefab that
        // was created earlier and survived a scene load through DontDestroyOnLoad.
        music = GameObject.Find(MusicPrefab.name + "(Clone)");
        if (music == null)
        {
            music = (GameObject)Instantiate(MusicPrefab);
            DontDestroyOnLoad(music);
        }

        StartCoroutine(StartBattle());
    }

    // Update is called once per frame
    void Update()
    {
        //When head dies
        if (head.gameObject.activeInHierarchy && headHealthCounter.Health <= 0 && !headDead)
        {
            // headDead is set in ChangeToFoot before its first yield, so this coroutine starts
            // only once; the foot branch is guarded by footDead in the same way.
            StartCoroutine(ChangeToFoot());
        }
        else if (foot.gameObject.activeInHierarchy && footHealthCounter.Health <= 0 && !footDead)
        {
            StartCoroutine(EndBattle());
        }
    }

    IEnumerator StartBattle()
    {
        yield return new WaitForSeconds(CatEnterDelay);

        head.gameObject.SetActive(true);
    }

    IEnumerator ChangeToFoot()
    {
        //Do head exit animation
        head.GetComponent<Animator>().SetBool("Exit", true);
        headDead = true;
        // Waiting one physics step and then frame by frame gives the animator time to enter the
        // state tagged Exit before its clip is read.
        yield return new WaitForFixedUpdate();
        do
        {
            yield return new WaitForEndOfFrame();
        }
        while (!head.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Exit"));

        // Multiplies the current clip's length by the state's normalizedTime. A 2 s clip at
        // normalizedTime 0.1 gives 0.2 s, and FootEnterDelay is then added to that.
        float animLength = head.GetComponent<Animator>().GetCurrentAnimationClipState(0)[0].clip.length * head.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;
        yield return new WaitForSeconds(animLength + FootEnterDelay);
        head.gameObject.SetActive(false);

        //Do foot enter animation
        foot.gameObject.SetActive(true);
    }

    IEnumerator EndBattle()
    {
        footDead = true;
        foot.GetComponent<Animator>().SetBool("Explode", true);
        do
        {
            yield return new WaitForEndOfFrame();
        }
        while (!foot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("Exit"));

        // The music stops as soon as the foot's animator reaches a state tagged Exit, before
        // either delay has passed.
        music.audio.Stop();

        yield return new WaitForSeconds(HairballDelay + FootAnimDelay);

        foot.gameObject.SetActive(false);
        pinwheelSpawn.Trigger();

        // The music is destroyed only after the pinwheel is triggered, so a later Start finds no
        // clone and creates a fresh one.
        Destroy(music);
    }
}
