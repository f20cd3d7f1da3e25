/*
 * Represents a dropped automatic gun in the world. Left mirrors it vertically, and its first child
 * acts as a highlight light. The sprite swaps to the glowing version while an ArmCircle-tagged
 * collider overlaps its trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubmachineGun_Item : MonoBehaviour
{
    public bool Left;
    public float BulletNUM;

    SpriteRenderer MainSpriteRenderer;
    public Sprite NomalSubmachine;
    public Sprite GrowSubmachine;

    GameObject light;

    public Image bulletbar;
    // Start is called before the first frame update
    void Start()
    {
        if(!Left)
        {
            transform.localScale = new Vector3(1, 1, 0);
        }
        else
        {
            transform.localScale = new Vector3(1, -1, 0);
        }
        light = transform.GetChild(0).gameObject;
        light.SetActive(false);

        MainSpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        MainSpriteRenderer.sprite = NomalSubmachine;
        // The dropping gun sets BulletNUM right after Instantiate and before Start runs, so this
        // one-time fill shows that count against a 30-round magazine.
        bulletbar.fillAmount=BulletNUM/30;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "ArmCircle")
        {
            MainSpriteRenderer.sprite = GrowSubmachine;
            light.SetActive(true);
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "ArmCircle")
        {
            MainSpriteRenderer.sprite = NomalSubmachine;
            light.SetActive(false);
        }
    }
}
