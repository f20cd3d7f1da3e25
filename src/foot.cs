/*
 * Spawns particle at footpos when this body hits a Ground-tagged collider faster than 5 units per
 * second, then blocks further spawns for 0.2 seconds until Co clears cool.
 */
using UnityEngine;

public class foot : MonoBehaviour
{
    public GameObject particle;
    public Transform footpos;
    public bool particleOn = false;
    bool cool;
    Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!cool)
        {
            if (rb.velocity.magnitude > 5 && collision.gameObject.tag == "Ground")
            {
                Instantiate(particle, footpos.position, Quaternion.identity);
                cool = true;
                Invoke("Co", 0.2f);
            }
        }
    }

    void Co()
    {
        cool = false;
    }
}
