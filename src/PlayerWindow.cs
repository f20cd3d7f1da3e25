using UnityEngine;

public class PlayerWindow : MonoBehaviour
{
    private Transform trans;
    // Start is called before the first frame update
    void Start()
    {
        trans = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Reset every frame so this stays upright whatever its parent does.
        trans.rotation = Quaternion.identity;
    }
}
