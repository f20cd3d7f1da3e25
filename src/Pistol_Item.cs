/*
 * Represents a dropped pistol lying in the world, showing its remaining rounds on a bar. It
 * highlights itself while an ArmCircle-tagged collider overlaps its trigger. Left mirrors it
 * vertically, and the first child object serves as the highlight light.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pistol_Item : MonoBehaviour
{
    public bool Left;
    public float maxNum=15;
    public float BulletNUM;

    SpriteRenderer MainSpriteRenderer;
    public Sprite NomalPistol;
    public Sprite GrowPistol;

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
        MainSpriteRenderer.sprite = NomalPistol;
        // The dropping gun assigns BulletNUM right after Instantiate, which happens before Start
        // runs, so the bar reflects that count; the bar is not refreshed afterwards.
        bulletbar.fillAmount=BulletNUM/maxNum;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "ArmCircle")
        {
            MainSpriteRenderer.sprite = GrowPistol;
            light.SetActive(true);
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "ArmCircle")
        {
            MainSpriteRenderer.sprite = NomalPistol;
            light.SetActive(false);
        }
    }
}
