using UnityEngine;

/// <summary>
/// The robot boss's shield: CombatRobot raises it for defence and lowers it on attack and on death.
/// </summary>
public class Shielder : MonoBehaviour
{
    public GameObject shield;

    public void OnShield()
    {
        shield.SetActive(true);
    }

    public void OffShield()
    {
        shield.SetActive(false);
    }
}
