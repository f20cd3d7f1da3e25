/*
 * Handles a held automatic gun that shoots one spread bullet each time the cool_Time cooldown ends
 * while the fire button is held. Each shot adds recoil on the hand, and a bar tracks ammunition.
 * Update also advances reloads through ReroadGun and drops the gun as a SubmachineGun_Item
 * carrying the remaining rounds and the arm's velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubmachineGun : MonoBehaviour
{
    public float NumBullet=50;

    public GameObject bullet;
    public GameObject particle;
    public Transform muzzle;
    public GameObject bulletcanvas;
    public float Bure;
    public float cool_Time;
    public float reroad_Time;
    public float bulletSpeed;
    public float handow;
    GameObject hand;
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;
     

    public GameObject SubmachineGun_Item;
    private Rigidbody2D rb;

    bool isShoot = true;
    bool Reroad = false;
    public float reroadtime;

    public bool right;

    bool muteki = true;

    public Image barimg;
    Image reloadimg;
    public GameObject reroadbar;

    // Start is called before the first frame update
    void Start()
    {
        hand = transform.parent.gameObject;
        rb = GameObject.Find("arm_R2").GetComponent<Rigidbody2D>();
        // Sets a fixed local offset, rotation and scale under the parent hand.
        transform.localPosition = new Vector3(1.2f, -1.2f, 0); transform.localEulerAngles = new Vector3(0, 0, -90); transform.localScale = new Vector3(1, 5, 0);
        // Drop input is ignored until Mute clears muteki 0.05 s after Start.
        Invoke("Mute", 0.05f);
        reroadbar.SetActive(false);
        reloadimg=reroadbar.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // The bar, the partial reload and the refill use 30 rounds as the full magazine.
        barimg.fillAmount=NumBullet/30f;
        // GetButton is true every frame the button is held, so the ReturnBullet cooldown sets the
        // fire rate; an empty gun plays no click here.
        if (Input.GetButton("Fire0") && isShoot && !Input.GetMouseButton(1))
        {
            if (NumBullet > 0)
            {
                if (Reroad)
                {
                    Reroad=false;
                    reroadbar.SetActive(false);
                }

                GetComponent<AudioSource>().PlayOneShot(clip1);
                Instantiate(particle, muzzle.position, transform.rotation);
                GameObject bu = Instantiate
                    (bullet,
                    muzzle.position,
                    transform.rotation);

                float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
                // Spread adds a random offset in [-Bure, Bure] to each component of the facing
                // unit vector before renormalizing; with Bure 0 every bullet flies straight along
                // the gun.
                Vector3 direction = new Vector3
                    (Mathf.Cos(angle) + Random.Range(-Bure, Bure),
                    Mathf.Sin(angle) + Random.Range(-Bure, Bure),
                    0
                    ).normalized;


                bu.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;
                hand.GetComponent<Rigidbody2D>().AddForce(-direction*handow, ForceMode2D.Impulse);
                StartCoroutine("ReturnBullet");
                NumBullet--; 
            }
        }

        if (NumBullet != 30f && !Reroad && Input.GetButtonDown("Reroad"))
        {
            Reroad = true;
            // A partial reload starts proportionally: with reroad_Time 3 and 20 rounds left,
            // reroadtime begins at 2, leaving 1 s.
            reroadtime = reroad_Time * (NumBullet / 30f);
        }

        if (Reroad)
        {
            ReroadGun();
        }
        // Checked after ReroadGun, so an emptied gun starts its full reload on the next frame.
        if (NumBullet <= 0f && !Reroad)
        {
            reroadtime = 0;
            Reroad = true;
        }
        if (Input.GetButtonDown("Poi") && !muteki)
        {
            GameObject item = Instantiate(SubmachineGun_Item, transform.position, transform.rotation);
            item.GetComponent<SubmachineGun_Item>().BulletNUM=NumBullet;
            item.GetComponent<Rigidbody2D>().velocity=rb.velocity;
            Destroy(this.gameObject);
            // The drop key also resets PickUpItem.hasgunnum to 0, which POI does not.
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
        // Runs each frame of a reload, adding frame time until reroadtime reaches reroad_Time,
        // then refills the magazine to 30 and plays clip3.
        if (reroad_Time > reroadtime)
        {
            reroadbar.SetActive(true);
            reroadtime += Time.deltaTime;
            reloadimg.fillAmount=reroadtime/reroad_Time;
        }
        else
        {
            NumBullet = 30f;
            Reroad = false;
            reroadbar.SetActive(false);
            GetComponent<AudioSource>().PlayOneShot(clip3);
        }
        
    }
    public void POI()
    {
        GameObject item = Instantiate(SubmachineGun_Item, transform.position, transform.rotation);
        item.GetComponent<SubmachineGun_Item>().BulletNUM=NumBullet;
        item.GetComponent<Rigidbody2D>().velocity=rb.velocity;
        Destroy(this.gameObject);
    }

    void Mute()
    {
        muteki=false;
    }

}
