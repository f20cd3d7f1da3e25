using UnityEngine;

/// <summary>
/// Attaches to the first thing it collides with through a HingeJoint2D and tells the gun object it
/// has latched.
/// </summary>
public class Grappling_Hook : MonoBehaviour
{
    private HingeJoint2D joint;

    private bool jointting;

    public GameObject gun;
    // Start is called before the first frame update
    void Start()
    {
        joint = GetComponent<HingeJoint2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // jointting is never cleared here, so only the first collision in this object's life
        // attaches.
        if (!jointting)
        {
            joint.enabled=true;
            // If the hit object has no Rigidbody2D this is null, and the hinge is anchored to a
            // fixed point in the world.
            joint.connectedBody=collision.gameObject.GetComponent<Rigidbody2D>();
            jointting=true;
            // SendMessage calls a method named "Joint" on the gun object.
            gun.SendMessage("Joint");
        }
        
    }
    /// <summary>
    /// Only disables the joint; jointting stays true.
    /// </summary>
    public void Puti()
    {
        joint.enabled=false;
    }
}
