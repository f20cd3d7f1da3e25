/*
 * Starts a PlayableDirector on request and, once Play has been called, lets the S key jump the
 * timeline to 35.5 seconds.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimeLineDirector : MonoBehaviour
{
    public PlayableDirector pd;

    private bool isPlaying = false;

    public void PlayMovie()
    {
        pd.Play();
    }

    public void Play()
    {
        isPlaying = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S) && isPlaying == true)
        {
            pd.time = 35.5f;
        }
    }
}
