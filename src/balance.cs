using UnityEngine;

public class balance : MonoBehaviour
{
    public float targetrotation;
    Rigidbody2D rb;
    public float force;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        // The fraction force*deltaTime is capped at 1, e.g. force 50 at 0.02s snaps instantly.
        rb.MoveRotation(Mathf.LerpAngle(rb.rotation, targetrotation, force * Time.deltaTime));
    }
}
