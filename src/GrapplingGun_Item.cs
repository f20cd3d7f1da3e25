/*
 * Pickup for a thrown grappling gun that highlights itself while a collider tagged ArmCircle
 * overlaps its trigger. It swaps to the GrowPistol sprite and turns on its first child, then
 * reverts both when that collider leaves.
 */
using UnityEngine;

public class GrapplingGun_Item : MonoBehaviour
{
    private SpriteRenderer MainSpriteRenderer;
    public Sprite NomalPistol;
    public Sprite GrowPistol;
    GameObject light;
    void Start()
    {
        light = transform.GetChild(0).gameObject;
        light.SetActive(false);
        MainSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        MainSpriteRenderer.sprite = NomalPistol;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "ArmCircle")
        {
            MainSpriteRenderer.sprite = GrowPistol;
            light.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "ArmCircle")
        {
            MainSpriteRenderer.sprite = NomalPistol;
            light.SetActive(false);
        }
    }
}
