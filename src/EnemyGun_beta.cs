/*
 * Self-firing gun with a magazine. While BulletNum is above zero it fires every cool_Time seconds.
 * Once empty it shows a reload bar that fills over reroad_Time seconds, then refills to maxBullet.
 * barimg shows the loaded fraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyGun_beta : MonoBehaviour
{
    public GameObject bullet;
    public GameObject particle;
    public Transform muzzlepos;
    public float bulletSpeed;
    public float handow;
    public float Bure;
    public GameObject hand;
    float timer;
    public float reroad_Time;
    float timer2;
    public float cool_Time;
    public Image barimg;
    Image reloadimg;
    public GameObject reroadbar;
    public int BulletNum;
    public float maxBullet;
    void Start()
    {
        reloadimg = reroadbar.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // maxBullet is a float, so this division gives a fraction, e.g. 3 of 9 rounds fills a
        // third.
        barimg.fillAmount = BulletNum / maxBullet;
        if (BulletNum > 0)
        {
            if (timer > cool_Time)
            {
                BulletNum--;
                timer = 0;
                // A maxBullet of exactly 9 turns each trigger into three shots while still
                // spending one round.
                if (maxBullet != 9)
                {
                    Shot();
                }
                else
                {
                    Shot();
                    Shot();
                    Shot();
                }
            }
            else timer += Time.deltaTime;
        }
        else
        {
            if (timer2 > reroad_Time)
            {
                reroadbar.SetActive(false);
                BulletNum = (int)maxBullet;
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
    void Shot()
    {
        this.GetComponent<AudioSource>().Play();

        var bulletParticle = Instantiate(particle, muzzlepos.position, transform.rotation);
        float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
        // Adds up to Bure of random offset to each axis of the barrel direction before
        // normalizing, which spreads the shots.
        var Bulletdirection = (new Vector3(Mathf.Cos(angle) + Random.Range(-Bure, Bure), Mathf.Sin(angle) + Random.Range(-Bure, Bure), 0).normalized);
        var clone = Instantiate(bullet, muzzlepos.position, transform.rotation);
        clone.GetComponent<Rigidbody2D>().velocity = Bulletdirection * bulletSpeed;
        // Kicks the hand backward along the shot at speed handow as recoil.
        hand.GetComponent<Rigidbody2D>().velocity = -Bulletdirection * handow;

    }
}
