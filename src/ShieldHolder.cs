using UnityEngine;

/// <summary>
/// The shield display on the player canvas; CanvasDirector enables it once the shield is unlocked.
/// </summary>
public class ShieldHolder : MonoBehaviour
{
}
