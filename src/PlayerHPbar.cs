/*
 * Fills the attached Image with the player's HP from the HPmanager, easing a displayed value
 * toward it rather than jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHPbar : MonoBehaviour
{
    public HPmanager hpmanager;

    private float slowhp;

    private Image image;

    public float max;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        slowhp = hpmanager.HP;
    }

    // Update is called once per frame
    void Update()
    {
        if (slowhp != hpmanager.HP)
        {
            if (slowhp > hpmanager.HP)
            {
                slowhp = Mathf.Clamp(slowhp - speed * Time.deltaTime, hpmanager.HP, max);
            }
            else
            {
                // Rising HP moves the bar up at the same speed, capped at the current HP.
                slowhp = Mathf.Clamp(slowhp + speed * Time.deltaTime, 0, hpmanager.HP);
            }
            
            
        }

        // max is the HP that shows as a full bar; the fill is the eased value over it.
        image.fillAmount = (slowhp / max);
    }
}
