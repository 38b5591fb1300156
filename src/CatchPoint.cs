using UnityEngine;

/// <summary>
/// The point where a guy's line holds; the hand that holds it points at it.
/// </summary>
public class CatchPoint : MonoBehaviour
{
}
