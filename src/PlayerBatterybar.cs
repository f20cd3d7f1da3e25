/*
 * Fills the attached Image with a battery reading that trails the static Battery.battery value
 * instead of jumping to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBatterybar : MonoBehaviour
{
    private float slowbar;

    private Image image;

    public float max;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        slowbar = Battery.battery;
    }

    // Update is called once per frame
    void Update()
    {
        if (slowbar != Battery.battery)
        {
            if (slowbar > Battery.battery)
            {
                // Moves speed units per second toward the target and clamps so it cannot
                // overshoot; with speed 2, a fall from 6 to 4 takes one second.
                slowbar = Mathf.Clamp(slowbar - speed * Time.deltaTime, Battery.battery, max);
            }
            else
            {
                slowbar = Mathf.Clamp(slowbar + speed * Time.deltaTime, 0, Battery.battery);
            }


        }

        image.fillAmount = (slowbar / max);
    }
}
