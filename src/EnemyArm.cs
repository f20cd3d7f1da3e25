/*
 * Turns an enemy arm toward a smoothed copy of the position of the object named targeter, once Hak
 * has been called or from the start when beta is set.
 */
using UnityEngine;

public class EnemyArm : MonoBehaviour
{
    public float angles = 90;
    public float speed = 4.2f;
    Transform playerbody;
    Rigidbody2D rb;
    public float force;
    public bool beta;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        playerbody = GameObject.Find("targeter").transform;
    }
    bool rise;
    Vector2 targeter;
    private void FixedUpdate()
    {

        if (rise || beta)
        {
            // targeter trails the real position, so the arm lags behind fast movement; angles
            // offsets the aim and is 90 by default.
            targeter = Vector2.Lerp(targeter, playerbody.position, speed * Time.deltaTime);
            var angle = (GetAngle(transform.position, targeter));
            rb.MoveRotation(Mathf.LerpAngle(rb.rotation, angle + angles, force * Time.deltaTime));
        }
    }
    private float GetAngle(Vector2 start, Vector2 target)
    {
        var diff = target - start;
        var radian = Mathf.Atan2(diff.y, diff.x);
        return radian * Mathf.Rad2Deg;
    }
    public void Hak()
    {
        rise = true;
        targeter = playerbody.position;
    }
}
