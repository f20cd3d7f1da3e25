/*
 * Shakes the selected Cinemachine camera and slows the game while the shake lasts. Callers reach
 * it through the static Instance, which Awake points at the latest instance, and Update sets
 * Time.timeScale every frame: hitStop while the timer runs, 1 afterwards.
 */
using UnityEngine;
using Cinemachine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance { get; private set; }

    public bool damageeffect = true;

    public int cameraNum;
    public CinemachineVirtualCamera[] CVC;

    private float ShakeTimer;

    public Animator anim;

    public float hitStop;

    private void Awake()
    {
        Instance = this;
    }

    public void ShakeCamera(float intensity, float time, float hitstop)
    {
        CVC[cameraNum].GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = intensity;
        this.ShakeTimer = time;

        hitStop = hitstop;
        // A slowed hit also fires the Damage animation trigger; a value of exactly 1 means no hit
        // stop.
        if (hitStop != 1)
        {
            anim.SetTrigger("Damage");
        }
    }

    public void OnShake()
    {
        CVC[cameraNum].GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = 0.5f;
        this.ShakeTimer = 0.5f;
        hitStop = 1f;
    }

    void Update()
    {
        if (this.ShakeTimer > 0)
        {
            // Time.deltaTime is already scaled, so a hitStop of 0.5 makes a 0.2 s shake last about
            // 0.4 real seconds.
            this.ShakeTimer -= Time.deltaTime;
            Time.timeScale = hitStop;
            if (this.ShakeTimer <= 0f)
            {
                CVC[cameraNum].GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain = 0f;
            }
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
}
