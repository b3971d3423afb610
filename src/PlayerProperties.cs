/*
 * Carries the player's chosen look from one scene to the next. While the character creation
 * selectors exist, Update copies their current picks into the public fields each frame. Setup runs
 * on Start and again after every level load. It tints the body sprite and swaps the Accessory,
 * Clothing and Eyes children under "Player/Body" for new instances of the chosen prefabs.
 */
using UnityEngine;

public class PlayerProperties : MonoBehaviour
{
    public Color RenderColor;
    public GameObject Accessory;
    public GameObject Clothing;
    public GameObject Eyes;

    // The character creation scene's selectors; they are gone once the level changes.
    public ColorSelector ColorSelector;
    public AccessorySelector AccessorySelector;
    public AccessorySelector ClothingSelector;
    public AccessorySelector EyesSelector;

    private bool characterCreation;

    // Use this for initialization
    void Start()
    {
        // Keeps this component and its chosen values alive across scene loads, so OnLevelWasLoaded
        // can apply them in the next level.
        GameObject.DontDestroyOnLoad(this);
        Setup();
    }

    void Update()
    {
        // The choice is kept here and applied by Setup on the next level load.
        characterCreation = ColorSelector != null;
        // A null ColorSelector marks any scene other than character creation. The other three
        // selectors are read without a null check, so they must be set whenever ColorSelector is.
        if (characterCreation)
        {
            RenderColor = ColorSelector.SelectedItem;
            Accessory = AccessorySelector.SelectedItem;
            Clothing = ClothingSelector.SelectedItem;
            Eyes = EyesSelector.SelectedItem;
        }
    }

    void OnLevelWasLoaded()
    {
        Setup();
    }

    public void Setup()
    {
        // Needs an object at "Player/Body" with a SpriteRenderer and children named Accessory,
        // Clothing and Eyes. FindChild returns null for a missing child, and the .gameObject
        // access on that null fails.
        GameObject bodyGameObject = GameObject.Find("Player/Body");

        bodyGameObject.GetComponent<SpriteRenderer>().color = RenderColor;


        GameObject accessoryGameObject = bodyGameObject.transform.FindChild("Accessory").gameObject;
        GameObject clothingGameObject = bodyGameObject.transform.FindChild("Clothing").gameObject;
        GameObject eyesGameObject = bodyGameObject.transform.FindChild("Eyes").gameObject;

        // remove current accessory
        Destroy(accessoryGameObject);
        // Destroy only takes effect at the end of the frame, so the old parts still compare
        // non-null below and each branch spawns its replacement.
        Destroy(clothingGameObject);
        Destroy(eyesGameObject);



        if(accessoryGameObject != null) // spawn accessory
        {
            // Setting the parent keeps the world position, so localPosition is then set from the
            // prefab's own value to place the part relative to the body.
            accessoryGameObject = (GameObject)Instantiate(Accessory);
            accessoryGameObject.transform.parent = bodyGameObject.transform;
            accessoryGameObject.transform.localPosition = Accessory.transform.localPosition;
        }

        if(clothingGameObject != null)
        {
            clothingGameObject = (GameObject)Instantiate(Clothing);
            clothingGameObject.transform.parent = bodyGameObject.transform;
            clothingGameObject.transform.localPosition = Clothing.transform.localPosition;
        }

        if(eyesGameObject != null)
        {
            eyesGameObject = (GameObject)Instantiate(Eyes);
            eyesGameObject.transform.parent = bodyGameObject.transform;
            eyesGameObject.transform.localPosition = Eyes.transform.localPosition;
        }
    }
}
