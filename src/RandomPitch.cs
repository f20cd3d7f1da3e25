/*
 * Gives the assigned audio source a random pitch between min and max once, when this object
 * awakes.
 */
using UnityEngine;

public class RandomPitch : MonoBehaviour
{
    public AudioSource audio;
    public float max, min;
    private void Awake()
    {
        audio.pitch = Random.Range(min, max);
    }
}
