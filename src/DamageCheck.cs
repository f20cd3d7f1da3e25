/*
 * Sits on one body part and passes its collisions to HPmanager as head or normal hits, depending
 * on Head. For the bullet tags it also sends Damagee to the head object and reacts: a head part
 * gets a knockback impulse and a particle, any other part a smaller impulse and a 0.05 s color
 * flash. Once die is set, collisions are ignored, but stay triggers still go to NTriggerStay2D.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageCheck : MonoBehaviour
{
    Rigidbody2D rb;
    public HPmanager hpmanager;
    public GameObject head;
    public bool Head;

    public Color startcolor;
    public Color shielldcolor;
    SpriteRenderer renderer;

    public bool die;
    public GameObject particle9;
    private void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (!die)
        {
            if (Head)
            {
                hpmanager.HCollisionEnter2D(collision);
            }
            else
            {
                hpmanager.NCollisionEnter2D(collision);
            }
            // Bullet, MiniBullet and BossBullet push 20 on the head or 10 elsewhere along the
            // bullet's right axis; ShotGunBullet pushes harder, 30 or 20.
            if (collision.gameObject.tag == "Bullet" || collision.gameObject.tag == "MiniBullet" || collision.gameObject.tag == "BossBullet")
            {
                head.SendMessage("Damagee");
                if (Head)
                {
                    // A part without a Rigidbody2D has rb null from Start, so only the push is
                    // skipped.
                    if (rb != null)
                        rb.AddForce(collision.transform.right * 20, ForceMode2D.Impulse);
                    // Turns the particle's up axis onto the bullet's right axis, so it points
                    // along the shot.
                    Instantiate(particle9, transform.position, Quaternion.FromToRotation(Vector3.up, collision.transform.right));
                }
                else
                {
                    if (rb != null)
                        rb.AddForce(collision.transform.right * 10, ForceMode2D.Impulse);
                    renderer.color = shielldcolor;
                    Invoke("Back", 0.05f);
                }
            }
            else if (collision.gameObject.tag == "ShotGunBullet")
            {
                head.SendMessage("Damagee");
                if (Head)
                {
                    if (rb != null)
                        rb.AddForce(collision.transform.right * 30, ForceMode2D.Impulse);
                    Instantiate(particle9, transform.position, Quaternion.FromToRotation(Vector3.up, collision.transform.right));
                }
                else
                {
                    if (rb != null)
                        rb.AddForce(collision.transform.right * 20, ForceMode2D.Impulse);
                    renderer.color = shielldcolor;
                    Invoke("Back", 0.05f);
                }
            }
        }
    }

    /// <summary>
    /// Not gated by die, so lava, blast, recovery and jump triggers keep applying.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        hpmanager.NTriggerStay2D(collision);
    }
    private void Back()
    {
        renderer.color = startcolor;
    }
}
