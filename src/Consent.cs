/*
 * Held item that attaches to its parent hand. On start it spawns a copy of bulletcanvas and fixes
 * its own local pose. POI throws it by spawning Consent_Item with the hand's velocity and
 * destroying both itself and that canvas.
 */
using UnityEngine;

public class Consent : MonoBehaviour
{
    public GameObject bulletcanvas;
    GameObject hand;
    Rigidbody2D rb;
    public GameObject Consent_Item;
    GameObject cloneCanvas;
    bool charging;
    void Start()
    {
        cloneCanvas = Instantiate(bulletcanvas, transform.position, Quaternion.identity);
        hand = transform.parent.gameObject;
        rb = hand.GetComponent<Rigidbody2D>();
        transform.localPosition = new Vector3(-0.12f, 0.6f, 0.0f);
        transform.localEulerAngles = new Vector3(0, 0, 180f);
        transform.localScale = new Vector3(5f, 1f, 1f);
        charging = false;
    }
    // Update is called once per frame
    void Update()
    {
        // charging only ever goes from false to true here, on the first right-click.
        if (Input.GetMouseButtonDown(1) && !charging)
        {
            charging = true;
        }
    }
    public void POI()
    {
        var clone = Instantiate(Consent_Item, transform.position, transform.rotation);
        clone.GetComponent<Rigidbody2D>().velocity = rb.velocity;
        Destroy(cloneCanvas);
        Destroy(gameObject);
    }
}
