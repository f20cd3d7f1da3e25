/*
 * Keeps hit points for the player or, with Enemy set, for an enemy, and turns hits reported by
 * DamageCheck and CombatCore into damage. Normal hits cost least, head hits more and core hits
 * most. isdamaging shuts out further normal and head hits until Retu clears it. Update drives the
 * player's dying effect while HP is above 0 and at most 3, and at zero or below it sends RiseOff
 * for an enemy or DIE for the player. Trigger contact adds lava and blast damage over time,
 * healing with a new spawn point, and jump pads.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPmanager : MonoBehaviour
{
    public bool Enemy;
    /// <summary>
    /// A float because many hits remove fractions; Recovery clamps it to 0..10.
    /// </summary>
    public float HP;

    public AudioSource audiosource;
    public AudioClip damageSound;
    public AudioClip damageSound2;
    private bool isdamaging;

    /// <summary>
    /// Shares Retu with isdamaging, so a jump pad's 0.5 s reset also ends a damage lockout, and a
    /// damage reset can clear isjumping early.
    /// </summary>
    private bool isjumping;
    private bool ikkai;
    public movement movementscript;

    public Animator postanim;
    // Start is called before the first frame update
    void Start()
    {
        // movement.Dead is accessed through the type, so this reset is shared by every movement
        // instance.
        movement.Dead = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Enemy)
        {
            if (HP <= 3 && HP > 0)
            {
                postanim.SetBool("Dying", true);
                // Intensity rises as HP falls: HP 3 gives 0.55, HP 1 gives 1.05 and HP 0.5 gives
                // 1.175.
                postanim.SetFloat("Dying_intensity", 1.3f - HP / 4.0f);
            }
            else
            {
                postanim.SetBool("Dying", false);
            }
        }
        // Not latched, so the message repeats each frame while HP stays at or below zero;
        // receivers keep their own once-guards.
        if (HP <= 0)
        {
            if (Enemy)
                SendMessage("RiseOff");
            else
                SendMessage("DIE");
        }
    }
    /// <summary>
    /// Normal hits: Bullet and BossBullet cost 1, MiniBullet 0.5 and ShotGunBullet 0.8.
    /// ShotGunBullet leaves isdamaging unset, so pellets landing together each count.
    /// </summary>
    public void NCollisionEnter2D(Collision2D collision)
    {
        if (!isdamaging)
        {
            if (collision.gameObject.tag == "Bullet")
            {
                HP--;
                audiosource.PlayOneShot(damageSound);
                isdamaging = true;
                Invoke("Retu", 0.05f);
                // SendMessage targets this GameObject with the default options, so a missing U or
                // Shakee receiver is logged as an error.
                if (Enemy)
                    SendMessage("U");
                else
                    SendMessage("Shakee");
            }
            if (collision.gameObject.tag == "MiniBullet")
            {
                HP -= 0.5f;
                audiosource.PlayOneShot(damageSound);
                isdamaging = true;
                Invoke("Retu", 0.05f);
                if (Enemy)
                    SendMessage("U");
                else
                    SendMessage("Shakee");
            }
            if (collision.gameObject.tag == "ShotGunBullet")
            {
                HP -= 0.8f;
                audiosource.PlayOneShot(damageSound);
                Invoke("Retu", 0.05f);
                if (Enemy)
                    SendMessage("U");
                else
                    SendMessage("Shakee");
            }
            if (collision.gameObject.tag == "BossBullet")
            {
                HP--;
                audiosource.PlayOneShot(damageSound);
                isdamaging = true;
                Invoke("Retu", 0.05f);
                if (Enemy)
                    SendMessage("U");
                else
                    SendMessage("Shakee");
            }
        }
    }
    /// <summary>
    /// Head hits use damageSound2 and cost more: Bullet 2, MiniBullet 1, ShotGunBullet 1.6,
    /// BossBullet 1.8.
    /// </summary>
    public void HCollisionEnter2D(Collision2D collision)
    {
        if (!isdamaging)
        {
            if (collision.gameObject.tag == "Bullet")
            {
                HP -= 2;
                audiosource.PlayOneShot(damageSound2);
                isdamaging = true;
                Invoke("Retu", 0.05f);
                if (Enemy)
                    SendMessage("U");
                else
                    SendMessage("Shakee");
            }
            if (collision.gameObject.tag == "MiniBullet")
            {
                HP--;
                audiosource.PlayOneShot(damageSound2);
                isdamaging = true;
                Invoke("Retu", 0.05f);
                if (Enemy)
                    SendMessage("U");
                else
                    SendMessage("Shakee");
            }
            if (collision.gameObject.tag == "ShotGunBullet")
            {
                HP -= 1.6f;
                audiosource.PlayOneShot(damageSound2);
                Invoke("Retu", 0.05f);
                if (Enemy)
                    SendMessage("U");
                else
                    SendMessage("Shakee");
            }
            if (collision.gameObject.tag == "BossBullet")
            {
                HP -= 1.8f;
                audiosource.PlayOneShot(damageSound2);
                isdamaging = true;
                Invoke("Retu", 0.05f);
                if (Enemy)
                    SendMessage("U");
                else
                    SendMessage("Shakee");
            }
        }
    }
    /// <summary>
    /// Core hits ignore isdamaging and lock out normal and head hits for 0.5 s; a reset queued
    /// earlier is dropped so it cannot end the lockout sooner.
    /// </summary>
    public void CCollisionEnter2D(Collision2D collision)
    {
        // Core costs: Bullet 3, MiniBullet 1.5, ShotGunBullet 2.4, BossBullet 2; unlike other
        // hits, core hits send no U or Shakee message.
        if (collision.gameObject.tag == "Bullet")
        {
            audiosource.PlayOneShot(damageSound2);
            HP -= 3;
            isdamaging = true;
            CancelInvoke("Retu");
            Invoke("Retu", 0.5f);
        }
        if (collision.gameObject.tag == "MiniBullet")
        {
            audiosource.PlayOneShot(damageSound2);
            HP -= 1.5f;
            isdamaging = true;
            CancelInvoke("Retu");
            Invoke("Retu", 0.5f);
        }
        if (collision.gameObject.tag == "ShotGunBullet")
        {
            audiosource.PlayOneShot(damageSound2);
            HP -= 2.4f;
            isdamaging = true;
            CancelInvoke("Retu");
            Invoke("Retu", 0.5f);
        }
        if (collision.gameObject.tag == "BossBullet")
        {
            audiosource.PlayOneShot(damageSound2);
            HP -= 2;
            isdamaging = true;
            CancelInvoke("Retu");
            Invoke("Retu", 0.5f);
        }
    }
    public void NTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Lava")
        {
            // Lava drains 0.5 HP per second, scaled by frame time, and enemies also get U on each
            // frame.
            HP -= 0.5f * Time.deltaTime;
            if (Enemy)
                SendMessage("U");
        }
        // Blast drains 20 HP per second from an enemy and 12 from the player.
        if (collision.gameObject.tag == "Blast")
        {
            if (Enemy)
            {
                SendMessage("U");
                HP -= 20f * Time.deltaTime;
            }
            else
            {
                HP -= 12f * Time.deltaTime;
            }

        }
        if (collision.gameObject.tag == "Recovery")
        {
            // Heals 10 per second within 0..10, so HP 9.9 over a 0.02 s frame becomes 10, not
            // 10.1; the pad's position becomes the static spawn point.
            HP = Mathf.Clamp(HP + 10f * Time.deltaTime, 0, 10);
            SpawnDirector.spawnpoint = collision.transform.position;
        }

        if (collision.gameObject.tag == "Jump" && !Enemy && !isjumping)
        {
            isjumping = true;
            // The pad's GameObject name must parse as a float for Jump's argument; float.Parse
            // throws on anything else and follows the current culture.
            movementscript.Jump(float.Parse(collision.gameObject.name));
            Invoke("Retu", 0.5f);
        }
    }
    /// <summary>
    /// Ends the damage lockout and the jump-pad cooldown together.
    /// </summary>
    private void Retu()
    {
        isdamaging = false;
        isjumping = false;
    }

}
