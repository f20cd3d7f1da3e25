/*
 * Keeps a door shut until dead() has lowered locknum to zero or below. After that, unlock stays
 * latched, and the door opens whenever an object on the given layers is within 8 units and closes
 * again when none are.
 */
using UnityEngine;

public class LockDoor : MonoBehaviour
{
    public int locknum;

    bool unlock;
    bool inRoom;
    bool open;

    public Animator anim;

    public LayerMask objects;

    // Update is called once per frame
    void Update()
    {
        if (locknum <= 0)
        {
            unlock = true;
        }
        if (unlock)
        {
            inRoom = Physics2D.OverlapCircle(transform.position, 8f, objects);

            if (!open && inRoom)
            {
                anim.SetTrigger("DoaOpen");
                GetComponent<AudioSource>().Play();
                open = true;

            }
            else if (open && !inRoom)
            {
                anim.SetTrigger("DoaClose");
                GetComponent<AudioSource>().Play();
                open = false;
            }
        }
        
       
    }
    public void dead()
    {
        locknum--;
    }
}
