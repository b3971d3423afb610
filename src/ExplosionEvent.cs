/*
 * Plays a delayed explosion: after Delay seconds it sets the Explode animator flag and plays the
 * audio, then destroys this object after ExplodeAnimLength. It starts from a direct Trigger call,
 * or from Update while TriggerExplosion is set.
 */
using UnityEngine;
using System.Collections;

public class ExplosionEvent : MonoBehaviour
{
    public float Delay;
    public float ExplodeAnimLength;
    public bool TriggerExplosion;

    private bool triggered;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (TriggerExplosion && !triggered)
        {
            Trigger();
        }
	}

    public void Trigger()
    {
        // triggered only guards the Update path; each direct Trigger call starts another
        // coroutine.
        triggered = true;
        StartCoroutine(Explode());
    }

    IEnumerator Explode()
    {
        yield return new WaitForSeconds(Delay);
        GetComponent<Animator>().SetBool("Explode", true);
        GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(ExplodeAnimLength);

        Destroy(gameObject);
    }
}
