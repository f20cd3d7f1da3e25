/*
 * Copies inspector values into the chromatic aberration, vignette and color adjustment overrides
 * of one Volume profile every frame, so animating the public fields animates the effects. Red and
 * Nomal switch the color filter between a fixed tint and coadColor.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class PostProcessingParamater2 : MonoBehaviour
{
    [SerializeField] private Volume volume;
    ChromaticAberration chromatic;
    Vignette vignette;
    ColorAdjustments coad;
    public float chromatic_intensity;
    public float vignette_intensity;
    public Color coadColor;
    bool red = false;

    // Start is called before the first frame update
    void Start()
    {
        volume.profile.TryGet(out chromatic);
        volume.profile.TryGet(out vignette);
        // The profile must contain all three overrides, since Update uses each result without a
        // check.
        volume.profile.TryGet(out coad);
    }

    // Update is called once per frame
    void Update()
    {
        chromatic.intensity.value = chromatic_intensity;
        vignette.intensity.value = vignette_intensity;
        if(red == false)
        {
            coad.colorFilter.value = coadColor;
        }
        else
        {
            // Dividing by 255 gives about (1, 0.72, 0.72), a light red tint.
            coad.colorFilter.value = new Color(255f/255f, 184f/255f, 184f/255f);
        }
    }

    public void Red()
    {
        red = true;
    }

    public void Nomal()
    {
        red = false;
    }
}
