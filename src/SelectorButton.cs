/*
 * Highlights the button's text while the mouse is over its collider. On each click it shifts the
 * selected index of the parent AccessorySelector or ColorSelector by Value, within that selector's
 * item range.
 */
using UnityEngine;

public class SelectorButton : MonoBehaviour
{
    AccessorySelector parentSelector;
    ColorSelector colorParent;

    public Color TextColor;
    public Color HighlightColor;

    /// <summary>
    /// Step added per click. A negative value moves the selection back.
    /// </summary>
    public int Value = 1;

    void Start()
    {
        // Either lookup may be null, and each branch below checks its own parent.
        parentSelector = transform.parent.GetComponent<AccessorySelector>();
        colorParent = transform.parent.GetComponent<ColorSelector>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // ScreenToWorldPoint returns the camera's z, so z is zeroed before the flat bounds test.
        mousePos.z = 0;
        if(collider2D.bounds.Contains(mousePos))
        {
            GetComponent<TextMesh>().color = HighlightColor;

            // Clicked, not held: the index changes once per press, and stops only at 0 or
            // Count-1.
            if (Input.GetMouseButtonDown(0))
            {
                // A step that would leave the range is skipped, not clamped. With Count 3, index 1
                // and Value 2, 1+2=3 is not below 3, so the index stays 1.
                if (parentSelector != null &&
                    parentSelector.SelectedItemIndex + Value >= 0 &&
                    parentSelector.SelectedItemIndex + Value < parentSelector.Items.Count)
                    parentSelector.SelectedItemIndex += Value;

                if (colorParent != null &&
                    colorParent.SelectedItemIndex + Value >= 0 &&
                    colorParent.SelectedItemIndex + Value < colorParent.Items.Count)
                    colorParent.SelectedItemIndex += Value;
            }
        }
        else
        {
            GetComponent<TextMesh>().color = TextColor;
        }
    }
}
