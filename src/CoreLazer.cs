using UnityEngine;

public class CoreLazer : MonoBehaviour
{
    public LineRenderer lr;
    public LayerMask hitlayer;
    public Transform effectpos;
    // Update is called once per frame
    void Update()
    {
        // When nothing on hitlayer lies within 60 units, hitlazer.point is zero and the beam ends
        // at the world origin.
        RaycastHit2D hitlazer = Physics2D.Raycast(transform.position, transform.up, 60, hitlayer);
        lr.positionCount = 2;
        lr.SetPosition(0, transform.position);
        lr.SetPosition(1, hitlazer.point);
        effectpos.position = hitlazer.point;
        // rotation.z is a quaternion component, not degrees, so this angle stays near 90.
        effectpos.localEulerAngles = new Vector3(0, 0, transform.rotation.z + 90);
    }
}
