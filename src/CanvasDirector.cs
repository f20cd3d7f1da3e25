/*
 * Shows one-time unlock messages on a player window and turns a ShieldHolder on or off. Update
 * polls the static PickUpItem.hasgunnum and, for each weapon number seen for the first time, plays
 * the window animation with a message. GetShield does the same for the shield. The unlock flags
 * are static and so outlast scene loads until Reset clears them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasDirector : MonoBehaviour
{
    /// <summary>
    /// Every flag is static and shared by all instances, so a message already shown is not shown
    /// again after a scene reload.
    /// </summary>
    private static bool onSheild;
    private static bool pistolunlock;
    private static bool machinegununlock;
    private static bool shotgununlock;
    private static bool grappleunlock;
    public ShieldHolder shieldHolder;
    public Animator playerwindow;
    public Text messagetext;
    // Start is called before the first frame update
    void Start()
    {
        // Makes the shield holder match the static flag each time this object starts.
        if (!onSheild)
        {
            shieldHolder.enabled = false;
        }
        else { shieldHolder.enabled = true; }
    }

    // Update is called once per frame
    void Update()
    {
        // At most one branch runs per frame. Each message appears once because its flag stays true
        // until Reset.
        if (PickUpItem.hasgunnum == 1 && !pistolunlock)
        {
            openWindow("pistol unlock");
            pistolunlock = true;
        }
        else if (PickUpItem.hasgunnum == 2 && !machinegununlock)
        {
            openWindow("Machinegun Unlock");
            machinegununlock = true;
        }
        else if (PickUpItem.hasgunnum == 3 && !shotgununlock)
        {
            openWindow("Shotgun Unlock");
            shotgununlock = true;
        }
        else if (PickUpItem.hasgunnum == 4 && !grappleunlock)
        {
            openWindow("Grapplegun Unlock");
            grappleunlock = true;
        }

    }

    public void openWindow(string texts)
    {
        // The assigned Animator needs a trigger parameter named OpenWindow.
        playerwindow.SetTrigger("OpenWindow");
        messagetext.text = texts;
    }
    public void GetShield()
    {
        // The guard makes repeated calls harmless: the window opens only on the first call after a
        // Reset.
        if (!onSheild)
        {
            shieldHolder.enabled = true;
            openWindow("Shield Unlock");
            onSheild = true;
        }
    }

    public void Reset()
    {
        pistolunlock = false;
        grappleunlock = false;
        machinegununlock = false;
        shotgununlock = false;
        onSheild = false;
    }
}
