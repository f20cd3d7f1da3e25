/*
 * Turns off the assigned circle collider once Time seconds have passed after Start.
 */
using UnityEngine;

public class ColliderTimer : MonoBehaviour
{
    public CircleCollider2D circle;
    public float Time;
    private void Start()
    {
        Invoke("Del", Time);
    }
    private void Del()
    {
        circle.enabled = false;
    }
}
