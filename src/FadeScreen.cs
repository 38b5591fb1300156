using UnityEngine;

/// <summary>
/// The fade, on the object tagged fade: it ends the level by loading the one that the level's
/// GuyConfigGUI names next (after a death, the same level).
/// </summary>
public class FadeScreen : MonoBehaviour
{
	public void FadeOut()
	{
		Application.LoadLevel(GameObject.FindWithTag(Tags.guy_config).GetComponent<GuyConfigGUI>().nextLevelName);
	}
}
