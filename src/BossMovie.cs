/*
 * Starts a boss encounter's timeline when the player enters this trigger, choosing one of three
 * modes by which of combat and core are assigned. Static flags record that a timeline has played,
 * so later instances show message at once in Start. ON, STOP and PLAY let the timeline enable the
 * boss and pause or resume itself.
 */
using UnityEngine;
using UnityEngine.Playables;

public class BossMovie : MonoBehaviour
{
    public CombatRobot combat;
    public CoreEnemy core;
    public PlayableDirector pd;
    public GameObject message;
    public Collider2D messagecollider;
    /// <summary>
    /// Set on each counted player entry and cleared by exiting 0.5 seconds later, so a second
    /// contact within that window is ignored in combat mode.
    /// </summary>
    bool entering;
    int once = 0;
    public static bool ismessage;
    public static bool ismessagetwo;
    public static bool ismessagethree;
    // Start is called before the first frame update
    void Start()
    {
        if(ismessagetwo && core != null)
        {
            message.SetActive(true);
        }
        else if(ismessagethree && combat == null && core == null)
        {
            message.SetActive(true);
        }
    }
    public void ON()
    {
        if (combat != null)
        {
            combat.enabled = true;
        }
        else
        {
            // Reached only when combat is null, so core must be assigned here.
            core.enabled = true;
        }
    }

    public void STOP()
    {
        pd.Pause();
    }
    public void PLAY()
    {
        pd.Resume();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (combat != null)
        {
            if (collision.gameObject.CompareTag("Player") && once == 0 && !entering)
            {
                entering = true;
                Invoke("exiting", 0.5f);
                // ismessage is set only by the second entry, so the first visit leaves the message
                // hidden.
                if (ismessage)
                {
                    message.SetActive(true);
                }
                messagecollider.enabled = false;
                once++;
            }

            else if (collision.gameObject.CompareTag("Player") && once == 1 && !entering)
            {
                Invoke("exiting", 0.5f);
                entering = true;
                    pd.Play();
                    once++;
                    ismessage = true;
            }
        }
        else if (core != null)
        {
            if (collision.gameObject.CompareTag("Player") && once == 0)
            {
                once++;
                pd.Play();
                ismessagetwo = true;
            }
        }
        else
        {
            if (collision.gameObject.CompareTag("Player") && once == 0)
            {
                once++;
                pd.Play();
                ismessagethree = true;
            }
        }
    }

    void exiting()
    {
        entering = false;
    }
}
