/*
 * Holds global settings and scene navigation. The static usedController and fps values are shared
 * by every scene, and Awake applies the frame-rate cap. The intro object is shown only on the
 * first Awake after StartMovie was set, so LoadPlayScene re-arms the intro and clears the boss
 * message flags before loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameMaster : MonoBehaviour
{
    public static bool usedController = false;
    public static int fps = 100;
    /// <summary>
    /// This flag is static, so the intro plays once and is skipped on later loads until
    /// LoadPlayScene sets it again.
    /// </summary>
    private static bool StartMovie = true;
    public GameObject Startmovie;
    private void Awake()
    {
        Application.targetFrameRate = fps;
        if (Startmovie != null)
        {
            if (StartMovie)
            {
                Startmovie.SetActive(true);
                StartMovie = false;
            }
        }
    }
    public void LoadPlayScene()
    {
        BossMovie.ismessage = false;
        BossMovie.ismessagetwo = false;
        BossMovie.ismessagethree = false;
        StartMovie = true;
        SceneManager.LoadScene("PlayScene");
    }

    public void LoadTitleScene()
    {
        SceneManager.LoadScene("TitleScene");
    }

    public void LoadClearScene()
    {
        SceneManager.LoadScene("ClearScene");
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
