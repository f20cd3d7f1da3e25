/*
 * Destroys this GameObject DeleteTime seconds after it starts.
 */
using UnityEngine;

public class InstantDelete : MonoBehaviour
{
    public float DeleteTime;

    private void Start()
    {
        Invoke("Dest",DeleteTime);
    }

    private void Dest()
    {
        Destroy(this.gameObject);
    }
}
