using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public bool CanMove = true;

    private const float JUMP_FORCE = 300;

    public bool Jumping;
    public bool Walking;

    public GameObject Gun;

    private Animator animator;

    private const float ANIM_HOP_HEIGHT = 0.4f;
    private const float ANIM_WALK_LENGTH = 0.35f;

    // Use this for initialization
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update()
    {

        if(CanMove)
        {
            handleMovement();
        }
    }    

    void handleMovement()
    {
        // Get player's current velocity
        Vector2 currentVel = rigidbody2D.velocity;
        // Get input
        float inputX = Input.GetAxis("Horizontal");
        
        // Handle movement
        if(inputX != 0)
            currentVel.x = inputX * 3;              // Multiply by move speed

        // Set the rigidbody of the player to the calculated velocity
        rigidbody2D.velocity = currentVel;

        // Handle jumping
        if(Input.GetAxis("Jump") > 0 && !Jumping)
        {
            // A one-shot force of 300 units while Jumping blocks repeats until a trigger below the
            // player resets it.
            rigidbody2D.AddForce(new Vector2(0, JUMP_FORCE));
            Jumping = true;
        }            

        // Rotate player to face mouse position
        Vector3 localScale = transform.localScale;
        // Sign of the mouse's x offset: +1 or -1 flips the whole sprite horizontally. A zero
        // offset yields +1, so facing right is the default.
        localScale.x = Mathf.Sign(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x);
        transform.localScale = localScale;

        // Update walking state
        Walking = Input.GetAxisRaw("Horizontal") != 0 && !Jumping;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only a trigger whose centre lies below the player counts as landing; bullets are
        // excluded so shots passing underneath don't restore the jump.
        if(other.transform.position.y < transform.position.y && other.transform.tag != "Bullet")
        {
            Jumping = false;
        }
    }

    void OnTriggerExit2D(Collider2D other) // Possiblity of weird weird behaviour upon round corner edges of obstacles
    {
        // Leaving a lower trigger other than a bullet marks the player airborne, which also stops
        // walking until the next landing.
        if(other.transform.position.y < transform.position.y && other.transform.tag != "Bullet")
        {
            Jumping = true;
        }
    }
}
