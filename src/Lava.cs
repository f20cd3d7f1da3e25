/*
 * Spawns a particle at each object entering the trigger, except objects named circle. Every entry
 * during the first 0.1 s after Awake is ignored, while cansel is still true.
 */
using UnityEngine;

public class Lava : MonoBehaviour
{
    public GameObject particle;
    void Awake()
    {
        Invoke("Cansel",0.1f);
    }

    void Cansel()
    {
        cansel=false;
    }

    bool cansel = true;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(!cansel)
        {
            if (collision.gameObject.name!="circle")
            {
                Instantiate(particle,collision.gameObject.transform.position,Quaternion.identity);
            }
        }
        
    }
}
