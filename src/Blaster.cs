/*
 * Fires bullets from the muzzle with random spread and recoil once OnBlast starts a run, counting
 * bulletNum down through bursts. When the count is used up it stops and sends Returns to Base;
 * CombatRobot defines a Returns that raises its shield and later calls OnBlast again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blaster : MonoBehaviour
{
    private int bulletNum = 15;
    private int burstLeft = 4;
    private bool onBlast;
    public GameObject bullet;
    public Transform muzzle;
    private float timer;

    public GameObject Base;

    public AudioSource sound;

    public Rigidbody2D rb;

    public CombatArm combatarm;
    void Update()
    {
        if (onBlast)
        {
            if (burstLeft > 0)
            {
                if (timer > 0)
                {
                    timer -= Time.deltaTime;
                }
                else
                {
                    Shot();
                    burstLeft--;
                    bulletNum--;
                    // OnBlast sets timer to 0.5, so the first shot comes 0.5 s after the call; the
                    // shots after it in a burst are 0.05 s apart.
                    timer = 0.05f;
                }

                if (burstLeft <= 0)
                {
                    // ReturnBullet sets burstLeft to 4 after 0.5 s, which starts the next burst;
                    // the arm aims slower (3) during a burst and faster (4.5) between bursts.
                    StartCoroutine("ReturnBullet");
                    combatarm.speed = 4.5f;
                }
                else
                {
                    combatarm.speed = 3;
                }
            }
            // With the 12 bullets that OnBlast sets and bursts of 4, the run ends after the third
            // burst; onBlast is cleared first, so Return runs once.
            if (bulletNum <= 0)
            {
                onBlast = false;

                Return();
            }
        }
    }
    private void Shot()
    {
        // The muzzle's Z angle becomes a unit vector, and up to ±0.2 is added to each component
        // before normalizing; at 0° the shot can stray about 14° up or down.
        float rotationZ = (muzzle.eulerAngles.z) * Mathf.Deg2Rad;

        Vector3 direction = new Vector3(Mathf.Cos(rotationZ) + Random.Range(-0.2f, 0.2f), Mathf.Sin(rotationZ) + Random.Range(-0.2f, 0.2f), 0f).normalized;
        GameObject bullet1 = Instantiate(bullet, muzzle.position, transform.rotation);
        // Bullets fly at 60 units per second.
        bullet1.GetComponent<Rigidbody2D>().velocity = direction * 60;
        // Recoil replaces the body's velocity with 10 units per second opposite to the shot.
        rb.velocity = -direction * 10;
        sound.Play();
    }
    IEnumerator ReturnBullet()
    {
        burstLeft = 0;
        yield return new WaitForSeconds(0.5f);
        burstLeft = 4;
    }
    private void Return()
    {
        Base.SendMessage("Returns");
    }
    public void OnBlast()
    {
        timer = 0.5f;
        bulletNum = 12;
        burstLeft = 4;
        onBlast = true;
    }
}
