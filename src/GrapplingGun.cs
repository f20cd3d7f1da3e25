/*
 * Grappling gun held by its parent hand. Pressing Fire0 launches a hook and keeps it. Once Joint
 * is called, the gun ties the hand to the hook with the hand's DistanceJoint2D, reels the rope in,
 * draws the line and pulls hand and hook toward each other. Releasing Fire0, or an unattached hook
 * passing roapdistance, drops the hook. Poi or POI throws the gun as a GrapplingGun_Item.
 */
using UnityEngine;

public class GrapplingGun : MonoBehaviour
{
    public GameObject grappling_hook;
    public GameObject GrapplingGun_Item;
    public GameObject particle;
    public Transform muzzle;
    public float bulletSpeed;
    public float handow;
    GameObject hand;
    Rigidbody2D rb;
    Rigidbody2D hookrb;
    LineRenderer line;
    GameObject hook;
    DistanceJoint2D handjoint;
    bool isShoot = true;
    bool muteki = true;
    public float hikiyosepower;
    public float roapdistance;
    public bool right;
    bool joint;
    public AudioClip clip1;
    bool connected;
    // Start is called before the first frame update
    private void Start()
    {
        hand = transform.parent.gameObject;
        handjoint = hand.GetComponent<DistanceJoint2D>();
        rb = hand.GetComponent<Rigidbody2D>();
        if (!right)
        {
            transform.localPosition = new Vector3(1.17f, -0.5f, 0);
            transform.localEulerAngles = new Vector3(0, 0, -90);
        }
        else
        {
            transform.localPosition = new Vector3(-1.17f, 0.5f, 0);
            transform.localEulerAngles = new Vector3(0, 0, 90);
        }
        transform.localScale = new Vector3(1f, 5f, 0);
        line = GetComponent<LineRenderer>();
        line.enabled = false;
        // muteki blocks throwing with Poi for the first 0.05 s after Start.
        Invoke("Mute", 0.05f);
    }

    // Update is called once per frame
    private void Update()
    {
        // isShoot allows only one hook out at a time; it becomes true again whenever the hook is
        // dropped.
        if (Input.GetButtonDown("Fire0") && isShoot)
        {
            this.GetComponent<AudioSource>().PlayOneShot(clip1);
            Instantiate(particle, muzzle.position, Quaternion.identity);
            var clone = Instantiate(grappling_hook, muzzle.position, transform.rotation);
            float angle = transform.eulerAngles.z * Mathf.Deg2Rad;
            var direction = (new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0).normalized);
            clone.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;
            clone.GetComponent<Grappling_Hook>().gun = this.gameObject;
            hookrb = clone.GetComponent<Rigidbody2D>();
            hook = clone;
            hand.GetComponent<Rigidbody2D>().velocity = -direction * handow;
            isShoot = false;
        }
        else if (Input.GetButtonUp("Fire0"))
        {
            // Letting go of Fire0 cuts the rope and destroys the hook whether or not it had
            // attached.
            handjoint.enabled = false;
            connected = false;
            isShoot = true;
            Destroy(hook);
            joint = false;
            line.enabled = false;
        }
        if (Input.GetButtonDown("Poi") && !muteki)
        {
            handjoint.enabled = false;
            connected = false;
            joint = false;
            Destroy(hook);
            var clone = Instantiate(GrapplingGun_Item, transform.position, transform.rotation);
            clone.GetComponent<Rigidbody2D>().velocity = rb.velocity;
            Destroy(gameObject);
            // PickUpItem.hasgunnum is static, so this reset is seen by every script that reads it.
            PickUpItem.hasgunnum = 0;
        }
        if (!isShoot)
        {
            if (joint)
            {

                // First attached frame only: links the joint to the hook and gives the hand a
                // 100-unit impulse toward it. connected then stops this from running again for the
                // same hook.
                if (!connected)
                {
                    handjoint.enabled = true;
                    handjoint.connectedBody = hookrb;
                    Vector2 diff0 = Vector2.Scale((hook.transform.position - transform.position), new Vector2(1, 1)).normalized;
                    rb.AddForce(diff0 * 100, ForceMode2D.Impulse);
                    connected = true;
                }
                // Reels the rope in at 10 units per second until its length is about 1.
                if (handjoint.distance > 1)
                {
                    handjoint.distance -= 10 * Time.deltaTime;
                }
                line.enabled = true;
                line.SetPosition(0, muzzle.transform.position);
                line.SetPosition(1, hook.transform.position);
                // The extra pull toward the hook applies only below speed 10, so it cannot keep
                // accelerating the hand.
                if (rb.velocity.magnitude < 10)
                {
                    Vector2 diff1 = Vector2.Scale((hook.transform.position - transform.position), new Vector2(1, 1)).normalized;
                    rb.AddForce(diff1 * hikiyosepower * 5000 * Time.deltaTime);
                }

                // The hook is pulled toward the gun too, using a factor of 3000 against the hand's
                // 5000.
                Vector2 hookdi = Vector2.Scale((transform.position - hook.transform.position), new Vector2(1, 1)).normalized;
                hookrb.AddForce(hookdi * hikiyosepower * 3000 * Time.deltaTime);

            }
            // While not attached, the shot is cancelled once the hook is farther than roapdistance
            // from the gun.
            if(!joint)
            if (Vector2.Distance(transform.position, hook.transform.position) > roapdistance)
            {
                handjoint.enabled = false;
                connected = false;
                isShoot = true;
                Destroy(hook);
                joint = false;
                line.enabled = false;
            }
        }
    }
    void Mute()
{
    muteki = false;
}
    /// <summary>
    /// Marks the hook as attached; the next Update connects the joint.
    /// </summary>
    public void Joint()
    {
        joint = true;
    }
    /// <summary>
    /// Throw called from outside: the same as the Poi branch, but without the muteki check or the
    /// PickUpItem reset.
    /// </summary>
    public void POI()
    {
        handjoint.enabled = false;
        connected = false;
        joint = false;
        var clone = Instantiate(GrapplingGun_Item, transform.position, transform.rotation);
        clone.GetComponent<Rigidbody2D>().velocity = rb.velocity;
        Destroy(gameObject);
        Destroy(hook);
    }
}
