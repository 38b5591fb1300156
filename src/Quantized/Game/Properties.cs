namespace Quantized.Game
{
	public static class Properties
	{
		/// <summary>
		/// Hard mode: off unless something sets it.
		/// </summary>
		public static bool modeHigh;
	}
}
