/*
 * Triggers camera shakes through the CameraShake singleton. Start optionally shakes with this
 * object's time and slow values, and Shakee is a public hook that uses fixed values.
 */
using UnityEngine;

public class ShakeMessanger : MonoBehaviour
{
    public bool StartShake;
    public float time;
    public float slow;
    private void Start()
    {
        if(StartShake)
            CameraShake.Instance.ShakeCamera(3f, time, slow);
    }

    /// <summary>
    /// Public so animation events or other scripts can call it. Strength, duration and slow are
    /// fixed rather than taken from the fields.
    /// </summary>
    public void Shakee()
    {
        CameraShake.Instance.ShakeCamera(3f, 0.125f,0.65f);
    }
}
