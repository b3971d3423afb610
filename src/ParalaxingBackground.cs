/*
 * Moves two background layers in step with how far the player has moved from its start position,
 * with each axis scaled by that layer's multiplier. Each FixedUpdate recomputes the positions from
 * the stored origins instead of adding to them.
 */
using UnityEngine;

public class ParalaxingBackground : MonoBehaviour
{

    public Vector2 MultiplierOne;
    public Vector2 MultiplierTwo;

    private Vector2 origin;
    private Vector2 layerOneLocOrigin;
    private Vector2 layerTwoLocOrigin;

    private Transform layerOne;
    private Transform layerTwo;
    private Transform moon;
    private Transform player;

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("Player").transform;
        // The player's world position at Start is the reference point that movement is measured
        // from.
        origin = player.position;
        layerOne = transform.FindChild("Layer1");
        layerOneLocOrigin = layerOne.localPosition;
        layerTwo = transform.FindChild("Layer2");
        layerTwoLocOrigin = layerTwo.localPosition;
        moon = transform.FindChild("moon");
    }

    void FixedUpdate()
    {
        Vector2 movement = (Vector2)player.position - origin;

        // A player moved by (10, 2) with MultiplierOne of (0.5, 0.1) shifts layer one by (5, 0.2)
        // from its starting local position.
        Vector2 newPosOne = new Vector2(movement.x * MultiplierOne.x, movement.y * MultiplierOne.y) + layerOneLocOrigin;
        layerOne.localPosition = newPosOne;

        Vector2 newPosTwo = new Vector2(movement.x * MultiplierTwo.x, movement.y * MultiplierTwo.y) + layerTwoLocOrigin;
        layerTwo.localPosition = newPosTwo;
    }
}
