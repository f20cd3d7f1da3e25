// Stand-in for the URP volume overrides and Cinemachine's camera noise: plain values that the game
// sets and a host reads; nothing renders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Rendering
{
    public class VolumeParameter<T>
    {
        public T value;
    }

    public class FloatParameter : VolumeParameter<float> { }
    public class ColorParameter : VolumeParameter<Color> { }

    public class VolumeComponent : ScriptableObject { }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile = new VolumeProfile();
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class DepthOfField : VolumeComponent { public FloatParameter focalLength = new FloatParameter(); }
    public class Bloom : VolumeComponent { public FloatParameter threshold = new FloatParameter(); }
    public class ChromaticAberration : VolumeComponent { public FloatParameter intensity = new FloatParameter(); }
    public class Vignette : VolumeComponent { public FloatParameter intensity = new FloatParameter(); }
    public class ColorAdjustments : VolumeComponent { public ColorParameter colorFilter = new ColorParameter(); }
}

namespace Cinemachine
{
    public class CinemachineBasicMultiChannelPerlin : MonoBehaviour
    {
        public float m_AmplitudeGain;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        /// <summary>The pipeline stage of type T, here the component of that type on the same object.</summary>
        public T GetCinemachineComponent<T>() where T : MonoBehaviour => GetComponent<T>();
    }
}
