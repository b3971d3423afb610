/*
 * Each frame, sets the parent PlayerController's Walking flag from horizontal input while not
 * jumping, then pushes that flag to this object's Animator and to every Animator on this object or
 * its children.
 */
using UnityEngine;

public class PlayerAnimationHandler : MonoBehaviour
{
    private PlayerController playerController;
    private Animator animator;

    // Use this for initialization
    void Start ()
    {
        // Expects the PlayerController on the direct parent, with this object as the animated
        // child.
        playerController = transform.parent.GetComponent<PlayerController>();
        animator = transform.GetComponent<Animator>();
    }
        
	
	// Update is called once per frame
	void Update ()
    {
        playerController.Walking = Input.GetAxis("Horizontal") != 0 && !playerController.Jumping;
        animator.SetBool("Walking", playerController.Walking);

        Animator[] animators = GetComponentsInChildren<Animator>();
        for(int i = 0; i < animators.Length; i++)
        {
            animators[i].SetBool("Walking", playerController.Walking);
        }
        
    }
}
