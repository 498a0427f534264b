/*
 * On any trigger contact, plays its sound, hides and disables itself, then destroys the object two
 * seconds later.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    public int energyValue = 20;

    private void OnTriggerEnter2D(Collider2D other)
    {
        GetComponent<AudioSource>().Play();
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;
        Destroy(gameObject, 2f);
    }
}
