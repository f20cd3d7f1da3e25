/*
 * Links two UI sliders to exposed mixer parameters, turning each linear slider value into
 * decibels. The static fields keep the last chosen levels across scene loads, and Start pushes
 * them to the mixer and the sliders.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioVolume : MonoBehaviour
{
    [SerializeField] AudioMixer audioMixer;
    [SerializeField] Slider masterSlider;
    [SerializeField] Slider bgmSlider;

    public static float mastervolume = 0.5f;
    public static float bgmvolume = 1.0f;

    private void Start()
    {
        masterSlider.onValueChanged.AddListener(SetAudioMixerMaster);
        bgmSlider.onValueChanged.AddListener(SetAudioMixerBGM);
        // 20 × log10 turns linear gain into dB: 0.5 gives about -6 dB, 1 gives 0, and 0 gives
        // negative infinity, which the clamp holds at -80.
        float decibel1 = Mathf.Clamp(Mathf.Log10(mastervolume) * 20, -80, 0);
        audioMixer.SetFloat("_Master", decibel1);
        float decibel2 = Mathf.Clamp(Mathf.Log10(bgmvolume) * 20, -80, 0);
        audioMixer.SetFloat("_BGM", decibel2);

        masterSlider.value = mastervolume;
        bgmSlider.value = bgmvolume;
    }

    public void SetAudioMixerMaster(float value)
    {
        float decibel = Mathf.Clamp(Mathf.Log10(value) * 20, -80, 0);
        mastervolume = value;
        audioMixer.SetFloat("_Master", decibel);
    }

    public void SetAudioMixerBGM(float value)
    {
        float decibel = Mathf.Clamp(Mathf.Log10(value) * 20, -80, 0);
        bgmvolume = value;
        audioMixer.SetFloat("_BGM", decibel);
    }
}
