/*
 * Tracks the play time and death count in static fields that persist across scenes. During play,
 * Update adds frame time while the player is alive and shows it as hh:mm:ss. In the clear scene,
 * Start shows the deaths and animates the final time with a scrambling-numbers text tween. Reset
 * zeroes both values.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TimeCounter : MonoBehaviour
{
    /// <summary>
    /// Both values are static, so the clear scene reads the totals gathered in the play scene.
    /// movement.DIE increments deathCount.
    /// </summary>
    public static float clearTimer;
    public static int deathCount;
    [SerializeField]
    public Text playText, clearText,clearText_death;
    public bool count;

    private void Start()
    {
        // Only the object that has clearText assigned runs the result display. clearText_death
        // must then be assigned too.
        if (clearText != null)
        {
            // Prints hours, minutes and seconds, e.g. 3725 s gives "01:02:05".
            int hours = Mathf.FloorToInt(clearTimer / 3600F);
            // The % 60 keeps minutes in 0 to 59 once hours take over.
            int minutes = Mathf.FloorToInt(clearTimer/ 60F) % 60;
            int seconds = Mathf.FloorToInt(clearTimer % 60F);
            string ClearT = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
            clearText.text = "";
            clearText_death.text = deathCount.ToString();
            // DOTween types the string over 2 seconds at a linear ease and scrambles only digits
            // while it runs.
            clearText.DOText(ClearT, 2f, false, ScrambleMode.Numerals).SetEase(Ease.Linear);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (count)
        {
            // The timer stops while the player is dead, but the display keeps refreshing.
            if (!movement.Dead)
            {
                clearTimer += Time.deltaTime;
            }
            int hours = Mathf.FloorToInt(clearTimer / 3600F);
            int minutes = Mathf.FloorToInt(clearTimer / 60F) % 60;
            int seconds = Mathf.FloorToInt(clearTimer % 60F);
            string countT = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
            if (playText != null)
            {
                playText.text = countT;
            }
        }
    }

    public void Reset()
    {
        clearTimer = 0;
        deathCount = 0;
    }
}
