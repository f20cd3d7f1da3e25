/*
 * Rotates an arm's Rigidbody2D. With isFollow set it turns toward an aim point that trails the
 * object named "targeter", plus angles degrees; without it, it eases toward the fixed rotations
 * angle. Blaster and CombatRobot change speed and isFollow while the arm runs.
 */
using UnityEngine;

public class CombatArm : MonoBehaviour
{
    public bool isFollow;
    private Rigidbody2D rb;

    private Transform target;
    public float angles = 90;

    public float force;
    public float mag = 5f;
    public float speed = 4.5f;
    public float rotations;
    private Vector2 targeter;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        target = GameObject.Find("targeter").transform;

    }
    private void FixedUpdate()
    {

        if (!isFollow)
        {
            rb.MoveRotation(Mathf.LerpAngle(rb.rotation, rotations, 6 * Time.deltaTime));

        }
        else
        {
            // mag is compared with a squared distance, so the aim point moves only while the
            // target is farther than √mag; with 5 that is about 2.24 units.
            if (Vector2.SqrMagnitude(transform.position - target.position) > mag)
            {
                // targeter starts at (0,0), and speed sets how quickly it catches up to the
                // target.
                targeter = Vector2.Lerp(targeter, target.position, speed * Time.deltaTime);
            }
            float angle = GetAngle(transform.position, targeter);
            rb.MoveRotation(Mathf.LerpAngle(rb.rotation, angle + angles, force * Time.deltaTime));
        }
    }
    private float GetAngle(Vector2 start, Vector2 target)
    {
        Vector2 dt = target - start;
        float rad = Mathf.Atan2(dt.y, dt.x);
        return rad * Mathf.Rad2Deg;
    }
}
