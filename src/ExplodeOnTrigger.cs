/*
 * Makes a running object explode when a rigidbody with one of the listed Tags touches this
 * trigger. It plays a sound, removes the parent's RunForward, stops the parent, and sets the
 * Explode animator flag. It then pushes the other body away and destroys the parent after
 * ExplodeAnimLength. The exploding flag limits this to one explosion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplodeOnTrigger : MonoBehaviour
{

    public List<string> Tags;
    public float ExplodeAnimLength;
    public Vector2 ExplosionForce;

    private bool exploding = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (Tags.Contains(other.tag))
        {
            if (other.GetComponent<Rigidbody2D>() != null && !exploding)
            {
                exploding = true;
                GetComponent<AudioSource>().Play();
                //Stop running
                Destroy(transform.GetComponentInParent<RunForward>());
                transform.parent.rigidbody2D.velocity = Vector2.zero;
                transform.parent.GetComponentInChildren<Animator>().SetBool("Explode", true);

                //Apply explosion physics
                if ((transform.position - other.transform.position).x > 0)
                {
                    // When this object is to the right of the other body, the x force is negated
                    // so the push goes left; this writes to the field itself.
                    ExplosionForce.x *= -1;
                }
                other.rigidbody2D.AddForceAtPosition(ExplosionForce, transform.position);
                StartCoroutine(Explode());
                
            }
        }
    }

    private IEnumerator Explode()
    {
        yield return new WaitForSeconds(ExplodeAnimLength);

        // Destroying the parent also removes this child trigger.
        Destroy(transform.parent.gameObject);
    }

}
