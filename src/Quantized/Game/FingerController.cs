using UnityEngine;

namespace Quantized.Game
{
	/// <summary>
	/// The player's touches: one that begins outside the excluded areas throws a line from the guy
	/// towards the touched point.
	/// </summary>
	public class FingerController : MonoBehaviour
	{
		public GuiRoot[] ExcludedAreas { get; set; }
		
		public void Update()
		{
			foreach(Touch t in Input.touches)
			{
				if(t.phase != TouchPhase.Began || IsExcluded(t.position)) continue;
				
				GameObject g = GameObject.FindWithTag(Tags.guy);
				if(g == null) return;
				
				// The touched point is where the camera's ray crosses the guy's plane.
				Ray ray = Camera.main.ScreenPointToRay(t.position);
				Vector3 guy = g.transform.position;
				Vector3 point = ray.origin + ray.direction * ((guy.z - ray.origin.z) / ray.direction.z);
				g.GetComponent<Guy>().ThrowBean(point - guy);
			}
		}
		
		private bool IsExcluded(Vector2 position)
		{
			if(ExcludedAreas != null)
				foreach(GuiRoot area in ExcludedAreas)
					if(area.screenRect.Contains(position)) return true;
			return false;
		}
	}
}
