/*
 * Spawns a spinning pickup that homes in on the object named "Head" and destroys itself when it
 * touches that object. It is ignored for mutekiTime seconds after spawning. A shield cube flies
 * straight at the head at a set speed. Any other cube starts with a random velocity and is steered
 * by capped force. Once movement.Dead is set, the cube turns its own script off.
 */
using UnityEngine;

public class EnergyCube : MonoBehaviour
{
    public float homingspeed;
    private GameObject playerhead;
    private Rigidbody2D rb;

    public float mutekiTime;
    bool muteki;

    public bool shieldcube;

    void Start()
    {
        // Finds the head by its object name, so the scene needs an object named exactly "Head".
        playerhead = GameObject.Find("Head");
        rb = GetComponent<Rigidbody2D>();
        muteki = true;
        // Homing starts only after mutekiTime seconds, when mute clears the flag.
        Invoke("mute", mutekiTime);
        rb.AddTorque(Random.Range(-700, 700));
        if (!shieldcube)
        {
            rb.velocity = new Vector2(Random.Range(-15, 15), Random.Range(-15, 15));
        }
    }
    private void Update()
    {
        if (!muteki)
        {
            if (!shieldcube)
            {

                Vector2 targetdir = Vector2.Scale((playerhead.transform.position - this.gameObject.transform.position), new Vector2(1, 1)).normalized;

                // Force is added only while speed is under 40, which caps how fast a normal cube
                // can chase.
                if (rb.velocity.magnitude < 40)
                {
                    rb.AddForce(targetdir * homingspeed * Time.deltaTime * 1000);
                }
            }
            else
            {
                Vector2 targetdir = Vector2.Scale((playerhead.transform.position - this.gameObject.transform.position), new Vector2(1, 1)).normalized;

                // Shield cubes overwrite their velocity every frame, so they move in a straight
                // line at homingspeed whatever forces act on them.
                rb.velocity = targetdir *homingspeed;
            }

        }
        // Disabling the script stops Update but not trigger callbacks. The Dead check in
        // OnTriggerEnter2D keeps the cube from being collected after death.
        if (movement.Dead) { GetComponent<EnergyCube>().enabled = false; }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == playerhead&&!movement.Dead)
        {
            Destroy(gameObject);
        }
    }

    void mute()
    {
        muteki = false;
    }
}
