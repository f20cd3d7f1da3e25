using UnityEngine;

public class CoreLazer : MonoBehaviour
{
    public LineRenderer lr;
    public LayerMask hitlayer;
    public Transform effectpos;
    // Update is called once per frame
    void Update()
    {
        // When nothing on hitlayer lies within 60 units, the beam ends at the ray's end.
        RaycastHit2D hitlazer = Physics2D.Raycast(transform.position, transform.up, 60, hitlayer);
        if (!hitlazer) hitlazer.point = transform.position + transform.up * 60;
        lr.positionCount = 2;
        lr.SetPosition(0, transform.position);
        lr.SetPosition(1, hitlazer.point);
        effectpos.position = hitlazer.point;
        effectpos.localEulerAngles = new Vector3(0, 0, transform.eulerAngles.z + 90);
    }
}
