// Stand-in for Unity's Animator, audio, renderers, particles and Camera: each keeps what the
// game sets so a host can read it back; nothing is drawn, animated or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>Every trigger set so far, in order (host side).</summary>
        public readonly List<string> triggers = new List<string>();
        /// <summary>The last state played (host side).</summary>
        public string state { get; private set; }

        public void Play(string stateName) => state = stateName;
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0f;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public float volume = 1f;
        public AudioClip clip;
        /// <summary>Plays so far and the last clip given (host side).</summary>
        public int plays;
        public AudioClip lastClip;

        public void Play() { plays++; lastClip = clip; }
        public void PlayOneShot(AudioClip oneShot) { plays++; lastClip = oneShot; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, value);
        }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// A disabled Camera still counts here, unlike Unity's Camera.main, which returns only an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main =>
            Engine.Live.Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Orthographic mapping from a fixed 1920x1080 screen centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unitsPerPixel = 2 * orthographicSize / 1080f;
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x - 960f) * unitsPerPixel, p.y + (screen.y - 540f) * unitsPerPixel, p.z + screen.z);
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Always returns true here, unlike Unity, which returns false when the name is not an
        /// exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
