/*
 * Drives a door animator between open and closed and plays its sound on each change. Type 0 opens
 * and closes on its own as objects enter or leave a circle at checkPos, and type 3 can start open.
 * Doors opened through DoaOpen close once two seconds have passed and the circle is empty.
 * DoaChenge toggles the state directly.
 */
using UnityEngine;

public class Doa : MonoBehaviour
{
    public int DoaType;

    public LayerMask objects;

    public float Radius;
    public Transform checkPos;

    public bool open;

    private bool inRoom;

    private bool closer;

    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        if(DoaType==3&&open)
        {
            anim.SetTrigger("DoaOpen");
            GetComponent<AudioSource>().Play();
            open=true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        inRoom = Physics2D.OverlapCircle(checkPos.position, Radius, objects);
        // closer is only set by the Closer call that DoaOpen schedules 2 s after opening, and it
        // is cleared here once the door closes.
        if(DoaType != 3&&open&&!inRoom&&closer)
        {
            anim.SetTrigger("DoaClose");
            GetComponent<AudioSource>().Play();
            open=false;
            closer=false;
        }
        else if(DoaType==0)
        {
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
    public void DoaOpen()
    {
        if(!open)
        {
            GetComponent<AudioSource>().Play();
            anim.SetTrigger("DoaOpen");
            open=true;
            Invoke("Closer",2f);
        }
    }

    void Closer()
    {
        closer = true;
    }

    public void DoaChenge()
    {
        if (open)
        {
            GetComponent<AudioSource>().Play();
            anim.SetTrigger("DoaClose");
            open = false;
        }
        else
        {
            GetComponent<AudioSource>().Play();
            anim.SetTrigger("DoaOpen");
            open = true;
        }
    }
}
