/*
 * Rotates this object's 2D rigidbody each physics step to face an aim point. The aim point is the
 * mouse cursor in world space, or the second stick's direction if GameMaster.usedController was
 * set when Start ran. The rotation eases toward the target angle plus the angles offset.
 */
using UnityEngine;

public class Arm : MonoBehaviour
{
    Rigidbody2D rb;
    public float angles = 90f;
    public float force;
    float targetrotation;
    bool usedCon;

    Vector3 mouseWorldPos;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // The input mode is read once here, so changing GameMaster.usedController later has no
        // effect on this arm.
        usedCon = GameMaster.usedController;
    }

    void FixedUpdate()
    {
        if (!usedCon)
        {
            mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Within 3 units of the cursor the previous target angle is kept, which stops the arm
            // from spinning wildly when the cursor sits on top of it.
            if (Vector2.Distance(transform.position, mouseWorldPos) > 3f)
            {
                targetrotation = GetAngle(transform.position, mouseWorldPos);
            }
        }
        else
        {
            Vector3 padinput = new Vector3(Input.GetAxisRaw("Horizontal2"), Input.GetAxisRaw("Vertical2"), 0f);
            mouseWorldPos = padinput;
            // Stick deflection of 0.1 or less counts as a dead zone and keeps the previous aim.
            if (Vector2.Distance(Vector2.zero, mouseWorldPos) > 0.1f)
            {
                targetrotation = GetAngle(Vector2.zero, mouseWorldPos);
            }
        }
        // LerpAngle takes the shortest way round. For example, force 10 with a 0.02 step closes
        // 20% of the remaining angle each tick, and angles 90 turns the facing a quarter turn from
        // the aim direction.
        rb.MoveRotation(Mathf.LerpAngle(rb.rotation, targetrotation + angles, force * Time.deltaTime));
    }

    /// <summary>
    /// Returns the direction from start to target in degrees, from -180 to 180. For example, a
    /// difference of (0, 1) gives 90 and (-1, 0) gives 180.
    /// </summary>
    float GetAngle(Vector2 start, Vector2 target)
    {
        Vector2 dt = target - start;
        float rad = Mathf.Atan2(dt.y, dt.x);
        return rad * Mathf.Rad2Deg;
    }
}
