/*
 * Walking gunner enemy. Each frame it probes for ground below it and for walls ahead on both
 * sides. It wakes when the targeter object comes within Discover, and from then on it fires
 * EnemyGun by message and walks toward the target by pushing its legs in turn. HasGunNum picks the
 * magazine in Start: 1, 2 or 3, or 0 for unarmed. RiseOff handles death, and U wakes it from a
 * wider radius.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Enemymovement : MonoBehaviour
{
    void Start()
    {
        target = GameObject.Find("targeter").transform;
        leftlegRB = leftLeg.GetComponent<Rigidbody2D>();
        rightlegRB = rightLeg.GetComponent<Rigidbody2D>();
        // These blocks set magazine size, fire interval and reload time per gun type; any other
        // HasGunNum leaves them all at zero.
        if (HasGunNum == 1)
        {
            BulletNum = 15;
            maxBullet = 15;
            cool_Time = 0.7f;
            reroad_Time = 2.0f;
        }
        if (HasGunNum == 2)
        {
            BulletNum = 30;
            maxBullet = 30;
            cool_Time = 0.05f;
            reroad_Time = 3.0f;
        }
        if (HasGunNum == 3)
        {
            BulletNum = 3;
            maxBullet = 3;
            cool_Time = 0.5f;
            reroad_Time = 2.0f;
        }
        // The reload bar is only looked up for armed enemies; an unarmed one never reaches the
        // firing code that uses it.
        if (HasGunNum != 0)
        {
            reroadbar.SetActive(false);
            reloadimg = reroadbar.GetComponent<Image>();
        }
    }
    Rigidbody2D leftlegRB;
    Rigidbody2D rightlegRB;

    public bool Right;
    public GameObject Arm1;
    public GameObject Arm2;
    public GameObject leftLeg;
    public GameObject rightLeg;
    public GameObject Head;
    public Transform enemybelowpos;
    public Transform enemyflontpos;
    public Transform enemyflontpos2;
    public LayerMask ground;
    bool ikkai;
    bool groundcheck;
    bool flontcheck;
    bool flontcheck2;
    [SerializeField] float speed = 1.5f;
    [SerializeField] float StepWait = 0.5f;
    public bool Rise;
    public float Discover;
    public float Discover2;
    public Animator anim;
    Transform target;
    float timer;
    float timer2;
    float cool_Time;
    float reroad_Time;
    int BulletNum;
    public GameObject EnemyGun;
    public Transform muzzlepos;
    public LayerMask enemymask;
    public int HasGunNum = 1;
    public GameObject Pistol_item;
    public Transform body;
    public Rigidbody2D rb;
    public float Jumpforce;
    public Image barimg;
    Image reloadimg;
    public GameObject reroadbar;
    float maxBullet;
    public GameObject LockDoor;
    bool isdead;
    // Update is called once per frame
    void Update()
    {
        // enemybelowpos checks footing; the two front points check for a wall ahead when walking
        // right and left respectively.
        groundcheck = Physics2D.OverlapCircle(enemybelowpos.position, 0.4f, ground);
        flontcheck = Physics2D.OverlapCircle(enemyflontpos.position, 0.2f, ground);
        flontcheck2 = Physics2D.OverlapCircle(enemyflontpos2.position, 0.2f, ground);
        // Wakes once when the target comes within Discover; Hak starts both arms tracking the
        // target.
        if (Vector2.Distance(body.position, target.position) < Discover && !Rise)
        {
            Rise = true;
            Arm1.SendMessage("Hak");
            Arm2.SendMessage("Hak");
        }
        if (Rise)
        {

            if (HasGunNum != 0)
            {
                // maxBullet is kept as a float so this yields a fraction, e.g. 10 of 15 rounds
                // fills two thirds.
                barimg.fillAmount = BulletNum / maxBullet;
                if (BulletNum > 0)
                {
                    if (timer > cool_Time)
                    {
                        // Fires only when no collider on enemymask lies on the line from muzzle to
                        // target. While the line is blocked the timer stays past cool_Time, so it
                        // shoots on the first frame the line clears.
                        var raydis = Physics2D.Raycast(muzzlepos.position, target.position - muzzlepos.position, (target.position - muzzlepos.position).magnitude, enemymask);
                        if (raydis.collider == null)
                        {
                            BulletNum--;
                            timer = 0;
                            // Gun type 3 sends Zip three times for each round spent, firing three
                            // bullets.
                            if (HasGunNum != 3)
                            {
                                EnemyGun.SendMessage("Zip");
                            }
                            else
                            {
                                EnemyGun.SendMessage("Zip");
                                EnemyGun.SendMessage("Zip");
                                EnemyGun.SendMessage("Zip");
                            }
                        }
                    }
                    else timer += Time.deltaTime;
                }
                else
                {
                    if (timer2 > reroad_Time)
                    {
                        reroadbar.SetActive(false);
                        // Refills to the counts set in Start; for any other nonzero type the
                        // default leaves BulletNum at zero, so the reload repeats.
                        switch (HasGunNum)
                        {
                            case 1:
                                BulletNum = 15;
                                break;
                            case 2:
                                BulletNum = 30;
                                break;
                            case 3:
                                BulletNum = 3;
                                break;
                            default:
                                break;
                        }
                        timer2 = 0;
                    }
                    else
                    {
                        reroadbar.SetActive(true);
                        timer2 += Time.deltaTime;
                        reloadimg.fillAmount = timer2 / reroad_Time;
                    }
                }
            }
            // Walks only while on ground and farther than Discover2 from the target; otherwise it
            // sets STATE 0 when grounded and STATE 4 when not.
            if (Vector2.Distance(body.position, target.position) > Discover2 && groundcheck)
            {
                if (target.position.x > body.position.x)
                {
                    anim.SetInteger("STATE", 1);

                    // A new step coroutine starts every frame here, so many overlapping steps push
                    // the legs at once.
                    StartCoroutine(MoveRight(StepWait));
                    if (flontcheck)
                    {
                        // ikkai blocks further jumps until Ikai clears it 0.1 s later, so a wall
                        // ahead gives one impulse rather than one per frame.
                        if (!ikkai)
                        {
                            rb.AddForce(Vector2.up * Jumpforce, ForceMode2D.Impulse);
                            ikkai = true;
                            Invoke("Ikai", 0.1f);
                        }
                    }
                }
                else
                {
                    anim.SetInteger("STATE", 2);
                    StartCoroutine(MoveLeft(StepWait));
                    if (flontcheck2)
                    {
                        if (!ikkai)
                        {
                            rb.AddForce(Vector2.up * Jumpforce, ForceMode2D.Impulse);
                            ikkai = true;
                            Invoke("Ikai", 0.1f);
                        }
                    }
                }
            }
            else
            {
                if (groundcheck)
                {
                    anim.SetInteger("STATE", 0);
                }
                else
                {
                    anim.SetInteger("STATE", 4);
                }
            }

        }
    }
    /// <summary>
    /// Pushes the left leg, then after the given seconds the right leg, each scaled by the
    /// deltaTime of the frame it runs in; MoveLeft mirrors this with the right leg leading.
    /// </summary>
    IEnumerator MoveRight(float seconds)
    {
        leftlegRB.AddForce(Vector2.right * (speed * 1000) * Time.deltaTime);
        yield return new WaitForSeconds(seconds);
        rightlegRB.AddForce(Vector2.right * (speed * 1000) * Time.deltaTime);
    }
    IEnumerator MoveLeft(float seconds)
    {
        rightlegRB.AddForce(Vector2.left * (speed * 1000) * Time.deltaTime);
        yield return new WaitForSeconds(seconds);
        leftlegRB.AddForce(Vector2.left * (speed * 1000) * Time.deltaTime);
    }
    public void RiseOff()
    {
        // HPmanager sends RiseOff every frame while HP <= 0, so the gun drops and the lock is
        // taken only once.
        if (isdead) return;
        isdead = true;
        // Stops Update, so the dead enemy neither walks nor fires the gun it dropped, even when a
        // hit sends U.
        enabled = false;
        Head.SendMessage("Diee");
        anim.Play("Dead_Enemy");
        if (HasGunNum != 0)
        {
            // The gun is replaced by a pickup at its exact pose.
            var clone = Instantiate(Pistol_item, EnemyGun.transform.position, EnemyGun.transform.rotation);
            Destroy(EnemyGun);
            // Only left-side enemies flag their pickup as Left. Types 1 and 3 look for Pistol_Item
            // and type 2 for SubmachineGun_Item, so the prefab in Pistol_item must carry the
            // component matching the type.
            if (!Right)
            {
                switch (HasGunNum)
                {
                    case 1:
                        clone.GetComponent<Pistol_Item>().Left = true;
                        break;
                    case 2:
                        clone.GetComponent<SubmachineGun_Item>().Left = true;
                        break;
                    case 3:
                        clone.GetComponent<Pistol_Item>().Left = true;
                        break;
                    default:
                        break;
                }
            }
        }
        // LockDoor is optional; when set, it receives a dead message for this kill.
        if (LockDoor != null)
        {
            LockDoor.SendMessage("dead");
        }
    }
    /// <summary>
    /// Wake-up from a hit: reaches twice the Discover range and, unlike the check in Update, calls
    /// Hak again even if already risen.
    /// </summary>
    public void U()
    {
        if (Vector2.Distance(body.position, target.position) < Discover * 2)
        {
            Rise = true;
            Arm1.SendMessage("Hak");
            Arm2.SendMessage("Hak");
        }
    }
    void Ikai()
    {
        ikkai = false;
    }
}
