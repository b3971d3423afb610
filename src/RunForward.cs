using UnityEngine;

public class RunForward : MonoBehaviour
{
    public float Speed;

	// Use this for initialization
	void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update()
    {
        Vector2 vel = rigidbody2D.velocity;
        // Runs toward the side its x scale points to; Spawn flips that scale to choose the
        // direction.
        vel.x = Speed * Mathf.Sign(transform.localScale.x);
        rigidbody2D.velocity = vel;
	}
}
