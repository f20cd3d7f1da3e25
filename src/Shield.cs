/*
 * On each collision, sets rb's velocity along the colliding object's right direction: 20 for
 * Bullet, 30 for BossBullet and 15 for anything else. It then plays the sound at a random pitch
 * between 0.8 and 1.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    public AudioSource sound;
    public Rigidbody2D rb;
    void OnCollisionEnter2D(Collision2D collision)
    {
        Vector2 v = collision.transform.right;
        if (collision.gameObject.CompareTag("Bullet"))
        {
            rb.velocity = v*20;
        }
        else if (collision.gameObject.CompareTag("BossBullet"))
        {
            rb.velocity = v*30;
        }
        else
        {
            rb.velocity = v*15;
        }
        sound.pitch = Random.Range(0.8f,1);
        sound.Play();
    }
}
