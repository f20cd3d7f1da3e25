/*
 * Shakes the camera on every collision with any object, but plays its sound only on the first
 * collision with the Player.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
    bool one = false;
    void OnCollisionEnter2D(Collision2D collision)
    {
        CameraShake.Instance.ShakeCamera(0.5f, 0.1f, 1.0f);
        if(collision.gameObject.tag=="Player"&&!one)
        {
            Debug.Log("on");
            GetComponent<AudioSource>().Play();
            one=true;
        }
    }
}
