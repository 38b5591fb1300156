using UnityEngine;

namespace Quantized.Game
{
	public class GameGui : MonoBehaviour
	{
		/// <summary>
		/// Shown while the level's lines are used up.
		/// </summary>
		public GameObject counter;
		
		public void ShowCounter()
		{
			counter.SetActive(true);
		}
		
		public void HideCounter()
		{
			counter.SetActive(false);
		}
	}
}
