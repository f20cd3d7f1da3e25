using UnityEngine;

/// <summary>
/// Enables the collider only while the body moves faster than 5 units per second, so it only hits
/// while thrown or falling fast.
/// </summary>
public class Item : MonoBehaviour
{
    public Collider2D collider;
    
    Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(rb.velocity.magnitude>5)
        {
            collider.enabled=true;
        }
        else
        {
            collider.enabled=false;
        }
    }

    
}
