/*
 * Spawns a physics pinwheel after Delay seconds when Trigger is called, or at Start when
 * StartTriggered is set. The pinwheel is parented under the Underworld object, placed at this
 * spawner and given SpawnVelocity. Its child EndgamePinwheel then receives this spawner's Player,
 * OverworldCover and NextScene.
 */
using UnityEngine;
using System.Collections;

public class EndgamePinwheelSpawn : MonoBehaviour
{
    public GameObject PhysPinwheelPrefab;
    public GameObject Player;
    public GameObject OverworldCover;
    public string NextScene;
    
    public Vector2 SpawnVelocity;

    public float Delay;
    public bool StartTriggered;

    private bool isTriggered = false;

    // Use this for initialization
    void Start()
    {
        if (StartTriggered) { Trigger(); }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Trigger()
    {
        isTriggered = true;
        // isTriggered is only written, so every Trigger call starts another delayed spawn.
        StartCoroutine(SpawnPinwheel(Delay));
    }

    private IEnumerator SpawnPinwheel(float delay)
    {
        yield return new WaitForSeconds(delay);

        GameObject pinwheel = (GameObject)Instantiate(PhysPinwheelPrefab);
        pinwheel.transform.parent = GameObject.Find("Underworld").transform;
        pinwheel.transform.position = transform.position;
        pinwheel.rigidbody2D.velocity = SpawnVelocity;

        EndgamePinwheel trigger = pinwheel.GetComponentInChildren<EndgamePinwheel>();
        trigger.Player = Player;
        trigger.OverworldCover = OverworldCover;
        trigger.NextScene = NextScene;
    }
}
