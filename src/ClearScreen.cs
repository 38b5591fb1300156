using UnityEngine;

/// <summary>
/// The level-clear screen, on the object tagged clear; its children are what it shows.
/// </summary>
public class ClearScreen : MonoBehaviour
{
	/// <summary>
	/// Sent after the finish, when the clock has stopped.
	/// </summary>
	public void Show()
	{
		foreach(Transform t in transform)
			t.gameObject.SetActive(true);
		
		GuyConfigGUI.SaveAClassLevel(Application.loadedLevelName);
		GameObject.FindWithTag(Tags.fade).SendMessage("FadeOut");
	}
}
