/*
 * Runs the in-game canvas animator: Escape toggles the settings panel, and public handlers show
 * the retry panel, fade to black and load the title or play scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CanvasScript : MonoBehaviour
{
    private Animator anim;
    bool settingopen = false;
    
    void Start()
    {
        anim = GetComponent<Animator>();
        // Keeps the cursor inside the game window for the whole scene.
        Cursor.lockState = CursorLockMode.Confined;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) == true)
        {
            if(settingopen == false)
            {
                anim.SetBool("SettingOpen", true);
                settingopen = true;
            }
            else
            {
                anim.SetBool("SettingOpen", false);
                settingopen = false;
            }
        }
    }

    public void RetryPanel_Open()
    {
        anim.SetTrigger("youaredead");
    }

    public void Blackout()
    {
        anim.SetTrigger("blackout");
        // The 0.1 s delay lets the blackout trigger start before the scene changes; Invoke counts
        // in scaled time.
        Invoke("Title", 0.1f);
    }

    void Title()
    {
        SceneManager.LoadScene("TitleScene");
    }

    public void Button_Retry()
    {
        SceneManager.LoadScene("PlayScene");
    }
}
