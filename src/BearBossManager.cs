/*
 * Watches the boss's child HealthCounter each frame and, once it is not Alive, runs the death
 * sequence a single time. The sequence sets the alive bear's Dead animator flag, fires every child
 * ExplosionEvent and waits DeadBearShowDelay. It then destroys the alive bear, makes the dead bear
 * and its face cover visible, and triggers the child PhysicsPinwheelSpawn. Start must find the
 * components and the BearAlive and BearDead children before Update reads them.
 */
using UnityEngine;
using System.Collections;

public class BearBossManager : MonoBehaviour
{
    /// <summary>
    /// Written into the alpha channel to reveal the dead bear sprites.
    /// </summary>
    private const float ALPHA_MAX = 255.0f;

    public float DeadBearShowDelay;

    private HealthCounter healthCounter;
    private ExplosionEvent[] explosionEvents;
    private PhysicsPinwheelSpawn pinwheelSpawn;
    private Transform bearAlive;
    private Transform bearDead;

    /// <summary>
    /// Set at the very start of BearDeath, so later Update calls do not start the coroutine again.
    /// </summary>
    private bool bearDeathTriggered = false;

	// Use this for initialization
	void Start ()
    {
        healthCounter = GetComponentInChildren<HealthCounter>();
        explosionEvents = GetComponentsInChildren<ExplosionEvent>();
        pinwheelSpawn = GetComponentInChildren<PhysicsPinwheelSpawn>();

        bearAlive = transform.FindChild("BearAlive");
        bearDead = transform.FindChild("BearDead");
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!bearDeathTriggered)
        {
            if (!healthCounter.Alive)
            {
                StartCoroutine(BearDeath());
            }
        }
	}

    IEnumerator BearDeath()
    {
        bearDeathTriggered = true;
        bearAlive.GetComponent<Animator>().SetBool("Dead", true);
        foreach (var explosion in explosionEvents)
        {
            explosion.Trigger();
        }

        yield return new WaitForSeconds(DeadBearShowDelay);

        Destroy(bearAlive.gameObject);

        Color c = bearDead.GetComponent<SpriteRenderer>().color;
        // The body's colour is copied with its alpha raised, and that same colour is then applied
        // to both the body and the FaceCover sprite.
        c.a = ALPHA_MAX;
        bearDead.GetComponent<SpriteRenderer>().color = c;
        bearDead.FindChild("FaceCover").GetComponent<SpriteRenderer>().color = c;

        pinwheelSpawn.Trigger();
    }
}
