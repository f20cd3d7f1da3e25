/*
 * Drives a jointed enemy that, once RiseOn has set Rise, walks toward the object named "targeter"
 * by pushing its two leg bodies. Every frame Update polls ground and bullet-layer overlap circles.
 * Bullets near the two upper points trigger a jump and bullets near the two lower points trigger a
 * slide, while ikkai blocks a new move until Ikai runs 0.5 or 0.8 s later. Ikai also ends a slide
 * with a jump toward the target. RiseOff is the message HPmanager sends when an enemy's HP is at
 * or below zero; it disables the guns and plays the death sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BetaEnemy : MonoBehaviour
{
    /// <summary>
    /// Each leg push is speed * 1000 * deltaTime, so at 1.5 and a 60 fps frame one push is about 25
    /// units of force.
    /// </summary>
    [SerializeField] private float speed = 1.5f;
    /// <summary>
    /// Seconds between the first and the second leg push of one step.
    /// </summary>
    [SerializeField] private float StepWait = 0.5f;
    private Rigidbody2D leftlegRB;
    private Rigidbody2D rightlegRB;

    public GameObject Arm1, Arm2, Arm3, Arm4;
    public GameObject leftLeg;
    public GameObject rightLeg;
    public GameObject Head;
    //地面判定
    public Transform enemybelowpos;
    public Transform enemyflontpos;
    public Transform enemyflontpos2;
    public Transform enemyflontpos3;
    public Transform enemyflontpos4;
    public LayerMask ground;

    private bool groundcheck;
    private bool flontcheck;
    private bool flontcheck2;
    private bool flontcheck3;
    private bool flontcheck4;

    public bool Rise;
    public Animator anim;

    private Transform target;
    public GameObject[] guns;
    //弾の判定
    public LayerMask bulletLayer;

    public GameObject Pistol_item;

    public Transform body;
    public Rigidbody2D rb;
    public float Jumpforce;
    /// <summary>
    /// True from a jump or slide until Ikai runs; while it is set, no new jump or slide can start.
    /// </summary>
    private bool ikkai;
    /// <summary>
    /// True for the length of a slide; it suppresses walking and the airborne animation state until
    /// Ikai clears it.
    /// </summary>
    private bool isSlidding;
    public BossMovie bossmovie;
    // Start is called before the first frame update
    void Start()
    {
        // Requires an object named "targeter" in the scene when Start runs; GameObject.Find
        // returns null otherwise and the .transform access throws.
        target = GameObject.Find("targeter").transform;
        leftlegRB = leftLeg.GetComponent<Rigidbody2D>();
        rightlegRB = rightLeg.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        //地面判定
        groundcheck = Physics2D.OverlapCircle(enemybelowpos.position, 0.4f, ground);

        //障害物判定
        flontcheck = Physics2D.OverlapCircle(enemyflontpos.position, 2.2f, bulletLayer);
        flontcheck2 = Physics2D.OverlapCircle(enemyflontpos2.position, 2.2f, bulletLayer);
        flontcheck3 = Physics2D.OverlapCircle(enemyflontpos3.position, 2f, bulletLayer);
        flontcheck4 = Physics2D.OverlapCircle(enemyflontpos4.position, 2f, bulletLayer);
        // Nothing below acts until RiseOn sets Rise, and RiseOff clears it again.
        if (Rise)
        {
            // The jump needs bullets near either upper point, feet on the ground and no pending
            // move; the impulse leans 0.3 sideways per unit up, so with Jumpforce 10 and the
            // target to the right it is (3, 10).
            if (flontcheck || flontcheck2)
            {
                if (groundcheck)
                {
                    if (!ikkai)
                    {
                        if (target.position.x > body.position.x)
                        {
                            Vector2 jump = new Vector2(0.3f, 1);
                            rb.AddForce(jump * Jumpforce, ForceMode2D.Impulse);
                        }
                        else
                        {
                            Vector2 jump = new Vector2(-0.3f, 1);
                            rb.AddForce(jump * Jumpforce, ForceMode2D.Impulse);
                        }
                        // Without ikkai, the jump would fire again on every frame that the overlap
                        // stays true.
                        Invoke("Ikai", 0.5f);
                        ikkai = true;
                    }
                }
            }
            // This is checked after the jump in the same frame, but a jump just taken has already
            // set ikkai, so only one of the two moves can start per frame.
            if (flontcheck3 || flontcheck4)
            {
                if (groundcheck)
                {
                    if (!ikkai)
                    {
                        isSlidding = true;
                        if (target.position.x > body.position.x)
                        {
                            anim.SetInteger("STATE", 5);
                            Vector2 slide = new Vector2(350, -200);
                            // A fixed impulse, independent of Jumpforce, that drives the body
                            // along toward the target and down into the ground.
                            rb.AddForce(slide, ForceMode2D.Impulse);
                        }
                        else
                        {
                            anim.SetInteger("STATE", 6);
                            Vector2 slide = new Vector2(-350, -200);
                            rb.AddForce(slide, ForceMode2D.Impulse);
                        }
                        // When Ikai runs 0.8 s later, isSlidding is still true, so the slide ends
                        // in a jump toward the target.
                        Invoke("Ikai", 0.8f);
                        ikkai = true;
                    }
                }
            }
            // Walks while more than 2 units from the target, grounded and not sliding; a new step
            // coroutine starts on every such frame, so several steps overlap.
            if (Vector2.Distance(body.position, target.position) > 2 && groundcheck && !isSlidding)
            {
                if (target.position.x > body.position.x)
                {
                    anim.SetInteger("STATE", 1);
                    StartCoroutine(MoveRight(StepWait));
                }
                else
                {
                    anim.SetInteger("STATE", 2);
                    StartCoroutine(MoveLeft(StepWait));
                }
            }
            else if (!IsGrounded() && !isSlidding)
            {
                anim.SetInteger("STATE", 4);
            }
        }
    }
    /// <summary>
    /// Pushes one leg, waits StepWait, then pushes the other; each push uses the deltaTime of the
    /// frame in which that line runs.
    /// </summary>
    IEnumerator MoveRight(float seconds)
    {
        leftlegRB.AddForce(Vector2.right * speed * 1000 * Time.deltaTime);
        yield return new WaitForSeconds(seconds);
        rightlegRB.AddForce(Vector2.right * speed * 1000 * Time.deltaTime);
    }
    IEnumerator MoveLeft(float seconds)
    {
        rightlegRB.AddForce(Vector2.left * speed * 1000 * Time.deltaTime);
        yield return new WaitForSeconds(seconds);
        leftlegRB.AddForce(Vector2.left * speed * 1000 * Time.deltaTime);
    }
    /// <summary>
    /// True when a ray running 5.5 units straight down from the body hits a collider on the ground
    /// layer.
    /// </summary>
    private bool IsGrounded()
    {
        Vector2 origin = body.transform.position;
        Vector2 direction = Vector2.down;
        RaycastHit2D hit = Physics2D.Raycast(origin, direction, 5.5f, ground);

        if (hit.collider != null)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Sends Hak to all four arm objects, enables the first gun at once and, through after, the
    /// second 0.1 s later, so the two guns start out of step.
    /// </summary>
    public void RiseOn()
    {
        Rise = true;
        Arm1.SendMessage("Hak");
        Arm2.SendMessage("Hak");
        Arm3.SendMessage("Hak");
        Arm4.SendMessage("Hak");

        guns[0].GetComponent<EnemyGun_beta>().enabled = true;
        Invoke("after", 0.1f);
    }
    private void after()
    {
        guns[1].GetComponent<EnemyGun_beta>().enabled = true;
    }
    /// <summary>
    /// Clears ikkai. If a slide is still active and Rise is still set, it applies the same
    /// target-ward jump as Update and resets isSlidding so that walking can resume.
    /// </summary>
    private void Ikai()
    {
        ikkai = false;
        if (isSlidding && Rise)
        {
            if (target.position.x > body.position.x)
            {
                Vector2 jump = new Vector2(0.3f, 1);
                rb.AddForce(jump * Jumpforce, ForceMode2D.Impulse);
            }
            else
            {
                Vector2 jump = new Vector2(-0.3f, 1);
                rb.AddForce(jump * Jumpforce, ForceMode2D.Impulse);
            }
            anim.SetInteger("STATE", 4);

            isSlidding = false;
        }

    }
    /// <summary>
    /// This can run on every frame while HP stays at or below zero, since HPmanager repeats the
    /// message; Heads guards its Diee spawns with its own flag.
    /// </summary>
    public void RiseOff()
    {
        guns[0].SetActive(false);
        guns[1].SetActive(false);
        Rise = false;
        Head.SendMessage("Diee");
        anim.Play("Dead_Enemy");
        bossmovie.PLAY();
    }
}
