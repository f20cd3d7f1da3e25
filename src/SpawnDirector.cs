/*
 * Places the player at a static spawn point that outlives scene reloads, giving a start at the
 * default point a different rotation, HP and battery than a spawn elsewhere.
 */
using UnityEngine;

public class SpawnDirector : MonoBehaviour
{
    public static Vector3 spawnpoint = new Vector3(-3f, -4f, 0f);
    public HPmanager hpmanager;

    private void Awake()
    {
        transform.position = spawnpoint;

        if(spawnpoint == new Vector3(-3f, -4f, 0f))
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 70f);
            hpmanager.HP = 9f;
            Battery.battery = 0f;
        }
        else
        {
            Battery.battery = 4f;
        }
    }

    public void Reset()
    {
        spawnpoint = new Vector3(-3f, -4f, 0f);
    }
}
