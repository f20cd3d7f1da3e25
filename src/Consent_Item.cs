/*
 * Dropped item that shows its Grow sprite while a collider tagged ArmCircle overlaps its trigger,
 * and returns to Nomal when that collider leaves.
 */
using UnityEngine;

public class Consent_Item : MonoBehaviour
{
    private SpriteRenderer MainSpriteRenderer;
    public Sprite Nomal;
    public Sprite Grow;
    void Start()
    {
        MainSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        MainSpriteRenderer.sprite = Nomal;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "ArmCircle")
        {
            MainSpriteRenderer.sprite = Grow;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "ArmCircle")
        {
            MainSpriteRenderer.sprite = Nomal;
        }
    }
}
