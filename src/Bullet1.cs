/*
 * Projectile that spawns the particle2 effect and destroys itself on its first collision, or
 * DeleteTime seconds after it starts if nothing is hit first.
 */
using UnityEngine;

public class Bullet1 : MonoBehaviour
{
    public GameObject particle;
    public GameObject particle2;
    public float DeleteTime;
    void Start()
    {
        Invoke("Dest", DeleteTime);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
        Instantiate(particle2, transform.position, transform.rotation);
    }
    void Dest()
    {
        Instantiate(particle2, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
