using UnityEngine;

/// <summary>
/// A level button's zone; UnlockTutorial enables it.
/// </summary>
public class ButtonLevelZone : MonoBehaviour
{
}
