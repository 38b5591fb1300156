using UnityEngine;

namespace Quantized.Game
{
	/// <summary>
	/// An area of the GUI: touches inside it are not the game's.
	/// </summary>
	public class GuiRoot : MonoBehaviour
	{
		/// <summary>
		/// In screen pixels.
		/// </summary>
		public Rect screenRect;
	}
}
