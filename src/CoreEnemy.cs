/*
 * Boss core that keeps itself afloat and cycles timed attack phases on its two animators. After 1
 * s it starts a Lazer and Cool phase lasting 13 s, then a Missile phase lasting 10 s, and repeats.
 * RiseOff freezes both animators and starts bossmovie; dead spawns deadparticle and removes the
 * core.
 */
using UnityEngine;
using Cinemachine;

public class CoreEnemy : MonoBehaviour
{
    public Rigidbody2D rb;
    public Animator anim;
    public Animator needleanim;
    int attacktype;
    float timer;
    public LayerMask ground;
    public GameObject deadparticle;
    public BossMovie bossmovie;
    bool isattack = true;
    void Start()
    {
        anim.SetTrigger("GetUp");
        needleanim.SetTrigger("GetUp");
        timer = 1;
    }
    // Update is called once per frame
    void Update()
    {
        // Pushes up on every frame that ground lies within 15 units below, so the core hovers
        // rather than landing.
        if (Physics2D.Raycast(transform.position, Vector2.down, 15, ground))
        {
            rb.AddForce(Vector2.up * 1500);
        }
        if (!isattack)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                anim.SetTrigger("Missile");
                isattack = true;
                timer = 10;
            }
        }
        else
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                anim.SetBool("Bomb 0", false);
                needleanim.SetTrigger("Lazer");
                anim.SetTrigger("Cool");
                isattack = false;
                timer = 13;
            }
        }

    }
    public void RiseOff()
    {
        anim.enabled = false;
        needleanim.enabled = false;
        bossmovie.PLAY();
    }
    public void dead()
    {
        Instantiate(deadparticle, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
