/*
 * Shows the boss health as an instant bar plus a trailing bar that eases toward the current HP
 * read from the HPmanager each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHPbar : MonoBehaviour
{
    public HPmanager hpmanager;

    public float maxhp;
    private float bosshp;
    private float slowhp;

    public Image bar;
    public Image slowbar;

    // Start is called before the first frame update
    void Start()
    {
        slowhp = hpmanager.HP;
    }

    // Update is called once per frame
    void Update()
    {
        bosshp = hpmanager.HP;
        bar.fillAmount = (bosshp / maxhp);
        slowbar.fillAmount = (slowhp / maxhp);

        if(bosshp != slowhp)
        {
            if (bosshp < slowhp)
            {
                // Falls at 10 HP per second but never below the real HP; a drop from 100 to 80
                // drains over two seconds.
                slowhp = Mathf.Clamp(slowhp - (10 * Time.deltaTime), bosshp, maxhp);
            }
            else
            {
                slowhp = Mathf.Clamp(slowhp + 10 * Time.deltaTime, 0, bosshp);
            }
        }
    }
}
