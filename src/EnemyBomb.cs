/*
 * Homing enemy bomb that stays inert with its wings hidden for mutekiTime seconds, then
 * accelerates toward the Head object and turns its eye toward it. Any collision marks it to
 * explode on the next Update, which spawns effect and destroys the bomb.
 */
using UnityEngine;

public class EnemyBomb : MonoBehaviour
{
    void Start()
    {
        wing[0].SetActive(false);
        wing[1].SetActive(false);
        wing[2].SetActive(false);
        playerhead = GameObject.Find("Head");
        rb = GetComponent<Rigidbody2D>();
        muteki = true;
        Invoke("mute", mutekiTime);
    }

    // Update is called once per frame
    void Update()
    {
        if (!muteki)
        {
            Vector2 diff = (playerhead.transform.position - transform.position).normalized;
            // Force is added only below speed 40, which limits how fast the homing can drive it.
            if (rb.velocity.magnitude < 40)
            {
                rb.AddForce(diff * homingspeed * Time.deltaTime * 1000);
            }
            // Offsets the eye 0.11 units toward the head from its base at (0, 0.2).
            eye.transform.localPosition = diff * 0.11f + new Vector2(0, 0.2f);
        }
        if (bomb)
        {
            Instantiate(effect, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        bomb = true;
    }
    void mute()
    {
        muteki = false;
        wing[0].SetActive(true);
        wing[1].SetActive(true);
        wing[2].SetActive(true);
    }
    public GameObject effect;
    public float homingspeed;
    GameObject playerhead;
    Rigidbody2D rb;
    public float mutekiTime;
    bool muteki;
    bool bomb;
    public GameObject[] wing;
    public GameObject eye;
}
