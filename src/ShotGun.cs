/*
 * Handles a held shotgun with a 9-round magazine; each press fires three spread pellets and spends
 * three rounds, so a full magazine gives three shots. Update reads input, starts the cooldown
 * coroutine, advances reloads through ReroadGun and handles dropping. Dropping spawns the prefab
 * in the Pistol_Item field with the remaining rounds and the arm's velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShotGun : MonoBehaviour
{
    public float NumBullet=9;

    public GameObject bullet;
    public GameObject particle;
    public GameObject bulletcanvas;
    public Transform muzzle;
    public float cool_Time;
    public float reroad_Time;
    public float bulletSpeed;
    public float handow;
    public float Bure;
    GameObject hand;
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;

    public GameObject Pistol_Item;
    private Rigidbody2D rb;

    bool isShoot = true;
    bool Reroad = false;
    float reroadtime;

    public bool right;

    bool muteki =true;

    public Image barimg;
    Image reloadimg;
    public GameObject reroadbar;

    // Start is called before the first frame update
    void Start()
    {
        hand = transform.parent.gameObject;
        rb = GameObject.Find("arm_R2").GetComponent<Rigidbody2D>();
        // Places the gun at a fixed local offset, rotation and scale under the parent hand.
        transform.localPosition = new Vector3(1, -0.8f, 0); transform.localEulerAngles = new Vector3(0, 0, -90); transform.localScale = new Vector3(1, 1, 0);
        Invoke("Mute", 0.05f);
        reroadbar.SetActive(false);
        reloadimg=reroadbar.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        barimg.fillAmount=NumBullet/9;
        if (Input.GetButtonDown("Fire0") && isShoot && !Input.GetMouseButton(1))
        {
            if (NumBullet>0)
            {

            // Firing cancels a reload in progress and hides its bar.
            if (Reroad)
            {
                Reroad=false;
                reroadbar.SetActive(false);
            }

            Instantiate(particle, muzzle.position, Quaternion.identity);

            Shot();
            Shot();
            Shot();
            // Rounds go 9, 6, 3, 0, so NumBullet lands exactly on 0 and the auto-reload below
            // triggers.
            NumBullet=NumBullet-3f;
            
            StartCoroutine("ReturnBullet");
            GetComponent<AudioSource>().PlayOneShot(clip1);
            }
            else if(Reroad)
            {
                GetComponent<AudioSource>().PlayOneShot(clip2);
            }
        }

        if (NumBullet != 9 && !Reroad && Input.GetButtonDown("Reroad"))
        {
            Reroad = true;
            // A partial reload starts proportionally: with reroad_Time 1.5 and 6 rounds left,
            // reroadtime begins at 1.0, leaving 0.5 s.
            reroadtime = reroad_Time * (NumBullet / 9);
        }

        if (Reroad)
        {
            ReroadGun();
        }
        // Runs after ReroadGun, so an emptied gun begins advancing its full-length reload on the
        // next frame.
        if (NumBullet <= 0f && !Reroad)
        {
            Reroad = true;
            reroadtime = 0f;
        }
        if (Input.GetButtonDown("Poi") && !muteki)
        {
            GameObject item = Instantiate(Pistol_Item, transform.position, transform.rotation);
        item.GetComponent<Pistol_Item>().BulletNUM=NumBullet;
        item.GetComponent<Rigidbody2D>().velocity=rb.velocity;
        Destroy(this.gameObject);
        PickUpItem.hasgunnum=0;
        }
    }

    /// <summary>
    /// Each pellet adds its own random offset in [-Bure, Bure] to both components of the facing
    /// unit vector and renormalizes. At angle 0 with offsets 0.1 and -0.1, (1.1, -0.1) normalizes
    /// to about (0.996, -0.090). Each pellet also applies its own recoil impulse, so one shot
    /// pushes the hand three times.
    /// </summary>
    void Shot()
    {
        GameObject bu = Instantiate
            (bullet,
            muzzle.position,
            transform.rotation);

        float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
        Vector3 direction = new Vector3
            (Mathf.Cos(angle) + UnityEngine.Random.Range(-Bure, Bure),
            Mathf.Sin(angle) + UnityEngine.Random.Range(-Bure, Bure),
            0
            ).normalized;


        bu.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;
        hand.GetComponent<Rigidbody2D>().AddForce(-direction*handow, ForceMode2D.Impulse);
    }

    IEnumerator ReturnBullet()
    {
        isShoot = false;
        yield return new WaitForSeconds(cool_Time);
        isShoot = true;
    }
    /// <summary>
    /// Adds frame time each frame and refills the magazine to 9 once reroadtime reaches
    /// reroad_Time.
    /// </summary>
    void ReroadGun()
    {
        if (reroad_Time > reroadtime)
        {
            reroadbar.SetActive(true);
            reroadtime += Time.deltaTime;
            reloadimg.fillAmount=reroadtime/reroad_Time;
        }
        else
        {
            NumBullet = 9;
            Reroad = false;
            reroadbar.SetActive(false);
            GetComponent<AudioSource>().PlayOneShot(clip3);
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
