/*
 * Highlights this text while the mouse is inside its collider bounds, and loads Level while the
 * left button is held over it.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	public string Level;
	public Color TextColor;
	public Color HighlightColor;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Zeroing z drops the camera depth from the converted point so it can fall inside the 2D
		// collider's bounds.
		mousePos.z = 0;
		if (collider2D.bounds.Contains(mousePos)) {
			GetComponent<TextMesh>().color = HighlightColor;
			if (Input.GetMouseButton(0)) {
				Application.LoadLevel(Level);
			}
		}
		else {
			GetComponent<TextMesh>().color = TextColor;
		}
	}
}
