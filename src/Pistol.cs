/*
 * Handles a held 15-round pistol that fires one bullet per button press along the gun's facing,
 * pushes the hand back with recoil, shows ammunition on a fill bar and reloads over time. Update
 * reads input each frame, starts a cooldown coroutine after every shot and advances any reload
 * through ReroadGun. Dropping the gun spawns a Pistol_Item carrying the remaining rounds and the
 * arm's velocity, then destroys the held gun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pistol : MonoBehaviour
{
    public float NumBullet=15;

    public GameObject bullet;
    public GameObject particle;
    public GameObject bulletcanvas;
    public Transform muzzle;
    public float cool_Time;
    public float reroad_Time;
    public float bulletSpeed;
    public float handow;
    GameObject hand;
    AudioSource audiosource;
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;


    public GameObject Pistol_Item;
    private Rigidbody2D rb;

    bool isShoot = true;
    bool Reroad = false;
    float reroadtime;

    bool muteki =true;

    public Image barimg;
    Image reloadimg;
    public GameObject reroadbar;

    // Start is called before the first frame update
    void Start()
    {
        hand = transform.parent.gameObject;
        rb = GameObject.Find("arm_R2").GetComponent<Rigidbody2D>();
        audiosource = GetComponent<AudioSource>();
        // Puts the gun at a fixed offset, rotation and scale in the local space of its parent,
        // which Update uses as the recoiling hand.
        transform.localPosition = new Vector3(1.24f, -1.114f, 0); transform.localEulerAngles = new Vector3(0, 0, -90); transform.localScale = new Vector3(1, 5, 0);
        // Drop input is ignored until Mute clears muteki 0.05 s later.
        Invoke("Mute", 0.05f);
        reroadbar.SetActive(false);
        reloadimg=reroadbar.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        barimg.fillAmount=NumBullet/15;
        // GetButtonDown fires once per press, and holding the right mouse button blocks shooting.
        if (Input.GetButtonDown("Fire0") && isShoot && !Input.GetMouseButton(1))
        {
            if (NumBullet > 0)
            {
                float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
                Vector3 direction = new Vector3
                    (Mathf.Cos(angle),
                    Mathf.Sin(angle),
                    0
                    ).normalized;

                GameObject bu = Instantiate
                    (bullet,
                    muzzle.position,
                    transform.rotation);

                bu.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;
                audiosource.PlayOneShot(clip1);
                Instantiate(particle, muzzle.position, muzzle.rotation);
                hand.GetComponent<Rigidbody2D>().AddForce(-direction*handow, ForceMode2D.Impulse);
                StartCoroutine("ReturnBullet");
                NumBullet--;

                // Firing cancels a reload in progress and hides its bar.
                if(Reroad)
                {
                    Reroad=false;
                    reroadbar.SetActive(false);
                }
            }
            else if(NumBullet==0)
            {
                audiosource.PlayOneShot(clip2);
            }
        }

        if (NumBullet != 15 && !Reroad && Input.GetButtonDown("Reroad"))
        {
            Reroad = true;
            // Reload time is scaled by the rounds still loaded, so reroadtime starts partway: with
            // reroad_Time 2 and 9 rounds left it starts at 1.2, leaving 0.8 s.
            reroadtime = reroad_Time * (NumBullet / 15);
        }

        if (Reroad)
        {
            ReroadGun();
        }
        // An empty magazine starts a full-length reload; because this check comes after the
        // ReroadGun call, the reload first advances on the next frame.
        if (NumBullet <= 0 && !Reroad)
        {
            reroadtime = 0;
            Reroad = true;
        }
        if (Input.GetButtonDown("Poi") && !muteki)
        {
            GameObject item = Instantiate(Pistol_Item, transform.position, transform.rotation);
            item.GetComponent<Pistol_Item>().BulletNUM=NumBullet;
            item.GetComponent<Rigidbody2D>().velocity=rb.velocity;
            Destroy(this.gameObject);
            // Unlike POI, the drop key also resets PickUpItem.hasgunnum to 0.
            PickUpItem.hasgunnum=0;
        }
    }
    IEnumerator ReturnBullet()
    {
        isShoot = false;
        yield return new WaitForSeconds(cool_Time);
        isShoot = true;
    }
    void ReroadGun()
    {
        // Runs every frame while reloading, and the bar shows reroadtime against reroad_Time. Once
        // reroadtime reaches the full time, the magazine refills to 15 and clip3 plays.
        if (reroad_Time > reroadtime)
        {
            reroadbar.SetActive(true);
            reroadtime += Time.deltaTime;
            reloadimg.fillAmount=reroadtime/reroad_Time;
        }
        else
        {
            NumBullet = 15f;
            Reroad = false;
            reroadbar.SetActive(false);
            audiosource.PlayOneShot(clip3);
        }
        
    }
    public void POI()
    {
        GameObject item = Instantiate(Pistol_Item, transform.position, transform.rotation);
            item.GetComponent<Pistol_Item>().BulletNUM=NumBullet;
            item.GetComponent<Rigidbody2D>().velocity=rb.velocity;
            Destroy(this.gameObject);
    }

    void Mute()
    {
        muteki=false;
    }
}
