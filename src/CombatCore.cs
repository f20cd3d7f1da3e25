/*
 * Passes every collision to HPmanager as a core hit. For Bullet, MiniBullet or ShotGunBullet it
 * also turns the sprite to shielldcolor, and Back restores startcolor 0.05 s later.
 */
using UnityEngine;

public class CombatCore : MonoBehaviour
{
    public HPmanager hpmanager;

    public Color startcolor;
    public Color shielldcolor;
    SpriteRenderer renderer;
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        hpmanager.CCollisionEnter2D(collision);
        if (collision.gameObject.tag == "Bullet" || collision.gameObject.tag == "MiniBullet" || collision.gameObject.tag == "ShotGunBullet")
        {
            renderer.color = shielldcolor;
            Invoke("Back", 0.05f);

        }
    }
    private void Back()
    {
        renderer.color = startcolor;
    }
}
