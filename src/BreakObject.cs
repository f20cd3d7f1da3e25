/*
 * Lowers hit points whenever one of five tagged projectiles collides and, once HP reaches zero,
 * replaces the object with a particle effect. Objects that start with more than one HP also flash
 * a damage colour on each hit and leave four Cube pieces behind; single-HP objects skip both.
 */
using UnityEngine;

public class BreakObject : MonoBehaviour
{
    public GameObject particle;
    private SpriteRenderer renderer;
    public Color nomalcolor;
    public Color damagecolor;

    public GameObject Cube;

    public int HP = 1;

    private bool hashp;

    private string[] damageobject;
    /// <summary>
    /// The renderer is only fetched when HP is above 1, and hashp guards every later use of it, so
    /// single-HP objects never touch a null renderer.
    /// </summary>
    void Start()  // Start is called before the first frame update
    {
        damageobject = new string[]{"Bullet","MiniBullet","ShotGunBullet","AttackObject","Hook"};
        if(HP>1)
        {
            renderer = GetComponent<SpriteRenderer>();
            renderer.color = nomalcolor;
            hashp=true;
        }
        
    }

    void Update()
    {
        if (HP <= 0)
        {
            if(!hashp)
            {
                
                // Destroy is deferred to the end of the frame, so transform is still valid for the
                // particle spawned right after it.
                Destroy(this.gameObject);
                Instantiate(particle, transform.position, transform.rotation);
            }
            else
            {
                Instantiate(Cube,transform.position,Quaternion.identity);
                Instantiate(Cube,transform.position,Quaternion.identity);
                Instantiate(Cube,transform.position,Quaternion.identity);
                Instantiate(Cube,transform.position,Quaternion.identity);
                Destroy(this.gameObject);
                Instantiate(particle, transform.position, transform.rotation);
            }
            
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == damageobject[0]||collision.gameObject.tag == damageobject[1]||collision.gameObject.tag == damageobject[2]||collision.gameObject.tag == damageobject[3]||collision.gameObject.tag == damageobject[4])
        {
            HP--;
            if(hashp)
            {
                renderer.color = damagecolor;
                // Back restores the normal colour 0.1 s later; each further hit schedules another
                // restore.
                Invoke("Back", 0.1f);
            }
            
        }

    }

    void Back()
    {
        renderer.color=nomalcolor;
    }
}
