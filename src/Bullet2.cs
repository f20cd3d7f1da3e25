/*
 * Timed bomb that counts blinktime down to zero, then spawns particle and destroys itself.
 * Meanwhile it swaps between the Nomal and White sprites and plays its AudioSource on each swap,
 * blinking faster as the fuse runs out.
 */
using UnityEngine;

public class Bullet2 : MonoBehaviour
{
    public GameObject particle;
    private SpriteRenderer MainSpriteRenderer;
    public Sprite Nomal;
    public Sprite White;
    public float blinktime;
    float timer;
    AudioSource audiosource;
    // Start is called before the first frame update
    void Start()
    {
        // The blink interval is a fifth of the remaining fuse, e.g. blinktime 2 gives a first swap
        // after 0.4 s.
        timer = blinktime / 5;
        MainSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        MainSpriteRenderer.sprite = Nomal;
        audiosource = this.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (0 < blinktime)
        {
            blinktime -= Time.deltaTime;
        }
        else
        {
            Instantiate(particle, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        if (0 < timer)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            audiosource.Play();
            if (MainSpriteRenderer.sprite == Nomal)
            {
                MainSpriteRenderer.sprite = White;
            }
            else
            {
                MainSpriteRenderer.sprite = Nomal;
            }
            // Below 0.2 s of remaining fuse the interval is held at 0.05 s instead of shrinking
            // further.
            if (blinktime >= 0.2f)
            {
                timer = blinktime / 5;
            }
            else
            {
                timer = 0.05f;
            }
        }
    }
}
