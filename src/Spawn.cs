using UnityEngine;

public class Spawn : MonoBehaviour
{
    public GameObject Prefab;

    public float Delay;

    public int NumToSpawn;
    public bool Endless;

    public bool SpawnFacingRight;

    public bool RandomDelay;
    public float RandDelayMin;
    public float RandDelayMax;

    float delayTimer;

    void Start()
    {
        // Start also rolls the first random delay when RandomDelay is set.
        setDelayTimer();
    }

    void Update()
    {
        // Check if the delay is over
        if(delayTimer >= Delay)
        {
            // If we can still spawn,
            // or we spawn endlessly
            if(NumToSpawn > 0 || Endless)
            {
                // Spawn object
                spawn();

                // Set the delay timer
                setDelayTimer();

                // decrement NumToSpawn
                if(!Endless)
                {
                    // Once NumToSpawn reaches 0 without Endless, the timer keeps counting but
                    // nothing more spawns.
                    NumToSpawn--;
                }
            }
        }

        delayTimer += Time.deltaTime;
    }

    void spawn()
    {
        // Spawn the object
        var instance = (GameObject)Instantiate(Prefab);
        // Requires an object named "Underworld" in the scene; spawned objects are parented to it.
        instance.transform.parent = GameObject.Find("Underworld").transform;

        // Face the spawned object the correct direction
        if(SpawnFacingRight)
        {
            Vector3 scale = instance.transform.localScale;
            scale.x = -scale.x;
            instance.transform.localScale = scale;
        }

        // move spawned object to the correct position
        instance.transform.position = transform.position;
    }

    void setDelayTimer()
    {
        // if should set to a random new delay, go ahead and do that
        if(RandomDelay)
        {
            // Random.Range with floats includes both ends; for example, a min of 1 and a max of 3
            // gives a delay anywhere from 1 to 3 seconds.
            Delay = Random.Range(RandDelayMin, RandDelayMax);
        }

        // Reset the timer
        delayTimer = 0;
    }
    
}
