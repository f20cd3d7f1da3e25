/*
 * Launches any Player-tagged body that enters the trigger upward by setting its vertical velocity
 * to 200 while keeping its horizontal speed.
 */
using UnityEngine;

public class JumpPad : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag=="Player")
        {
            Rigidbody2D rb = collision.gameObject.GetComponent<Rigidbody2D>();
            rb.velocity = new Vector2(rb.velocity.x,200);
        }
    }
}
