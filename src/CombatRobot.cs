/*
 * Runs a boss robot that alternates between attack and defense. In attack it walks toward
 * "targeter" while more than 12 units away, and the right arms track the target while the blaster
 * fires. Returns, which Blaster sends to its Base at the end of a run, switches tracking to the
 * left arms, raises the shield and starts a 4.5 s timer; when the timer runs out, Update restarts
 * the blaster and drops the shield. RiseOff halts everything, shows the electric particles after
 * 0.2 s and calls Explosion after 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CombatRobot : MonoBehaviour
{
    public Rigidbody2D[] Leg;
    public CombatArm[] arm_R;
    public CombatArm[] arm_L;
    private Transform target;
    public Transform body;
    private Animator anim;

    public Blaster blaster;
    public Shielder shielder;

    public BossMovie bossMovie;

    public GameObject energyCube;
    public GameObject shieldcube;
    public GameObject deadparticle;
    public GameObject electropaticle;

    public AudioSource bosssound;

    public AudioSource sound;

    private bool attack;
    private float timer;
    /// <summary>
    /// Cleared only by RiseOff, which lets RiseOff's shutdown and its Invokes happen once.
    /// </summary>
    private bool onRobot = true;
    void Start()
    {
        target = GameObject.Find("targeter").transform;
        anim = GetComponent<Animator>();
        // The first attack phase starts at once, subject to the blaster's own 0.5 s delay before
        // its first shot.
        blaster.OnBlast();
        attack = true;
        arm_R[0].isFollow = true;
        arm_R[1].isFollow = true;
    }
    void Update()
    {
        if (onRobot)
        {
            if (attack)
            {
                // Compares squared distance with 144, so the robot walks only when more than 12
                // units from the target.
                if (Vector2.SqrMagnitude(body.position - target.position) > 12 * 12)
                {
                    if (target.position.x > body.position.x)
                    {
                        anim.Play("WalkRight");
                        // A new step coroutine starts each frame while walking, so the pushes
                        // overlap.
                        StartCoroutine(MoveRight(0.1f));

                    }
                    else
                    {
                        anim.Play("WalkLeft");
                        StartCoroutine(MoveLeft(0.1f));
                    }
                }
                else
                {
                    anim.Play("Idel");
                }



            }
            else
            {
                anim.Play("Defense");

                // Counts down the 4.5 s set in Returns; when it runs out, the whole switch back to
                // attack happens in one frame.
                if (timer > 0)
                {
                    timer -= Time.deltaTime;
                }
                else
                {
                    attack = true;
                    blaster.OnBlast();
                    shielder.OffShield();
                    arm_R[0].isFollow = true;
                    arm_R[1].isFollow = true;
                    arm_L[0].isFollow = false;
                    arm_L[1].isFollow = false;

                }
            }
        }
    }

    IEnumerator MoveRight(float seconds)
    {
        // Both pushes of a right step go to Leg[0], and a left step uses only Leg[1]; each push is
        // about 333 at 60 fps.
        Leg[0].AddForce(Vector2.right * 20000 * Time.deltaTime);
        yield return new WaitForSeconds(seconds);
        Leg[0].AddForce(Vector2.right * 20000 * Time.deltaTime);
    }
    IEnumerator MoveLeft(float seconds)
    {
        Leg[1].AddForce(Vector2.left * 20000 * Time.deltaTime);
        yield return new WaitForSeconds(seconds);
        Leg[1].AddForce(Vector2.left * 20000 * Time.deltaTime);
    }
    public void Returns()
    {
        attack = false;
        timer = 4.5f;
        arm_R[0].isFollow = false;
        arm_R[1].isFollow = false;
        arm_L[0].isFollow = true;
        arm_L[1].isFollow = true;
        shielder.OnShield();
    }
    /// <summary>
    /// HPmanager repeats RiseOff every frame once HP is at or below zero, and onRobot makes only
    /// the first call act; bosssound is muted, not stopped.
    /// </summary>
    public void RiseOff()
    {
        if (onRobot)
        {
            arm_R[0].isFollow = false;
            arm_R[1].isFollow = false;
            arm_L[0].isFollow = false;
            arm_L[1].isFollow = false;
            shielder.OffShield();
            shielder.enabled = false;
            blaster.enabled = false;
            onRobot = false;
            Invoke("electro", 0.2f);
            Invoke("Explosion", 2f);
            bosssound.volume = 0;
        }
    }
    private void electro()
    {
        electropaticle.SetActive(true);
    }
    /// <summary>
    /// Reached here through the 2 s Invoke in RiseOff; it spawns two death particles, one shield
    /// cube and 13 energy cubes at the body, then destroys the robot.
    /// </summary>
    public void Explosion()
    {
        bossMovie.PLAY();
        Instantiate(deadparticle, body.position, body.rotation);
        Instantiate(deadparticle, body.position, body.rotation);
        Instantiate(shieldcube, body.position, body.rotation);
        for (int i = 0; i < 13; i++)
        {
            Instantiate(energyCube, body.position, body.rotation);
        }
        Destroy(gameObject);
    }
    private void OpenCore()
    {
        sound.Play();
    }
}
