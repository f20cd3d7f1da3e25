using UnityEngine;

/// <summary>
/// The player's battery level; static, so SpawnDirector sets it on each load and PlayerBatterybar
/// shows it.
/// </summary>
public class Battery : MonoBehaviour
{
    public static float battery;
}
