/*
 * Drives a ragdoll-style 2D player. Each frame it probes two foot points against the ground and
 * wall layers, then picks sliding, walking, idle or airborne behaviour and plays the matching
 * animation. Walking pushes the leg rigidbodies one after the other through short coroutines, and
 * airborne input adds limited steering force to the main body. Jumps are impulses, straight up
 * from the ground or along the body's facing on a wall. DIE sets the static Dead flag, which
 * EnergyCube and TimeCounter read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class movement : MonoBehaviour
{
    [SerializeField]
    private float speed = 1.5f;
    [SerializeField]
    private float StepWait = 0.5f;
    [SerializeField]
    private float Jumpforce = 10f;
    [SerializeField]
    private float skyspeed = 1.5f;
    /// <summary>
    /// Static, so it stays true across scene loads until something assigns false.
    /// </summary>
    public static bool Dead;
    public GameObject leftLeg, rightLeg,Arm1,Arm2;
    public Transform body;
    public GameObject Head;
    private Rigidbody2D leftlegRB;
    private Rigidbody2D rightlegRB;
    public Rigidbody2D rb;
    public Animator anim;
    public float distance = 1.0f;
    bool isOnground;
    bool isOnwall;
    bool isSliding;
    /// <summary>
    /// check1 and check2 test the ground layer at the two foot points. check3 and check4 test the
    /// wall layer at the same points.
    /// </summary>
    bool check1, check2, check3, check4;
    public float positionradius;
    public LayerMask ground, wall;
    public Transform playerpos;
    public Transform playerpos2;
    GameObject canvas;
    AudioSource audio;
    public AudioClip jump;
    public AudioClip walk;
    private bool canslide = true;
    public Transform Walljumper;
    // Start is called before the first frame update
    void Start()
    {
        leftlegRB = leftLeg.GetComponent<Rigidbody2D>();
        rightlegRB = rightLeg.GetComponent<Rigidbody2D>();
        // Looks up the canvas by name. DIE sends it RetryPanel_Open, so the scene needs an object
        // named "PlayerCanvas".
        canvas = GameObject.Find("PlayerCanvas");
        audio = GetComponent<AudioSource>();
    }

    // Update
    void Update()
    {
        check1 = Physics2D.OverlapCircle(playerpos.position, positionradius, ground);
        check2 = Physics2D.OverlapCircle(playerpos2.position, positionradius, ground);
        check3 = Physics2D.OverlapCircle(playerpos.position, positionradius, wall);
        check4 = Physics2D.OverlapCircle(playerpos2.position, positionradius, wall);
        if (check1 || check2) { isOnground = true; } else { isOnground = false; }
        if(check3||check4) { isOnwall = true; } else { isOnwall = false; }
        if (isOnground)
        {
            // The slide stance holds while the slide button is held or the vertical axis is below
            // -0.2. The dash itself needs a fresh button press.
            if (Input.GetButton("Sliding") || Input.GetAxisRaw("Vertical") < -0.2f)
            {
                if (Input.GetButtonDown("Sliding") && canslide)
                {
                    // This sets the global time scale, which slows every object in the scene, not
                    // only the player.
                    Time.timeScale = 0.3f;
                    float sideforce = 0;
                    // A or D adds a sideways part to the dash impulse. For example, holding D
                    // gives (140, -50), and holding neither gives (0, -50).
                    if(Input.GetKey(KeyCode.A))
                        sideforce = -140f;
                    else if(Input.GetKey(KeyCode.D))
                        sideforce = 140f;
                    Vector2 dashforce = new Vector2(sideforce,-50f);
                    rb.AddForce(dashforce, ForceMode2D.Impulse);
                    // WaitForSeconds uses scaled time, so at a time scale of 0.3 the one-second
                    // cooldown lasts about 3.3 real seconds.
                    StartCoroutine("SlideCool", 1f);
                }

                isSliding = true;
              
                // The slide animation follows horizontal speed. Above 2 plays the right version,
                // below -2 the left version, and anything between plays the third.
                if (rb.velocity.x > 2f)
                {
                    anim.Play("Slidding");
                }
                else if (rb.velocity.x < -2f)
                {
                    anim.Play("Slidding2");
                }
                else
                {
                    anim.Play("Slidding3");
                }
            }
            else if (Input.GetAxisRaw("Horizontal") != 0f)
            {
                if (Input.GetAxisRaw("Horizontal") > 0f)
                {
                    anim.Play("WalkRight");
                    // A new step coroutine starts on every frame the input is held, so several run
                    // at once and their leg forces add up.
                    StartCoroutine(MoveRight(StepWait));
                    // GetAxis is smoothed, so a value under 0.2 while the raw axis is positive
                    // means the input has only just begun. On those frames the leg and body
                    // velocities are set directly to start the first step.
                    if (Input.GetAxis("Horizontal") < 0.2f)
                    {
                        rightlegRB.velocity = new Vector2(10f, rightlegRB.velocity.y);
                        rb.velocity = new Vector2(5f, rb.velocity.y);
                   
                    }
                    
                }
                else
                {
                    anim.Play("WalkLeft");
                    StartCoroutine(MoveLeft(StepWait));
                    // This mirrors the right-hand case: above -0.2 while the raw axis is negative
                    // means a left press has just begun.
                    if (Input.GetAxis("Horizontal") > -0.2f)
                   
                    {
                        leftlegRB.velocity = new Vector2(-10f, leftlegRB.velocity.y);
                        rb.velocity = new Vector2(-5f, rb.velocity.y);

                    }
                }
                isSliding = false;
            }
            else
            {
                anim.Play("Idel");
                isSliding = false;
            }

        }
        else
        {
            // Off the foot probes, a downward ray from the body tells a short drop, which plays
            // Ragdoll, from open air, where the wall rays choose the animation.
            if (!IsGrounded())
            {
                if (!IsRightWall() && !IsLeftWall())
                {
                    anim.Play("Ragdoll2");
                }
                else if (IsRightWall())
                {
                    anim.Play("RightWall");
                }
                else
                {
                    anim.Play("LeftWall");
                }
            }
            else
            {
                anim.Play("Ragdoll");
            }

            if (Input.GetAxisRaw("Horizontal") != 0)
            {
                // Air steering adds force only below speed 10. Above 20 it only brakes against the
                // current horizontal direction, and from 10 to 20 horizontal input does nothing.
                if (rb.velocity.magnitude < 10)
                {
                    if (Input.GetAxisRaw("Horizontal") > 0f)
                    {
                        // For example, skyspeed 1.5 with a frame time of 0.016 gives 1.5 × 1000 ×
                        // 0.016 = 24 units of force that frame.
                        rb.AddForce(Vector2.right * (skyspeed * 1000f) * Time.deltaTime);

                    }
                    else
                    {
                        rb.AddForce(Vector2.left * (skyspeed * 1000f) * Time.deltaTime);
                    }
                }
                else
                if (rb.velocity.magnitude > 20)
                {

                    if (rb.velocity.x < 0f && Input.GetAxisRaw("Horizontal") > 0f)
                    {
                        rb.AddForce(Vector2.right * (skyspeed * 1500f) * Time.deltaTime);
                    }
                    else if (rb.velocity.x > 0f && Input.GetAxisRaw("Horizontal") < 0f)
                    {
                        rb.AddForce(Vector2.left * (skyspeed * 1500f) * Time.deltaTime);
                    }
                }


            }


        }

// When both the ground and wall probes hit, the ground jump wins because it is tested first.
if (isOnground && Input.GetButtonDown("Jump"))
{
            audio.PlayOneShot(jump);
            float sideforce = 0;
            if (Input.GetKey(KeyCode.A))
        sideforce = -35f; 
    else if (Input.GetKey(KeyCode.D))
        sideforce = 35f;
            // For example, with Jumpforce 10 and D held, the impulse is (35, 10). A sideways push
            // is added only when A or D is held.
            Vector2 jumpforce = new Vector2(sideforce, Jumpforce);
            rb.AddForce(jumpforce, ForceMode2D.Impulse);
           
        }
        else if(isOnwall&&Input.GetButtonDown("Jump"))
        {
            audio.PlayOneShot(jump);      
            // The wall jump points along the body's rotation. A rotation of 0 pushes along +x, and
            // 90 pushes straight up. The push is 1.3 times Jumpforce.
            float angle = body.eulerAngles.z * Mathf.Deg2Rad;            
            Vector3 direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f);                 
            direction.Normalize();
            rb.AddForce(Jumpforce* 1.3f*direction,ForceMode2D.Impulse);

            

        }

    }

    /// <summary>
    /// Casts a ray straight down from the body, distance units long, against the ground layer.
    /// </summary>
    bool IsGrounded()
    {
        Vector2 position = body.transform.position;
        Vector2 direction = Vector2.down;

        RaycastHit2D hitground = Physics2D.Raycast(position, direction, distance, ground);
        if (hitground.collider != null)
        {
            return true;

        }
        return false;
    }

     /// <summary>
     /// Both wall checks cast a ray 4 units long from Walljumper against the wall layer. The right
     /// side is tested first, so it wins when both hit.
     /// </summary>
     bool IsRightWall()
    {
        Vector2 position = Walljumper.position;
        Vector2 direction = Vector2.right;

        RaycastHit2D hitwall = Physics2D.Raycast(position, direction, 4, wall);
        if (hitwall.collider != null)
        {
            return true;

        }
        return false;
    }

    bool IsLeftWall()
    {

        Vector2 position =Walljumper.position;
        Vector2 direction = Vector2.left;

        RaycastHit2D hitwall = Physics2D.Raycast(position, direction, 4, wall);
        if (hitwall.collider != null)
        {
            return true;

        }
        return false;
    }

    /// <summary>
    /// Pushes the left leg first and the right leg after the given delay. Each force uses the frame
    /// time at the moment its line runs.
    /// </summary>
    IEnumerator MoveRight(float seconds)
    {
        leftlegRB.AddForce(Vector2.right * (speed * 1000f) * Time.deltaTime);
        yield return new WaitForSeconds(seconds);
        rightlegRB.AddForce(Vector2.right * (speed * 1000f) * Time.deltaTime);
    }

    IEnumerator MoveLeft(float seconds)
    {
        rightlegRB.AddForce(Vector2.left * (speed * 1000f) * Time.deltaTime);
        yield return new WaitForSeconds(seconds);
        leftlegRB.AddForce(Vector2.left * (speed * 1000f) * Time.deltaTime);
    }

    /// <summary>
    /// Blocks a new dash until the wait ends. It runs on scaled time.
    /// </summary>
    IEnumerator SlideCool(float seconds)
    {
        canslide = false;
        yield return new WaitForSeconds(seconds);
        canslide = true;
      
    }

    /// <summary>
    /// Sets the velocity directly instead of adding force. A or D replaces the horizontal speed
    /// with ±45, and otherwise the current horizontal speed is kept.
    /// </summary>
    public void Jump(float force)
    {
        if (Input.GetKey(KeyCode.A))
        {
            rb.velocity = new Vector2(-45, force);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            rb.velocity = new Vector2(45, force);
        }
        else
        {
            rb.velocity = new Vector2(rb.velocity.x, force);
        }
    }

    /// <summary>
    /// Only the first call while Dead is false counts a death. The animation and the messages run
    /// on every call.
    /// </summary>
    public void DIE()
    {
        if (!Dead)
        {
            Dead = true;
            TimeCounter.deathCount++;
        }
        anim.Play("Died");
        // Children 3 and 5 must exist and handle POI. PickUpItem.POI, for example, drops the held
        // item. The child order of this object therefore matters.
        transform.GetChild(3).gameObject.SendMessage("POI");
        transform.GetChild(5).gameObject.SendMessage("POI");
        canvas.SendMessage("RetryPanel_Open");
        Head.SendMessage("Diee");

    }
}
