using UnityEngine;

public class RotateToMouse : MonoBehaviour
{
    Transform playerTransform;

    // Use this for initialization
    void Start()
    {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }
	
	// Update is called once per frame
	void Update()
    {
        // calculate the direction from gun to mouse
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 dir = mousePos - transform.position;
        // Mirrors the x direction when the player faces left, since the gun's parent scale is
        // flipped. Example: player at -1, mouse to the left gives a positive x and an angle near
        // 0.
        float playerSign = Mathf.Sign(playerTransform.localScale.x);

        // Calculate angle needed to look at direction
        float angle = Mathf.Atan2(dir.y, dir.x * playerSign) * Mathf.Rad2Deg;

        // Rotate gun to face mouse
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}
}
