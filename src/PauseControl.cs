using UnityEngine;

/// <summary>
/// The pause control, on the object tagged pause.
/// </summary>
public class PauseControl : MonoBehaviour
{
	/// <summary>
	/// Sent at death and at the finish: the pause can no longer be used.
	/// </summary>
	public void LockPause()
	{
		enabled = false;
	}
}
