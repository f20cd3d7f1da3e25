using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class PostProcessingParamater : MonoBehaviour
{
    [SerializeField] private Volume volume;
    DepthOfField dof;
    Bloom bloom;
    public float focus;
    public float bloom_threshold;

    // Start is called before the first frame update
    void Start()
    {
        // The profile must hold Depth Of Field and Bloom overrides, or these stay null.
        volume.profile.TryGet(out dof);
        volume.profile.TryGet(out bloom);
    }

    // Update is called once per frame
    void Update()
    {
        // Copied every frame, so changes to the public fields take effect at once.
        dof.focalLength.value = focus;
        bloom.threshold.value = bloom_threshold;
    }
}
