using UnityEngine;

public class Needle : MonoBehaviour
{
    public Material needleMat;
    public bool oncolor;
    public float intensity;
    // Start is called before the first frame update
    void Start()
    {
        // The shared material is reset at start so the needle always begins with intensity 0.
        needleMat.SetFloat("_Float", 0);
    }
    // Update is called once per frame
    void Update()
    {
        needleMat.SetFloat("_Float", intensity);
    }
}
