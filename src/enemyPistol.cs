/*
 * Enemy gun fired by the Zip message. Each call plays its sound and spawns a muzzle particle. It
 * launches one bullet along the barrel with up to Bure of random offset per axis, and knocks the
 * hand back opposite the shot at speed handow.
 */
using UnityEngine;

public class enemyPistol : MonoBehaviour
{
    public GameObject bullet;
    public GameObject particle;
    public Transform muzzle;
    public float bulletSpeed;
    public float handow;
    public float Bure;
    public GameObject hand;
    public void Zip()
    {
        this.GetComponent<AudioSource>().Play();
        Instantiate(particle, muzzle.position, transform.rotation);
        float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
        var Bulletdirection = (new Vector3(Mathf.Cos(angle) + Random.Range(-Bure, Bure), Mathf.Sin(angle) + Random.Range(-Bure, Bure), 0).normalized);
        var clone = Instantiate(bullet, muzzle.position, transform.rotation);
        clone.GetComponent<Rigidbody2D>().velocity = Bulletdirection * bulletSpeed;
        hand.GetComponent<Rigidbody2D>().velocity = -Bulletdirection * handow;

    }
}
