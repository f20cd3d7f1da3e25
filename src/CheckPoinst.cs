/*
 * Activates a checkpoint the first time a player-layer collider comes within 2 units: its
 * collider, light and sprite switch on and one particle effect spawns. The collider stays enabled
 * for only 0.6 s before Checkout turns it off, and the one flag keeps the activation from
 * repeating.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class CheckPoinst : MonoBehaviour
{
    private BoxCollider2D col;
    private Light2D light;
    private SpriteRenderer spre;
    public GameObject particle;

    public LayerMask playerlayer;

    bool one = false;

    AudioSource audiosource;
    void Start()
    {
        col = GetComponent<BoxCollider2D>();
        light = GetComponent<Light2D>();
        spre = GetComponent<SpriteRenderer>();
        audiosource=GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Physics2D.OverlapCircle(transform.position, 2f, playerlayer)&&!one)
        {
            col.enabled = true;
            light.enabled = true;
            spre.enabled= true;
            if (!one)
            {
                Invoke("Checkout", 0.6f);
                Instantiate(particle, transform.position, Quaternion.identity);
                one = true;
            }
            
        }

    }

    void Checkout()
    {
        col.enabled = false;
    }
}
