/*
 * Tracks hit points. Hit subtracts damage and swaps the sprite's shared material to FlashMaterial
 * for FLASH_TIME seconds, and Alive reports whether Health is above zero.
 */
using UnityEngine;
using System.Collections;

public class HealthCounter : MonoBehaviour
{
    private const float FLASH_TIME = 0.06f;

    private bool flashing = false;

    public float Health;
    public Material FlashMaterial;

    private Material normMaterial;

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

    }

    public void Hit(float damage)
    {
        Health -= damage;

        // A hit during a flash still lowers Health but does not restart the flash, so the saved
        // normal material is never replaced by FlashMaterial.
        if (!flashing)
        {
            StartCoroutine(Flash());
        }
    }

    /// <summary>
    /// Zero counts as dead: Health 10 hit for 10 leaves 0, and Alive is false.
    /// </summary>
    public bool Alive { get { return (Health > 0); } }

    private IEnumerator Flash()
    {
        flashing = true;

        normMaterial = transform.GetComponent<SpriteRenderer>().sharedMaterial;
        transform.GetComponent<SpriteRenderer>().sharedMaterial = FlashMaterial;

        yield return new WaitForSeconds(FLASH_TIME);

        transform.GetComponent<SpriteRenderer>().sharedMaterial = normMaterial;

        flashing = false;
    }
}
