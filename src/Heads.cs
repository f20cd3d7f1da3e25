/*
 * Shows headImg[SpriteNum] on every frame. SpriteNum is 1 at rest, 2 for activetime seconds after
 * Damagee, and 3 while dead is set. Diee spawns one particle and four energy cubes at the head,
 * guarded by one so that this happens once.
 */
using UnityEngine;

public class Heads : MonoBehaviour
{
    private SpriteRenderer MainSpriteRenderer;

    public int SpriteNum;

    public Sprite[] headImg;
    public float activetime;
    public bool Enemy;

    public GameObject energycube;
    public GameObject particle7;
    private bool one;
    public bool dead;
    // Start is called before the first frame update
    void Start()
    {
        MainSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        SpriteNum = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Any SpriteNum outside 0..3 leaves the sprite as it is; headImg needs at least four
        // entries.
        switch (SpriteNum)
        {
            case 0:
                MainSpriteRenderer.sprite = headImg[0];
                break;
            case 1:
                MainSpriteRenderer.sprite = headImg[1];
                break;
            case 2:
                MainSpriteRenderer.sprite = headImg[2];
                break;
            case 3:
                MainSpriteRenderer.sprite = headImg[3];
                break;
        }
        // Applied after the switch, so the dead sprite appears from the next frame, and any later
        // Modo reset is overwritten again.
        if (dead)
        {
            SpriteNum = 3;
        }
    }

    public void Damagee()
    {
        SpriteNum = 2;
        // Each hit queues its own Modo, so the earliest one restores SpriteNum 1 even while later
        // hits are still within activetime.
        Invoke("Modo", activetime);
    }
    public void Diee()
    {
        if (!one)
        {
            Instantiate(particle7, transform.position, Quaternion.identity);
            Instantiate(energycube, transform.position, Quaternion.identity);
            Instantiate(energycube, transform.position, Quaternion.identity);
            Instantiate(energycube, transform.position, Quaternion.identity);
            Instantiate(energycube, transform.position, Quaternion.identity);
            one = true;
        }
    }
    private void Modo()
    {
        SpriteNum = 1;
    }
}
