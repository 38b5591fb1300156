using UnityEngine;

/// <summary>
/// The guy's beam area (fx_beam_area), shown while lines can be thrown.
/// </summary>
public class BeamArea : MonoBehaviour
{
	public void ShowBeam()
	{
		renderer.enabled = true;
		animation.Play();
	}
	
	public void HideBeam()
	{
		renderer.enabled = false;
		animation.Stop();
	}
}
